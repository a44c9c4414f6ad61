using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battles. Their playback is the renderer's part and is not rebuilt: the end callback of the
/// PVE fight a window started runs with the result the server's reply carried, the player's own
/// fights with other players are saved, and a replay posts the battle's outcome as a lobby line.
/// </summary>
public class BattleMgr
{
    private static readonly BattleMgr mInstance = new BattleMgr();

    private Action<int> mPveEndCallback;
    private readonly Dictionary<int, BattleSaveItem> mPulledBattles = new Dictionary<int, BattleSaveItem>();

    public static BattleMgr Instance
    {
        get { return mInstance; }
    }

    /// <summary>The callback runs once, with the fight's result: 1 won, 0 lost.</summary>
    public void SetPveEndCallback(Action<int> callback)
    {
        mPveEndCallback = callback;
    }

    /// <summary>The result of the PVE fight, from the server's reply.</summary>
    public void EndPveBattle(int result)
    {
        Action<int> callback = mPveEndCallback;
        mPveEndCallback = null;
        if (callback != null)
        {
            callback(result);
        }
    }

    /// <summary>
    /// The result of the player's own fight with another player, from the server's reply: won when
    /// more than half of its bouts are won. It is kept in the battle records.
    /// </summary>
    public void EndPvpBattle(SimpleBattleData battle)
    {
        int wins = Array.FindAll(battle.ResultArray, win => win).Length;
        BattleSave.AddBattleSave(PlayerPrefsBridge.Instance.PlayerData.Name, battle.Enemy, wins * 2 > battle.ResultArray.Length);
    }

    /// <summary>A battle of the reports pulled from the server, kept for its replay.</summary>
    public void AddPulledBattle(BattleSaveItem battle)
    {
        mPulledBattles[battle.BattleIdx] = battle;
    }

    /// <summary>isCross: a battle of the reports pulled from the server; else one saved on this machine.</summary>
    public void ReplayBattle(int battleIdx, bool isCross)
    {
        BattleSaveItem battle;
        if (isCross)
        {
            mPulledBattles.TryGetValue(battleIdx, out battle);
        }
        else
        {
            battle = BattleSave.GetSaveBattleList().Find(item => item.BattleIdx == battleIdx);
        }
        if (battle == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("战斗记录不存在", Color.black);
            return;
        }
        LobbySceneMainUIMgr.Instance.ShowSystemMsg(string.Format("{0}决战{1}，{2}获胜", battle.ChallengerName, battle.DefierName,
            battle.IsChallengerWin ? battle.ChallengerName : battle.DefierName));
    }
}
