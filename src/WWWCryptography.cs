using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 서버와 클라이언트간 교환되는 패킷 암호화 복호화 클래스.
/// 예제 문자열/표현식을 사용하여 http://www.codeproject.com/Tips/309324/Decryption-of-string-in-UnityNet-in-play-Version-n.aspx
/// 에서 가져 왔습니다.
/// </summary>
internal static class WWWCryptography
{
    /// <summary>
    /// 서버와의 통신에 사용할 데이터(스트링) 암호화.
    /// </summary>
    /// <param name="plainText">암호화 하고자 하는 문자열</param>
    /// <param name="strKey">암호화 알고리즘에서 사용하는 KEY</param>
    /// <param name="strIV">암호화 알고리즘에서 사용하는 IV</param>
    /// <returns>암호화된 문자열</returns>
    public static string EncryptString(string plainText, string strKey, string strIV)
    {
        // With ServerType.CLIENT_ONNY the text passes through unchanged, so both ends must use the
        // same setting.
        if (DevSetting.serverType == ServerType.CLIENT_ONNY) return plainText;

        ASCIIEncoding ascii = new ASCIIEncoding();

        // Key and IV are raw ASCII bytes. Rijndael accepts only 16, 24 or 32 key bytes and needs a
        // 16-byte IV for a 128-bit block, so other lengths throw on assignment.
        byte[] Key = ascii.GetBytes(strKey);
        byte[] IV = ascii.GetBytes(strIV);

		// An empty string is refused as well as null.
		if (plainText == null || plainText.Length <= 0)
			throw new ArgumentNullException("plainText");
		if (Key == null || Key.Length <= 0)
			throw new ArgumentNullException("Key");
		if (IV == null || IV.Length <= 0)
			throw new ArgumentNullException("Key");

		string encrpytedText = null;

		using (Rijndael rijAlg = Rijndael.Create())
		{
			rijAlg.BlockSize = 128;				// enc = $_POST['enc'] 와 같은 옵션
			rijAlg.KeySize = 256;				// php와 맞출 것
			// Zero padding fills the last block with 0 bytes, e.g. 20 bytes of text become 32
			// bytes of cipher and a 44-character Base64 string. DecryptString strips the trailing
			// zeros.
			rijAlg.Padding = PaddingMode.Zeros; // padding = $_POST['padding'] 방식
			rijAlg.Mode = CipherMode.CBC;		// mode = $_POST['mode'] 방식
			rijAlg.Key = Key;
			rijAlg.IV = IV;
			// Create an encryptor to perform the stream transform.
			ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

			// Create the streams used for encryption.
			using (MemoryStream msEncrypt = new MemoryStream())
			{
				using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
				{
					// The writer must be disposed before ToArray. Disposing it closes the
					// CryptoStream, which writes the final padded block.
					using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
					{
						//Write all data to the stream.
						swEncrypt.Write(plainText);
					}
					byte[] retVal = msEncrypt.ToArray();
					encrpytedText = Convert.ToBase64String(retVal);
				}
			}
		}
		return encrpytedText;
	}

	/// <summary>
	/// 서버와의 통신에 사용할 데이터(스트링) 복호화.
	/// </summary>
	/// <param name="cipherText">복호화 하고자 하는 데이터</param>
	/// <param name="strKey">복호화 알고리즘에서 사용하는 KEY</param>
	/// <param name="strIV">복호화 알고리즘에서 사용하는 IV</param>
	/// <returns>복호화된 사용가능한 문자열</returns>
	public static string DecryptString(string cipherText, string strKey, string strIV)
	{
        if (DevSetting.serverType == ServerType.CLIENT_ONNY) return cipherText;

		ASCIIEncoding ascii = new ASCIIEncoding();

		byte[] Key = ascii.GetBytes(strKey);
		byte[] IV = ascii.GetBytes(strIV);

		if (cipherText == null || cipherText.Length <= 0)
			throw new ArgumentNullException("cipherText");
		if (Key == null || Key.Length <= 0)
			throw new ArgumentNullException("Key");
		if (IV == null || IV.Length <= 0)
			throw new ArgumentNullException("Key");

		string plainText = null;
		//디코딩 방식 , 암호화 방식
		Byte[] b;
		// Input that is not Base64 comes back unchanged instead of throwing.
		try {
			b = Convert.FromBase64String(cipherText);
		}catch(System.ArgumentNullException)
        {
			return cipherText;
        }
		catch (System.FormatException)
		{
			return cipherText;
		}

		using (Rijndael rijAlg = Rijndael.Create())
		{
			rijAlg.BlockSize = 128;				// enc = $_POST['enc'] 와 같은 옵션
			rijAlg.KeySize = 256;				// php와 맞출 것
			rijAlg.Padding = PaddingMode.Zeros; // padding = $_POST['padding'] 방식
			rijAlg.Mode = CipherMode.CBC;		// mode = $_POST['mode'] 방식
			rijAlg.Key = Key;
			rijAlg.IV = IV;

			// Create a decrytor to perform the stream transform.
			ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
				

			// Create the streams used for decryption.
			using (MemoryStream msDecrypt = new MemoryStream(b))
			{
				using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
				{
					using (StreamReader srDecrypt = new StreamReader(csDecrypt))
					{
						// Read the decrypted bytes from the decrypting stream
						// and place them in a string.
						plainText = srDecrypt.ReadToEnd().TrimEnd('\0');
					}
				}
			}
		}
		return plainText;
	}
}
