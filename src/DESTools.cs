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
            return Convert.ToHexString(des.EncryptCbc(Encoding.UTF8.GetBytes(text), des.IV));
    }

    // Text that is no cipher under this key (an empty or error reply) decodes to "".
    public static string DESDeCode2(string text, string key)
    {
        try
        {
            using (DES des = Create(key))
                return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromHexString(text), des.IV));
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
