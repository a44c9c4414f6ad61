using System.Collections.Generic;

/// <summary>
/// PVE dialogue: by index, all for a type and descType, or one picked by the Random getter.
/// </summary>
public interface IPVEDialogueFetcher
{
    PVEDialogue GetPVEDialogueByCopy(int idx);
    List<PVEDialogue> GetPVEDialogueByTypeByCopy(PVELoggerType ty, int descType);
    PVEDialogue GetPVEDialogueByTypeByCopyRandom(PVELoggerType ty, int descType, bool isCopy);
}
