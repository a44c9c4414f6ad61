/*
 * Fills one log entry from a stream: caller-supplied names, a logger type byte and a list of
 * tagged values.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RecordActionStrData
{
	//----------------常态数据-----------------
	//typeID
	public int Idx;

	//------------动态数据----------------
	//对白
	public string DialogueDesc;
	//攻守会话方
	public string ChallengerName;
	public string DefierName;
	public int LoggerType;
	public int DescType;
	public List<object> ItemValue;

	public void ReadFrom(BinaryReader ios, string challengerName, string defierName)
	{
		ChallengerName = challengerName;
		DefierName = defierName;
		LoggerType = ios.ReadByte();
		// Reused list: earlier values are cleared.
		if (ItemValue == null) ItemValue = new List<object>();
		else ItemValue.Clear();
		var type = ios.ReadByte();
		for (int i = 0; i < type; i++)
		{
			var t = ios.ReadByte();
			// Tag 1 is a signed byte, 2 an Int16, 4 an Int32 (all kept as int), 255 a string;
			// other tags read nothing.
			if (t == 1)
			{
				ItemValue.Add((int)ios.ReadSByte());
			}
			else if(t == 2)
			{
				ItemValue.Add((int)ios.ReadInt16());
			}
			else if (t == 4)
			{
				ItemValue.Add(ios.ReadInt32());
			}
			else if(t == 255)
			{
				ItemValue.Add(NetUtils.ReadUTF(ios));
			}
		}
	}
}
