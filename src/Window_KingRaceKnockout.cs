/*
 * Knockout-stage window. Each open wires the rule, spell and champion buttons and forces the spell
 * window open when the stored session is stale. It then picks a range of knockout rounds that
 * starts one before the current round, builds one info panel per round in the scroll content, adds
 * a champion panel when the final is within range, and refreshes all countdowns. Update repeats
 * that refresh every 30 frames across every panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Window_KingRaceKnockout : WindowBase
{
    ViewObj mViewObj;
    List<Panel_KingRaceKnockoutInfo> mKnockoutInfos = new List<Panel_KingRaceKnockoutInfo>();
    Panel_KingRaceChampion mPanelChampion;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        Init();
    }
    void Init()
    {
        mViewObj.BtnQA.SetOnAduioClick(() => UIRootMgr.Instance.Introduce.ShowIntroduce("desc_king_knockout_rule"));
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        mViewObj.BtnChangeSpellOrder.SetOnAduioClick(() => BtnEvt_ChangeSpellOrder(false));
        if (accessor.PropertySession < accessor.Session)
        {
            BtnEvt_ChangeSpellOrder(true);
        }

        mViewObj.TextTitleName.text = accessor.GetKingRaceTitle();
        mViewObj.BtnChampionList.SetOnAduioClick(BtnEvt_OpenChampionList);
        int round = accessor.KnockoutRound;
        // Starts one round before the current one, and never below zero.
        int battleRound = Mathf.Max(0, round - 1);              // 设定显示的起始场次
        // Caps the start at the second-to-last configured round, so the final is still included.
        battleRound = Mathf.Min(battleRound, GameConstUtils.time_double_race_knockout_battle.Length - 2);         // 最多显示到决赛
        // Rounds remaining from the first one shown, capped at three and never below one.
        int battleRoundCount = Mathf.Min(3, GameConstUtils.time_double_race_knockout_battle.Length - battleRound);         // 要显示的数量
        battleRoundCount = Mathf.Max(1, battleRoundCount);
        if (mKnockoutInfos == null)
        {
            mKnockoutInfos = new List<Panel_KingRaceKnockoutInfo>();
        }
        mKnockoutInfos = TAppUtility.Instance.AddViewInstantiate(mKnockoutInfos, mViewObj.Part_KingRaceKnockoutInfo, mViewObj.ScrollView.content, battleRoundCount);
        for(int i = 0; i< battleRoundCount; ++i)
        {
            mKnockoutInfos[i].InitItem(battleRound + i);
        }
        // The count can be two or less only when the start sits at the second-to-last round. If
        // five rounds were configured and KnockoutRound were 4, the start would be 3 and the count
        // min(3, 2) = 2, so the champion panel is shown.
        if (battleRoundCount <= 2)                          // 只有视野内包含了决赛场时才会显示冠军
        {
            if (mPanelChampion == null)
            {
                // The panel is made once and kept. After that, FreshTime refreshes it on every
                // later open, even when the range shown no longer reaches the final.
                mPanelChampion = CreateChampionPanel();
            }
            mPanelChampion.InitChampionPanel();
        }
        FreshTime();
    }

    Panel_KingRaceChampion CreateChampionPanel()
    {
        // Clones the template and places the copy under the scroll content, beside the round
        // panels.
        GameObject panelkingRaceChampion = GameObject.Instantiate(mViewObj.Part_KingRaceChampion);
        TUtility.SetParent(panelkingRaceChampion.transform, mViewObj.ScrollView.content, false, false);
        var panel = panelkingRaceChampion.CheckAddComponent<Panel_KingRaceChampion>();
        panel.Init();
        return panel;
    }

    void BtnEvt_OpenChampionList()
    {
        UIRootMgr.Instance.OpenWindow<Window_KingRaceChampion>(WinName.Window_KingRaceChampion).OpenWindow();
    }

    void BtnEvt_ChangeSpellOrder(bool isForceOpen)
    {
        UIRootMgr.Instance.OpenWindow<Window_KingRaceSpell>(WinName.Window_KingRaceSpell).OpenWindow(isForceOpen);
    }

    void Update()
    {
        if (Time.frameCount % 30 == 0)
        {
            FreshTime();
        }
    }

    /// <summary>
    /// Forwards the refresh to every round panel, and to the champion panel once it exists.
    /// </summary>
    void FreshTime()
    {
        for(int i = 0; i < mKnockoutInfos.Count; ++i)
        {
            mKnockoutInfos[i].FreshTime();
        }
        if(mPanelChampion != null)
        {
            mPanelChampion.FreshTime();
        }
    }

    public class ViewObj
    {
        public Text TextTitleName;
        public ScrollRect ScrollView;
        public TextButton BtnChangeSpellOrder;
        public TextButton BtnChampionList;
        public GameObject Part_KingRaceKnockoutInfo;
        public GameObject Part_KingRaceChampion;
        public Button BtnQA;
        public ViewObj(UIViewBase view)
        {
            if (TextTitleName != null) return;
            TextTitleName = view.GetCommon<Text>("TextTitleName");
            ScrollView = view.GetCommon<ScrollRect>("ScrollView");
            BtnChangeSpellOrder = view.GetCommon<TextButton>("BtnChangeSpellOrder");
            BtnChampionList = view.GetCommon<TextButton>("BtnChampionList");
            Part_KingRaceKnockoutInfo = view.GetCommon<GameObject>("Part_KingRaceKnockoutInfo");
            Part_KingRaceChampion = view.GetCommon<GameObject>("Part_KingRaceChampion");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }
}
