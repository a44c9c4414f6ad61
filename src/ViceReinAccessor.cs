/*
 * Holds per-sect progress tied to MainUid and uses it to decide whether to register a rebirth
 * prompt and whether a sect's progress is at its maximum; a MainUid of 0 or less stops both
 * checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViceReinAccessor
{

    public int MainUid;

    /// <summary>
    /// 各个宗门修炼信息
    /// </summary>
    public Dictionary<Sect.SectType, ReinProgressItem> ReinProgressDic = new Dictionary<Sect.SectType, ReinProgressItem>();

    public ViceReinAccessor()
    {

    }
    public ViceReinAccessor(int mainUid, Dictionary<Sect.SectType, ReinProgressItem> reinProgressDic)
    {
        MainUid = mainUid;
        ReinProgressDic = reinProgressDic;
    }

    public void CheckViceReinRebirth()
    {
        if (UIRootMgr.Instance.ReinLoad.gameObject.activeSelf)
            return;

        if (MainUid <= 0)
            return;



        bool hasCheck = false;

        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        ReinLevel level = ReinLevel.ReinLevelFetcher.GetReinLevelByCopy(player.MySect, false);

        ReinProgressItem item;
        // A sect with no entry is treated as a fresh item at step 0.
        if (!ReinProgressDic.TryGetValue(player.MySect, out item))
        {
            item = new ReinProgressItem();
        }

        if (item.CurIndex >= level.Rein.Length)
            return;

        // The prompt is registered once the player's level reaches the level required at the
        // current step.
        if ((int)player.Level >= level.Level[item.CurIndex])
        {
            hasCheck = true;
        }

        if (hasCheck)
        {
            LobbySceneMainUIMgr.Instance.RegisterReinRebirthMsg();
        }
    }

    public bool GetSectReinIsMax(Sect.SectType sectType)
    {
        if (MainUid <= 0)
            return false;

        ReinLevel level = ReinLevel.ReinLevelFetcher.GetReinLevelByCopy(sectType, false);

        ReinProgressItem item;
        if (!ReinProgressDic.TryGetValue(sectType, out item))
        {
            item = new ReinProgressItem();
        }

        // Progress is at its maximum once the step index reaches the length of the level table, so
        // with no entry only an empty table counts.
        return item.CurIndex >= level.Level.Length;
    }
}
