/*
 * Wraps SharpZipLib BZip2 streams for whole-buffer and whole-file use. CompressBytes writes a
 * 4-byte Int32 length of the raw input and then the bzip2 stream. DeCompressBytes reads that
 * length back to size its output, so it expects buffers in the format CompressBytes produces.
 * CompressBZip2FromFileAndSave reads a file fully, compresses it and rewrites the same path
 * through FileWriteByte.
 */
using System.IO;
using System.Text;


using ICSharpCode.SharpZipLib.BZip2;

/* 
압축 라이브러리 ZSharp에서 제공하는 BZip2 라이브러리 인터페이스입니다. 
*/

public static class BZip2
{
	public static void CompressBZip2FromFileAndSave(string outFilePath )
	{
		FileStream inFile = new FileStream( outFilePath, FileMode.Open, FileAccess.Read );
		byte[] bytes = null;
		byte[] compData = null;
		try
		{
		 	int size = ( int )inFile.Length;
     	 	bytes = new byte[size];
      		int numBytes;
      		int count = 0;
      		// Read may return fewer bytes than asked for, so count advances until a read returns
      		// nothing or the buffer is full.
      		while( ( numBytes = inFile.Read( bytes, count, size-count ) ) > 0 )
         		count += numBytes;
		}
		finally
		{
			inFile.Close();
		}
		// Compression and the overwrite run only after a whole read, once finally has closed the
		// input handle, before the same path is reopened with FileMode.Create.
		compData = CompressBytes( bytes );
		FileWriteByte( outFilePath, compData );
	}

	public static void FileWriteByte(string fileName , byte[] writebyte )
	{
	    using (FileStream outFile = new FileStream( fileName, FileMode.Create))
	    {
	        for (int i = 0; i < writebyte.Length; i++)
	        {
	            outFile.WriteByte(writebyte[i]);
	        }
	        // Rewinds and compares each written byte with writebyte, leaving at the first byte
	        // that differs.
	        outFile.Seek(0, SeekOrigin.Begin);
	        for (int i = 0; i < outFile.Length; i++)
	        {
	            if (writebyte[i] != outFile.ReadByte())
	            {
	                return;
	            }
	        }
	    }
	}
	
	public static byte[] CompressBytes( byte[] sBuffer )
	{
		MemoryStream ms = null;
		BZip2OutputStream backedStream = null;
		byte[] result = null;
		
		try
		{
			ms = new MemoryStream();

			int numRead = sBuffer.Length;
			using (BinaryWriter bw = new BinaryWriter( ms, Encoding.ASCII ))
			{
				// The length prefix is written before the compressor wraps ms, so it stays
				// uncompressed; 1000 input bytes give the Int32 1000 followed by the bzip2 data.
				bw.Write( numRead );
				backedStream = new BZip2OutputStream( ms );
				backedStream.Write(sBuffer,0,sBuffer.Length);
				// Closing the compressor finishes the bzip2 stream before ToArray copies ms.
				backedStream.Close();
				result = ms.ToArray();  // 배열로 바꾸어준다.
				ms.Close();
				bw.Close();
			}
		} finally
		{
			if ( backedStream != null ) backedStream.Dispose();
			if ( ms != null ) ms.Dispose();
		}
		return result;
	}
	
	public static bool DeCompressBZip2FromFileAndSave( string filePath, byte[] byteData )
	{
		byte[] result = null;

		result = DeCompressBytes( byteData );
		FileStream outFile = new FileStream( filePath, FileMode.Create );
		outFile.Seek( 0, SeekOrigin.Begin );
		outFile.Write(result, 0, result.Length);
		outFile.Close();
		// 성공시
		return true;
	}

	public static byte[] DeCompressBytes( byte[] compbytes )
	{
		byte[] result = null;
		MemoryStream ms = null;
		BZip2InputStream backedStream = null;
		
		try
		{
			ms = new MemoryStream(compbytes);
			using (BinaryReader br = new BinaryReader(ms))
			{
				// Consumes the 4-byte prefix written by CompressBytes, leaving ms at the start of
				// the bzip2 data and giving the output size.
				int num = br.ReadInt32();
				backedStream = new BZip2InputStream(ms);
				byte[] decompressedData = new byte[num];
				backedStream.Read(decompressedData, 0, decompressedData.Length);
				backedStream.Close();
				ms.Close();
				result = decompressedData;
				br.Close();
			}
		} finally
		{
			if ( backedStream != null ) backedStream.Dispose();
			if ( ms != null ) ms.Dispose();
		}
		
		return result;
	}
}
