using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battles the player saved, kept on this machine in PlayerPrefs under the role's uid: one
/// line a battle, its fields split by tabs (BattleIdx, SaveTime, IsChallengerWin as 1 or 0,
/// ChallengerName, DefierName).
/// </summary>
public static class BattleSave
{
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

    public static void DeleteBattleSave(int battleIdx)
    {
        var lines = new List<string>();
        foreach (BattleSaveItem item in GetSaveBattleList())
        {
            if (item.BattleIdx != battleIdx)
            {
                lines.Add(string.Join("\t", item.BattleIdx, item.SaveTime, item.IsChallengerWin ? 1 : 0, item.ChallengerName, item.DefierName));
            }
        }
        PlayerPrefs.SetString(Key, string.Join("\n", lines));
    }
}
