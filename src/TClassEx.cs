/// <summary>
/// String helpers. ToEncString shifts each character by the key's low bits with XOR, so the same
/// call turns a saved value back.
/// </summary>
public static class TClassEx
{
    public static string ToEncString(this string value, int key)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }
        char[] chars = value.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            chars[i] = (char)(chars[i] ^ (key & 0x1F));
        }
        return new string(chars);
    }
}
