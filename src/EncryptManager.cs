using System;
using System.Text;

/// <summary>
/// Sử dụng thuật toán mã hóa cơ bản
/// Phương pháp mã hoá: Base64 + XOR với KEY
/// </summary>
public class EncryptManager
{
    #region KEY ENCRYPT - DECRYPT
    public const string KEY = "XOR_KEY_PLACEHOLDER";
    #endregion

    #region Encode & Decode

    private static EncryptManager instance;

    /// <summary>
    /// Giải mã
    /// </summary>
    /// <param name="text">Chuỗi mã hóa</param>
    /// <returns></returns>
    public static string decode(string text)
    {
        // Throws FormatException when the input is not valid Base64; that exception is not caught
        // here.
        byte[] barr = Convert.FromBase64String(text);
        // The XOR runs on UTF-16 chars after UTF-8 decoding, and the result is trimmed, so leading
        // or trailing whitespace in the plain text is lost.
        return xorMessage(Encoding.UTF8.GetString(barr)).Trim();
    }

    /// <summary>
    /// Mã hoá
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string encode(string text)
    {
        byte[] barr = Encoding.UTF8.GetBytes(xorMessage(text));
        return Convert.ToBase64String(barr);
    }

    /// <summary>
    /// Mã hoá hoặc giải mã chuỗi
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private static string xorMessage(string message)
    {
        try
        {
            if (message == null) return null;
            char[] key = KEY.ToCharArray();
            char[] mess = message.ToCharArray();
            int messLen = mess.Length;
            int keyLen = key.Length;
            char[] newmess = new char[messLen];
            for (int i = 0; i < messLen; i++)
            {
                // Index i % keyLen cycles the key; for example, with a key of 3 chars, char 4 uses
                // key[1].
                newmess[i] = (char) (mess[i] ^ key[i % keyLen]);
            }
            mess = null;
            key = null;
            return new string(newmess);
        }
        catch (Exception)
        {
            return null;
        }
    }
    #endregion

}
