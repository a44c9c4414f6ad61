using System.IO;
using Xunit;

public class RecordTests
{
    // A record is read in the table layout: Idx, Name, then its own columns; strings are a UInt16
    // byte length and UTF-8.
    [Fact]
    public void ServerSettingReadsItsRowFromTableBytes()
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        writer.Write(7);
        NetUtils.WriteUTF(writer, "青云峰");
        NetUtils.WriteUTF(writer, "s7");
        writer.Write((byte)2);
        writer.Write(101);
        writer.Write(102);
        writer.Write(99);
        stream.Position = 0;
        var reader = new BinaryReader(stream);

        var setting = new ServerSetting();
        setting.Serialize(reader);

        Assert.Equal(7, setting.Idx);
        Assert.Equal("青云峰", setting.Name);
        Assert.Equal("s7", setting.ServerId);
        Assert.Equal(new[] { 101, 102 }, setting.FestivityList);
        Assert.Equal(99, reader.ReadInt32());
    }
}
