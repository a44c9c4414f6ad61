using System.IO;
using System.Text;

/// <summary>
/// Strings on the wire and in the config tables: a UInt16 byte length, then that many UTF-8 bytes,
/// little-endian like the rest of BinaryReader.
/// </summary>
public class NetUtils
{
    public static string ReadUTF(BinaryReader ios)
    {
        int length = ios.ReadUInt16();
        if (length == 0)
        {
            return string.Empty;
        }
        byte[] bytes = ios.ReadBytes(length);
        if (bytes.Length < length)
        {
            throw new EndOfStreamException();
        }
        return Encoding.UTF8.GetString(bytes);
    }

    public static void WriteUTF(BinaryWriter ios, string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        ios.Write((ushort)bytes.Length);
        ios.Write(bytes);
    }
}
