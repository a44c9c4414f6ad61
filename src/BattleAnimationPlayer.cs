/*
 * Reads one battle-animation participant from a binary stream in fixed order: quality and sect as
 * bytes, hero index and head icon as 32-bit ints, then the name.
 */
using System.IO;
public class BattleAnimationPlayer
{
    public int WeaponQuality;
    public Sect.SectType Sect;
    public int HeroIdx;
	public int HeadIcon;
    public string Name;

    public BattleAnimationPlayer()
    {
    }

    public void ReadFrom(BinaryReader ios)
    {
        WeaponQuality = ios.ReadByte();
        Sect = (Sect.SectType)ios.ReadByte();
        HeroIdx = ios.ReadInt32();
		HeadIcon = ios.ReadInt32();
        Name = NetUtils.ReadUTF(ios);
    }
}
