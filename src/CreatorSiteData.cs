/*
 * One map position's building level, land and building, read from a stream; IsLock is not read and
 * is set by WorldCreatorAccessor.GetMapItems.
 */
using System.IO;

public class CreatorSiteData
{
	public void ReadFrom(BinaryReader ios)
	{
		this.BuildingLevel = (int)ios.ReadInt16();
		this.Land = ios.ReadInt32();
		this.Building = ios.ReadInt32();
	}

	public int Building;

	public int Land;

	public int BuildingLevel;

	public bool IsLock;
}
