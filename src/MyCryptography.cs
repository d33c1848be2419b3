/*
 * Encrypts and decrypts strings with Rijndael, taking the key and IV as the ASCII bytes of the
 * given strings. Text goes in through a `StreamWriter` (UTF-8) and the CryptoStream, and the
 * ciphertext comes out as Base64. Decryption reverses these steps. Input that is not valid Base64
 * is returned unchanged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

internal static class MyCryptography
    {
        /// <summary>
        /// Uses the default CBC mode with PKCS7 padding. The same key and IV strings must be passed
        /// to `DecryptString`.
        /// </summary>
        public static string EncryptString(string plainText, string strKey, string strIV)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();
            // ASCII encoding turns each non-ASCII character into '?'. The byte count must be 16,
            // 24 or 32, or setting `Key` throws.
            byte[] key = ascii.GetBytes(strKey);
            byte[] Iv = ascii.GetBytes(strIV);

            string outStr = null;                       // Encrypted string to return
		
            // `GetBytes` never returns null, so the later key and IV checks fire only on empty
            // strings. A null string throws inside `GetBytes` first.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");


            if(key == null || key.Length <= 0)
                throw new ArgumentNullException("Key");


            if(Iv == null || Iv.Length <= 0)
                throw new ArgumentNullException("Key");


            //Rijndael für die Verschlüsselung bereitstellen

            using (Rijndael rijndael = Rijndael.Create())
            {
                // Verschlüsselungsalgorithmus und Vektor zuweisen
                rijndael.Key = key;
                // The IV must be 16 bytes, matching the default 128-bit block size.
                rijndael.IV = Iv;

                // Verschlüsselungsobjekt erstellen
                ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);

                //Verschlüsselung durchführen
                using (MemoryStream msEncrypt = new MemoryStream())
                {

                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {

                        // Disposing the writer flushes and closes the CryptoStream, which writes
                        // the final padded block. The array must therefore be read after this
                        // block ends.
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
					
                        // `ToArray` still works after the `MemoryStream` is closed. For example, a
                        // 5-character plaintext pads to 16 bytes, which becomes 24 Base64
                        // characters.
                        byte[] encrypted = msEncrypt.ToArray();
                        //Zur Ausgabe umwandeln 
                        outStr = Convert.ToBase64String(encrypted);
                    }
                }
            }
            
            
            return outStr;
        }

        public static string DecryptString(string cipherText, string strKey, string strIV)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();
            byte[] key = ascii.GetBytes(strKey);
            byte[] Iv = ascii.GetBytes(strIV);


            string outStr = null;                       // Decrypted string to return
        
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");


            if(key == null || key.Length <= 0 )
                throw new ArgumentNullException("Key");


            if(Iv == null || Iv.Length <= 0 )
                throw new ArgumentNullException("Key");

            //Zu entschlüsselnde Zeichenfolge in ein Byte-Array umwandeln
            byte[] encrypted = null;
            
            try
            {   
                encrypted = Convert.FromBase64String(cipherText);
            }
            catch (ArgumentNullException)
            {
                Debug.Log("Base 64 string is null.");
                // The caller receives the input back with no error, so it cannot tell this result
                // apart from a successful decrypt.
                return cipherText;
            }
            catch (FormatException)
            {
                Debug.Log("Base 64 string length is not 4 or is not an even multiple of 4.");
                return cipherText;
            }

            //Rijndael für die Entschlüsselung bereitstellen
            using (Rijndael rijndael = Rijndael.Create())
            {

                rijndael.Key = key;
                rijndael.IV = Iv;

                // Entschlüsselungsobjekt erstellen
                ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);

                //Die Bytes entschlüsseln
                using (MemoryStream msDecrypt = new MemoryStream(encrypted))
                {
          
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
             
                        using ( StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {

                            // A wrong key, IV or padding throws `CryptographicException`, which is
                            // not caught here.
                            outStr = srDecrypt.ReadToEnd();
                        }
                    }

                }
            }

            return outStr;
        }
    }
