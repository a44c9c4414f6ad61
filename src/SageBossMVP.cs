/*
 * Server index and player name of one boss MVP, read from a stream.
 */
using System.IO;

public class SageBossMVP
{
	public int ServerIdx;

	public string PlayerName;

	public void ReadFrom(BinaryReader ios)
	{
		this.ServerIdx = ios.ReadInt32();
		this.PlayerName = NetUtils.ReadUTF(ios);
	}
}
