using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Asset keys: a table's name turned into the lowercase hex MD5 of its UTF-8 bytes. MD5.HashData
/// keeps no state, so worker threads may call it at once.
/// </summary>
public class TUtils
{
    public static string MDEncode(string value)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(value));
        var sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
