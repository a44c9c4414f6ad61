/*
 * Reads one battle action: the acting role's byte id, then an Int32 skill id.
 */
using UnityEngine;

public class NetRoleAction
{
    public byte ActionRoleId = 0;

	public int SkillId = 0;

	public NetRoleAction()
	{
	}

	public void Serialize(System.IO.BinaryReader ios)
	{
		ActionRoleId = ios.ReadByte();
        SkillId = ios.ReadInt32();
	}
}
