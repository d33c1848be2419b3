/*
 * Decompresses buffers in the length-prefixed BZip2 format, a 4-byte Int32 size followed by the
 * bzip2 stream, and can write the result to a file.
 */
using System;
using System.IO;

using ICSharpCode.SharpZipLib.BZip2;

/// <summary>
/// BZip2 라이브러리 Wrapping 클래스
/// Unity3D에서 BZip2 압축 해제하기 위해 사용
/// </summary>
public class BZipClass
{

	public BZipClass()
	{


	}


	/// <summary>
	/// Returns false when decompression yields null or when opening or writing the file throws, and
	/// true once the whole buffer is written.
	/// </summary>
	public bool DeCompressBZip2FromFileAndSave(string filePath, byte[] byteData)
	{
		byte[] result = null;

		result = DeCompressBytes(byteData);
		if (result != null)
		{
			FileStream outFile = null;
			try
			{
				outFile = new FileStream(filePath, FileMode.Create);
				outFile.Seek(0, SeekOrigin.Begin);
				outFile.Write(result, 0, result.Length);
				outFile.Close();
			}
			catch (Exception)
			{
				return false;
			}
			// 성공시
			return true;
		}

		return false;
	}

	public byte[] DeCompressBytes(byte[] compbytes)
	{
		byte[] result = null;
		MemoryStream ms = null;
		BZip2InputStream backedStream = null;

		try
		{
			ms = new MemoryStream(compbytes);
			using (BinaryReader br = new BinaryReader(ms))
			{
				// The prefix sets the size of the output array before the bzip2 stream is read.
				int num = br.ReadInt32();
				backedStream = new BZip2InputStream(ms);
				byte[] decompressedData = new byte[num];
				backedStream.Read(decompressedData, 0, decompressedData.Length);
				backedStream.Close();
				ms.Close();
				result = decompressedData;
				br.Close();
			}
		}
		finally
		{
			if (backedStream != null) backedStream.Dispose();
			if (ms != null) ms.Dispose();
		}

		return result;
	}

}
