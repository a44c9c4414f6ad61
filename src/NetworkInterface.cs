/*
 * Server list choice plus callback signatures for connecting, closing and reading packets.
 */
using UnityEngine;
using System.IO;

public enum ServerListType
{
	OldLogin,
	NewLogin,
}

public delegate void OnConnect ();
public delegate void OnConnected();
public delegate void OnClosed (bool showTips);
public delegate void ServPacketHander (BinaryReader ios);
