/// <summary>
/// AES with a 32-character key, handed on to MyCryptography's Rijndael; the IV is the key's first
/// 16 characters.
/// </summary>
public static class Crypto
{
    public static string AES_encrypt(string Input, string key)
    {
        return MyCryptography.EncryptString(Input, key, key.Substring(0, 16));
    }

    public static string AES_decrypt(string Input, string key)
    {
        return MyCryptography.DecryptString(Input, key, key.Substring(0, 16));
    }
}
