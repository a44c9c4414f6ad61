/// <summary>
/// The rank lists the server sends: an entry of a rank (the role's name and points) and the role it names.
/// </summary>
public class NetRankBotting
{
    public class RankItem
    {
        public string Name = string.Empty;
        public int Point;

        public void ReadFrom(System.IO.BinaryReader ios)
        {
            Name = NetUtils.ReadUTF(ios);
            Point = ios.ReadInt32();
        }
    }

    /// <summary>Another role as a rank shows it: name, sect, head, age, level and godhood.</summary>
    public class OtherRoleInfo
    {
        public string Name = string.Empty;
        public Sect.SectType Sect;
        public int IconHead;
        public Hero.Sex Sex;
        public int Age;
        public int Level;
        public int Godhood;
    }
}
