/// <summary>
/// Where a PVE battle is entered from: NpcToNpc is a fight between the role and an NPC.
/// </summary>
public enum PVESceneType : byte
{
    NpcToNpc = 0,
}
