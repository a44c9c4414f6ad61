using UnityEngine;


/// <summary>
/// Byte-backed; Dungeon is 0, the default, and Sect is 1.
/// </summary>
public enum TreeMapType : byte
{
	Dungeon,//资源图
	Sect,	//主城
}
