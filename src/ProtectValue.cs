/*
 * Holds a long in two forms: a plain copy for display and an AES-encrypted string. The encryption
 * key is 32 characters picked at random from ValueKey for each instance. GetValue and AddValue
 * read the encrypted copy, while GetDisplayValue returns the plain field without decrypting.
 */
using UnityEngine;
using System.Security.Cryptography;

public class ProtectValue
{
    protected static string ValueKey = "!@#$%^&*()-_=+|ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    static readonly RandomNumberGenerator KeyRandom = new RNGCryptoServiceProvider();

    protected string mDeviceInfo;
    protected string gerbv;
    protected long display_Value;
 
    public ProtectValue(long value)
    {
        InitValue(value);
    }

    public void InitValue(long value)
    {
        char[] charValueKey = ValueKey.ToCharArray();
        int index = 0;
        byte[] randomBytes = new byte[4];
        for (int i = 0; i < 32; i++)
        {
            KeyRandom.GetBytes(randomBytes);
            // The modulo maps each random 32-bit number to a position in ValueKey.
            index = (int)(System.BitConverter.ToUInt32(randomBytes, 0) % (uint)ValueKey.Length);

            mDeviceInfo += charValueKey[index];
        }
        display_Value = value;
        SetValue(value);
    }

    public void SetValue(long value)
    {
        display_Value = value;
        string strDisplay = value.ToString();

        gerbv = Crypto.AES_encrypt(strDisplay, mDeviceInfo);
    }

    public long GetValue()
    {
        string strDisplay = Crypto.AES_decrypt(gerbv, mDeviceInfo);
        // Parses the decrypted decimal text back to a long.
        return System.Convert.ToInt64(strDisplay);
    }

    public void AddValue(long value)
    {
        long getvalue = GetValue();
        // Adds to the decrypted value; SetValue then rewrites both the plain and the encrypted
        // copy.
        SetValue(getvalue + value);
    }

    public long GetDisplayValue()
    {
        return display_Value;
    }

}
