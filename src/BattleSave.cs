using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battles the player saved, kept on this machine in PlayerPrefs under the role's uid: one
/// line a battle, its fields split by tabs (BattleIdx, SaveTime, IsChallengerWin as 1 or 0,
/// ChallengerName, DefierName). The newest MaxCount are kept, numbered on from the last.
/// </summary>
public static class BattleSave
{
    /// <summary>The records Window_BattleRecord holds.</summary>
    public const int MaxCount = 50;

    private static string Key
    {
        get { return "BattleSave" + PlayerPrefsBridge.Instance.PlayerData.PlayerUid; }
    }

    public static List<BattleSaveItem> GetSaveBattleList()
    {
        var list = new List<BattleSaveItem>();
        foreach (string line in PlayerPrefs.GetString(Key).Split('\n'))
        {
            string[] fields = line.Split('\t');
            if (fields.Length < 5)
            {
                continue;
            }
            list.Add(new BattleSaveItem
            {
                BattleIdx = int.Parse(fields[0]),
                SaveTime = long.Parse(fields[1]),
                IsChallengerWin = fields[2] == "1",
                ChallengerName = fields[3],
                DefierName = fields[4],
            });
        }
        return list;
    }

    public static void AddBattleSave(string challengerName, string defierName, bool isChallengerWin)
    {
        List<BattleSaveItem> list = GetSaveBattleList();
        list.Add(new BattleSaveItem
        {
            BattleIdx = list.Count > 0 ? list[list.Count - 1].BattleIdx + 1 : 1,
            SaveTime = AppTimer.CurTimeStampMsSecond / 1000,
            IsChallengerWin = isChallengerWin,
            ChallengerName = challengerName,
            DefierName = defierName,
        });
        if (list.Count > MaxCount)
        {
            list.RemoveAt(0);
        }
        Save(list);
    }

    public static void DeleteBattleSave(int battleIdx)
    {
        Save(GetSaveBattleList().FindAll(item => item.BattleIdx != battleIdx));
    }

    private static void Save(List<BattleSaveItem> list)
    {
        var lines = new List<string>();
        foreach (BattleSaveItem item in list)
        {
            lines.Add(string.Join("\t", item.BattleIdx, item.SaveTime, item.IsChallengerWin ? 1 : 0, item.ChallengerName, item.DefierName));
        }
        PlayerPrefs.SetString(Key, string.Join("\n", lines));
    }
}
