/*
 * Shows one cross-city team as eight seat slots, and lets the player join an empty seat or quit
 * the team they are in. InitTeam must run after Init, because it reads the view bindings that Init
 * builds. It stores the city and team that the quit and join handlers later send. It then checks
 * each dependency in turn, labels the team as attack or defence, decides whether the quit button
 * is live, and fills every slot from the accessor's player map. Joining and quitting both send the
 * same join-team request and register a response handler that clears the loading state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using NetPacket;
using System.IO;

public class Panel_CrossCityTeam : SmallViewObj
{
    /// <summary>
    /// Widget bindings for one seat slot, looked up by name inside that slot's own view.
    /// </summary>
    public class TeammateObj
    {
        public Button BtnHeadIcon;
        public Image IconHead;
        public Text TextJoin;
        public Image IconHeadFrame;

        public TeammateObj(UIViewBase view)
        {
            BtnHeadIcon = view.GetCommon<Button>("BtnHeadIcon");
            IconHead = view.GetCommon<Image>("IconHead");
            TextJoin = view.GetCommon<Text>("TextJoin");
            IconHeadFrame = view.GetCommon<Image>("IconHeadFrame");
        }
    }
    /// <summary>
    /// TeamItemList holds the eight slots in ItemTeam0..7 order, so list index i is the seat
    /// position used as the key into the players map in InitTeam.
    /// </summary>
    public class ViewObj
    {
        public Text TextGroupName;
        public UIViewBase ItemTeam0;
        public UIViewBase ItemTeam1;
        public UIViewBase ItemTeam2;
        public UIViewBase ItemTeam3;
        public UIViewBase ItemTeam4;
        public UIViewBase ItemTeam5;
        public UIViewBase ItemTeam6;
        public UIViewBase ItemTeam7;
        public TextButton BtnQuit;

        public List<TeammateObj> TeamItemList = new List<TeammateObj>();

        public ViewObj(UIViewBase view)
        {
            TextGroupName = view.GetCommon<Text>("TextGroupName");
            ItemTeam0 = view.GetCommon<UIViewBase>("ItemTeam0");
            ItemTeam1 = view.GetCommon<UIViewBase>("ItemTeam1");
            ItemTeam2 = view.GetCommon<UIViewBase>("ItemTeam2");
            ItemTeam3 = view.GetCommon<UIViewBase>("ItemTeam3");
            ItemTeam4 = view.GetCommon<UIViewBase>("ItemTeam4");
            ItemTeam5 = view.GetCommon<UIViewBase>("ItemTeam5");
            ItemTeam6 = view.GetCommon<UIViewBase>("ItemTeam6");
            ItemTeam7 = view.GetCommon<UIViewBase>("ItemTeam7");

            BtnQuit = view.GetCommon<TextButton>("BtnQuit");

            TeamItemList = new List<TeammateObj>();
            TeamItemList.Add(new TeammateObj(ItemTeam0));
            TeamItemList.Add(new TeammateObj(ItemTeam1));
            TeamItemList.Add(new TeammateObj(ItemTeam2));
            TeamItemList.Add(new TeammateObj(ItemTeam3));
            TeamItemList.Add(new TeammateObj(ItemTeam4));
            TeamItemList.Add(new TeammateObj(ItemTeam5));
            TeamItemList.Add(new TeammateObj(ItemTeam6));
            TeamItemList.Add(new TeammateObj(ItemTeam7));
        }
    }
    
    private ViewObj mViewObj;

    /// <summary>
    /// Set by InitTeam and reused by BtnEvt_QuitTeam and BtnEvt_JoinTeam, so those requests target
    /// whichever team was shown last.
    /// </summary>
    int mCurCity;
    int mCurTeam;

    public Panel_CrossCityTeam()
        : base()
    {
    }

    public override void Init(UIViewBase view)
    {
        base.Init(view);
        mViewObj = new ViewObj(view);
    }

    /// <summary>
    /// Returns a vertical label for attack teams 0 to 2, with one character per line via \r\n; any
    /// other index gives an empty label.
    /// </summary>
    string AtkGroupName(int teamIndex)
    {
        switch (teamIndex)
        {
            case 0:
                return "进\r\n攻\r\n一\r\n队";
            case 1:
                return "进\r\n攻\r\n二\r\n队";
            case 2:
                return "进\r\n攻\r\n三\r\n队";
        }
        return string.Empty;
    }

    /// <summary>
    /// Defence counterpart of AtkGroupName, with the same 0 to 2 range and empty fallback.
    /// </summary>
    string DefGroupName(int teamIndex)
    {
        switch (teamIndex)
        {
            case 0:
                return "防\r\n守\r\n一\r\n队";
            case 1:
                return "防\r\n守\r\n二\r\n队";
            case 2:
                return "防\r\n守\r\n三\r\n队";
        }
        return string.Empty;
    }

    public void InitTeam(int curCity, int teamIndex)
    {
        // Stored before any check, so even when an early return below fires, later quit or join
        // clicks still target this city and team.
        mCurCity = curCity;
        mCurTeam = teamIndex;

        if (mViewObj == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("获取队伍信息失败，请稍后重试", Color.black);
            TDebug.LogError("mViewObj is null");
            return;
        }
        // Each failed check below shows the same retry message, logs and returns, leaving the
        // slots from the previous call as they were.
        var accessor = PlayerPrefsBridge.Instance.CrossAccessor;
        if (accessor == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("获取队伍信息失败，请稍后重试", Color.black);
            TDebug.LogError("crossAccessor is null");
            return;
        }
        if(mViewObj.TextGroupName == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("获取队伍信息失败，请稍后重试", Color.black);
            TDebug.LogError("crossAccessor is null");
            return;
        }

        // The label's attack or defence wording comes from the accessor's answer for this city and
        // the player's current server, not from teamIndex.
        if (accessor.IsAtkTeam(curCity, PlayerPrefsBridge.Instance.PlayerData.CurServerId))
            mViewObj.TextGroupName.text = AtkGroupName(teamIndex);
        else
            mViewObj.TextGroupName.text = DefGroupName(teamIndex);

        if (accessor.MyJoinTeamInfo == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("获取队伍信息失败，请稍后重试", Color.black);
            TDebug.LogError("MyJoinTeamInfo is null");
            return;
        }

        // Quit is allowed only when the player's recorded join is this exact city and team and the
        // next battle is further off than the join cooldown. For example, next battle at
        // 10,000,000 ms, now 9,000,000 and a cooldown of 600,000 give 10,000,000 > 9,600,000, so
        // the button is live.
        if (accessor.MyJoinTeamInfo.CurJoinCity == curCity && accessor.MyJoinTeamInfo.CurJoinTeamIndex == teamIndex && accessor.NextCrossCityBattleTime > AppTimer.CurTimeStampMsSecond + GameConstUtils.ratio_cross_city_join_cd)
        {
            mViewObj.BtnQuit.enabled = true;
            mViewObj.BtnQuit.TextBtn.color = Color.white;
            mViewObj.BtnQuit.SetOnAduioClick(BtnEvt_QuitTeam);
        }
        else
        {
            // Disabling the Button component blocks clicks; the grey text colour is only the
            // visual cue.
            mViewObj.BtnQuit.enabled = false;
            mViewObj.BtnQuit.TextBtn.color = TUtility.Color_Btn_Disable;
        }

        var players = accessor.GetCrossTeamPlayers(curCity, teamIndex);
        if (players == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("获取队伍信息失败，请稍后重试", Color.black);
            TDebug.LogError("players is null");
            return;
        }

        var spirteObj = SharedAsset.Instance.LoadSpritePrefabObj("HeadIconAtlas") as GameObject;
        if (spirteObj == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("获取队伍信息失败，请稍后重试", Color.black);
            TDebug.LogError("GameObject is null");
            return;
        }
        var mHeadIconAtlas = spirteObj.GetComponent<SpritePrefab>();
        if(mHeadIconAtlas == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("获取队伍信息失败，请稍后重试", Color.black);
            TDebug.LogError("mHeadIconAtlas is null");
            return;
        }

        // Every slot is refilled on each call, and the frame is reset to white first so a green
        // self marker from an earlier team does not linger.
        for (int i = 0; i < mViewObj.TeamItemList.Count; ++i)
        {
            mViewObj.TeamItemList[i].IconHeadFrame.color = Color.white;
            // Occupied seats are those whose position is a key in players. They get the player's
            // head sprite and no click, and the frame turns green when the accessor reports the
            // seat as the player's own.
            if (players.ContainsKey(i))
            {
                mViewObj.TeamItemList[i].BtnHeadIcon.enabled = false;
                mViewObj.TeamItemList[i].TextJoin.gameObject.SetActive(false);
                mViewObj.TeamItemList[i].IconHead.overrideSprite = mHeadIconAtlas.GetSprite(HeadIcon.GetHeadIcon(players[i].PlayerIcon, players[i].Sex, false));

                mViewObj.TeamItemList[i].IconHeadFrame.color = accessor.IsSelf(mCurCity, teamIndex, i) ? Color.green : Color.white;
            }
            else
            {
                mViewObj.TeamItemList[i].BtnHeadIcon.enabled = true;
                mViewObj.TeamItemList[i].TextJoin.gameObject.SetActive(true);
                mViewObj.TeamItemList[i].IconHead.overrideSprite = null;

                // The copy is needed because the lambda would otherwise capture the shared loop
                // variable, and every empty seat would send position 8 once the loop ends.
                int tempPos = i;
                mViewObj.TeamItemList[i].BtnHeadIcon.SetOnClick(
                () =>
                {
                    BtnEvt_JoinTeam(tempPos);
                });
            }
        }
    }

    private void BtnEvt_QuitTeam()
    {
        var resultStr = string.Empty;
        // Both click handlers first ask the accessor whether a team change is allowed now, and
        // show its reason text if not.
        if (!PlayerPrefsBridge.Instance.CrossAccessor.CanChangeCityTeam(out resultStr))
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(resultStr, Color.black);
            return;
        }

        UIRootMgr.Instance.IsLoading = true;

        // Quitting reuses the join request with position 0 and false as the last argument; its
        // response goes to the same callback as a join.
        int joinPos = 0;

        // The handler is registered before sending so the response has a receiver;
        // S2C_CrossCityJoinTeam unregisters it again.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.CrossCityJoinTeam, S2C_CrossCityJoinTeam);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CrossCityJoinTeam(mCurCity, mCurTeam, joinPos, false));
    }

    private void BtnEvt_JoinTeam(int pos)
    {
        var resultStr = string.Empty;
        if (!PlayerPrefsBridge.Instance.CrossAccessor.CanChangeCityTeam(out resultStr))
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(resultStr, Color.black);
            return;
        }

        UIRootMgr.Instance.IsLoading = true;

        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.CrossCityJoinTeam, S2C_CrossCityJoinTeam);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CrossCityJoinTeam(mCurCity, mCurTeam, pos, true));
    }

    #region Handler
	/// <summary>
	/// Only clears the loading state and removes itself by registering null; the packet body is not
	/// read and the slots are not refreshed here.
	/// </summary>
	private void S2C_CrossCityJoinTeam(BinaryReader ios)
	{
        UIRootMgr.Instance.IsLoading = false;

        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.CrossCityJoinTeam, null);
	}
	#endregion
}
