/*
 * Shows a popup for one cross-server city: its name, owner, score and a countdown, with a battle
 * report tab and a team tab. OpenWindow binds the widgets once and then calls Init, which fills
 * the texts, stores the city index in mCurCity and opens the requested tab. The battle report tab
 * uses cached match history for the city or pulls it from the server first. Update refreshes the
 * countdown every 30 frames until FreshTime finds the city battle has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowBig_CrossCity : WindowBase
{
    private WindowBig_CrossCity.ViewObj mViewObj;
    private int mCurCity;
    private WindowBig_CrossCity.ChildTab CurTab;
    /// <summary>
    /// While true, Update keeps refreshing the countdown; FreshTime sets it false once the city
    /// battle has ended.
    /// </summary>
    private bool needFreshTime = true;

    public enum ChildTab : sbyte
    {
        None = -1,
        BattleReport,
        Team
    }

    public class ViewObj
    {
        public Text TextCityName;
        public Text TextOwner;
        public Text TextPoint;
        public Text TextTime;
        public Button BtnMask;
        public TextButton BtnBattleReport;
        public TextButton BtnTeamSetting;
        public Button BtnQA;
        public ViewObj(UIViewBase view)
        {
            if (this.TextCityName != null)
                return;
            this.TextCityName = view.GetCommon<Text>("TextCityName");
            this.TextOwner = view.GetCommon<Text>("TextOwner");
            this.TextPoint = view.GetCommon<Text>("TextPoint");
            this.TextTime = view.GetCommon<Text>("TextTime");
            this.BtnMask = view.GetCommon<Button>("BtnMask");
            this.BtnBattleReport = view.GetCommon<TextButton>("BtnBattleReport");
            this.BtnTeamSetting = view.GetCommon<TextButton>("BtnTeamSetting");
            this.BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }

    public WindowBig_CrossCity()
    {
    }

    public void OpenWindow(int mCurChooseCity, WindowBig_CrossCity.ChildTab childTab = WindowBig_CrossCity.ChildTab.BattleReport)
    {
        if (this.mViewObj == null)
            this.mViewObj = new WindowBig_CrossCity.ViewObj(this.mViewBase);
        this.OpenWin();
        this.Init(mCurChooseCity, childTab);
    }

    private void Init(int cityIndex, WindowBig_CrossCity.ChildTab childTab)
    {
        this.mViewObj.BtnQA.SetOnAduioClick(() => UIRootMgr.Instance.Introduce.ShowIntroduce("desc_cross_city"));
        CrossMap mapByNoCopy = CrossMap.CrossMapFetcher.GetCrossMapByNoCopy(CrossGroup.GetCurCrossMapId(PlayerPrefsBridge.Instance.PlayerData.CurServerId));
        // An index beyond the map's name table shows a fallback name instead of throwing; the
        // score lookup below falls back to 0 in the same way.
        this.mViewObj.TextCityName.text = cityIndex < mapByNoCopy.TerrainName.Length ? mapByNoCopy.TerrainName[cityIndex] : "未知城池";
        CrossCityItem crossCityItem = PlayerPrefsBridge.Instance.CrossAccessor.GetCrossCityItem(cityIndex);
        if (crossCityItem == null)
            this.mViewObj.TextOwner.text = "城池信息获取失败";
        else if (crossCityItem.IsRuins)
            this.mViewObj.TextOwner.text = "该城池已化为一片废墟";
        else
            this.mViewObj.TextOwner.text = string.Format("所属阵营：{0}", PlayerPrefsBridge.Instance.CrossAccessor.GetCityOwnerName(cityIndex));
        this.mViewObj.TextPoint.text = string.Format("城池积分：{0}", cityIndex < mapByNoCopy.Score.Length ? mapByNoCopy.Score[cityIndex] : 0);
        this.FreshTime();
        // mCurCity must be set before OpenChildWindow runs, because both tabs and the server
        // request read it.
        this.mCurCity = cityIndex;
        this.mViewObj.BtnMask.SetOnClick(() => this.CloseWindow(CloseActionType.None));
        this.mViewObj.BtnBattleReport.SetOnAduioClick(() => this.OpenChildWindow(WindowBig_CrossCity.ChildTab.BattleReport));
        this.mViewObj.BtnTeamSetting.SetOnAduioClick(() => this.OpenChildWindow(WindowBig_CrossCity.ChildTab.Team));
        this.OpenChildWindow(childTab);
        // On the team tab the button states set by OpenChildWindow stay as they are. On the other
        // tab isTeamTab is false, so the team button ends up disabled and greyed after
        // OpenChildWindow has run.
        bool isTeamTab = childTab == WindowBig_CrossCity.ChildTab.Team;
        if (isTeamTab)
            return;
        this.mViewObj.BtnTeamSetting.enabled = isTeamTab;
        this.mViewObj.BtnTeamSetting.TextBtn.color = TUtility.Color_Btn_Disable;
    }

    private void OpenChildWindow(WindowBig_CrossCity.ChildTab toTab)
    {
        this.CurTab = toTab;
        switch (toTab)
        {
            case WindowBig_CrossCity.ChildTab.BattleReport:
                // Match history is kept per city index; a city with no entry is pulled from the
                // server first and the report opens in the reply handler.
                if (!PlayerPrefsBridge.Instance.CrossAccessor.HistroyMatchList.ContainsKey(this.mCurCity))
                {
                    this.PullBattleReport(this.mCurCity);
                    break;
                }
                this.OpenBattleReport();
                break;
            case WindowBig_CrossCity.ChildTab.Team:
                // The two tab buttons toggle: on the team tab the battle report button is shown
                // and the team button greyed and disabled, and OpenBattleReport does the reverse.
                this.mViewObj.BtnBattleReport.gameObject.SetActive(true);
                this.mViewObj.BtnTeamSetting.TextBtn.color = TUtility.Color_Btn_Disable;
                this.mViewObj.BtnTeamSetting.enabled = false;
                this.OpenChildTabWindow<Window_CrossCityTeam>(WinName.Window_CrossCityTeam, CloseUIEvent.None).OpenWindow(this.mCurCity);
                break;
        }
    }

    private void FreshTime()
    {
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        if (crossAccessor.IsCityBattleEnd())
        {
            this.needFreshTime = false;
            this.mViewObj.TextTime.text = "已结束";
        }
        else
        {
            this.needFreshTime = true;
            // Milliseconds left until the next city battle, clamped at 0; for example 90500 ms is
            // shown as 90 seconds, and 0 shows the waiting text instead of a countdown.
            long remainingMs = crossAccessor.NextCrossCityBattleTime - AppTimer.CurTimeStampMsSecond;
            if (remainingMs < 0L)
                remainingMs = 0L;
            this.mViewObj.TextTime.text = remainingMs > 0L ? TUtility.TimeSecondsToDayStr_LCD((int)(remainingMs / 1000)) : "演算中";
        }
    }

    private void PullBattleReport(int cityIndex)
    {
        UIRootMgr.Instance.IsLoading = true;
        // The handler is registered before the request is sent, so the reply is handled by
        // S2C_PullCrossCityBattle.
        this.RegisterNetCodeHandler(NetCode_S.PullCrossCityBattle, new ServPacketHander(this.S2C_PullCrossCityBattle));
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossCityBattle(cityIndex));
    }

    private void S2C_PullCrossCityBattle(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // Drops the handler so later replies with this code are not routed here.
        this.RegisterNetCodeHandler(NetCode_S.PullCrossCityBattle, null);
        this.OpenBattleReport();
    }

    private void OpenBattleReport()
    {
        this.mViewObj.BtnBattleReport.gameObject.SetActive(false);
        this.mViewObj.BtnTeamSetting.TextBtn.color = Color.white;
        this.mViewObj.BtnTeamSetting.enabled = true;
        this.OpenChildTabWindow<Window_CrossCityBattleReport>(WinName.Window_CrossCityBattleReport, CloseUIEvent.None).OpenWindow(this.mCurCity);
    }

    private void Update()
    {
        // Runs FreshTime only on frames whose count is a multiple of 30, and not at all after the
        // battle has ended.
        if (!this.needFreshTime || Time.frameCount % 30 != 0)
            return;
        this.FreshTime();
    }
}
