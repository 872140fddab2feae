using System;
using System.Security.Cryptography;
using System.Text;

// DES for the payment server's protocol: the key's 8 bytes are key and IV (CBC, PKCS7), and the
// cipher travels as upper-case hex, which a URL carries as it is.
public static class DESTools
{
    public static string DESEnCode2(string text, string key)
    {
        using (DES des = Create(key))
        {
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] cipher = des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            StringBuilder hex = new StringBuilder();
            foreach (byte b in cipher)
                hex.Append(b.ToString("X2"));
            return hex.ToString();
        }
    }

    // Text that is no cipher under this key (an empty or error reply) decodes to "".
    public static string DESDeCode2(string text, string key)
    {
        try
        {
            if (text.Length % 2 != 0)
                return "";
            byte[] cipher = new byte[text.Length / 2];
            for (int i = 0; i < cipher.Length; i++)
                cipher[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            using (DES des = Create(key))
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
        }
        catch (FormatException)
        {
            return "";
        }
        catch (CryptographicException)
        {
            return "";
        }
    }

    static DES Create(string key)
    {
        DES des = DES.Create();
        des.Key = Encoding.UTF8.GetBytes(key);
        des.IV = des.Key;
        return des;
    }
}
