/*
 * Shows the race champion's notice and a reward button whose action depends on the player's title
 * and level gap to the champion. Init reads CompensateAccessor and the player data and sets both
 * buttons and the notice field. Every server reply ends by calling Init again, so the window
 * redraws from fresh state. The title holder can edit the notice: BtnEvt_ActiveInput unlocks the
 * field and turns the change button into a confirm button, which sends the new text. Reward
 * requests go either through a diamond-priced experience purchase or a daily-income request, each
 * confirmed first when experience is already at its cap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_Compensate : WindowBase
{
    ViewObj mViewObj;
    /// <summary>
    /// Notice text captured when editing starts. OnEndEdit compares against it to detect an
    /// unchanged edit.
    /// </summary>
    string OldNotice = null;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.mViewBase);
        }
        OpenWin();
        Init();
    }

    private void Init()
    {
        CompensateAccessor accessor = PlayerPrefsBridge.Instance.CompensateAccessor;
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;

        mViewObj.NoticeInput.text = accessor.RaceChampionMsg;
        mViewObj.TextRule.text = LobbyDialogue.GetDescStr("desc_compensate");

        // An empty champion message shows the placeholder text in place of the notice.
        if (accessor.RaceChampionMsg == string.Empty)
        {
            mViewObj.TextNull.text = "本届至尊可发布";
            mViewObj.TextNull.gameObject.SetActive(true);
        }
        else
            mViewObj.TextNull.gameObject.SetActive(false);

        bool bGotTitle = player.GetTilteExist(GameConstUtils.id_race_champion_title);

        NetRankBotting.OtherRoleInfo info = accessor.ChampionPlayer;

        mViewObj.BtnGetReward.TextBtn.text = bGotTitle ? "领取奖励" : "聆听心得";
        // Positive when the champion is above the player. For example, a champion at 80 and a
        // player at 60 gives 20.
        int offsetLevel = info.Level - player.Level;
        bool isHasInComeDegress = true;
        // The button is disabled in three cases: the reward was already taken or experience
        // already bought; a non-title player is within arry_level_distribute[1] levels; or the gap
        // is in the purchase band but the player's level is below module_buyexp.
        if (player.IsGetCompensateIncome || accessor.IsBuyExp)
        {
            isHasInComeDegress = false;
        }
        if (!bGotTitle && offsetLevel <= GameConstUtils.arry_level_distribute[1])
        {
            isHasInComeDegress = false;
        }
        if (offsetLevel > GameConstUtils.arry_level_distribute[1] && offsetLevel <= GameConstUtils.num_offset_compensate && player.Level < GameConstUtils.module_buyexp)
        {
            isHasInComeDegress = false;
        }
        if (isHasInComeDegress == false)
        {
            mViewObj.BtnGetReward.enabled = false;
            mViewObj.BtnGetReward.TextBtn.color = TUtility.Color_Btn_Disable;
            mViewObj.BtnGetReward.TextBtn.text = (player.IsGetCompensateIncome || accessor.IsBuyExp) ? "已领取" : "聆听心得";
        }
        else
        {
            mViewObj.BtnGetReward.enabled = true;
            mViewObj.BtnGetReward.TextBtn.color = Color.white;
            // The title holder gets the diamond reward. Otherwise, a gap inside the band buys
            // experience, and a gap above num_offset_compensate takes the non-diamond reward.
            if (bGotTitle)
                UIExtend.SetOnAduioClick(mViewObj.BtnGetReward, () =>
                {
                    BtnEvt_GetReward(true);
                });
            else if (offsetLevel > GameConstUtils.arry_level_distribute[1] && offsetLevel <= GameConstUtils.num_offset_compensate)
            {
                UIExtend.SetOnAduioClick(mViewObj.BtnGetReward, () =>
                {
                    BtnEvt_BuyExp(offsetLevel);
                });
            }
            else if (offsetLevel > GameConstUtils.num_offset_compensate)
            {
                UIExtend.SetOnAduioClick(mViewObj.BtnGetReward, () =>
                {
                    BtnEvt_GetReward(false);
                });
            }
        }

        // Only the title holder can edit the notice; for others the change button is disabled and
        // greyed.
        if (bGotTitle)
        {
            mViewObj.BtnChange.enabled = true;
            mViewObj.BtnChange.TextBtn.color = Color.white;
            UIExtend.SetOnAduioClick(mViewObj.BtnChange, () =>
            {
                BtnEvt_ActiveInput();
            });
        }
        else
        {
            mViewObj.BtnChange.enabled = false;
            mViewObj.BtnChange.TextBtn.color = TUtility.Color_Btn_Disable;
        }


        mViewObj.BtnChange.TextBtn.text = "更 改";

        // The field ignores pointer input until BtnEvt_ActiveInput turns raycasting back on.
        mViewObj.NoticeInput.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// Enters edit mode. It unlocks and focuses the field, listens for end of edit, relabels the
    /// button to confirm and rebinds it to send the text. It records the current text as OldNotice.
    /// </summary>
    private void BtnEvt_ActiveInput()
    {
        mViewObj.NoticeInput.GetComponent<Image>().raycastTarget = true;
        mViewObj.NoticeInput.ActivateInputField();
        mViewObj.NoticeInput.onEndEdit.AddListener(OnEndEdit);
        mViewObj.TextNull.gameObject.SetActive(false);
        mViewObj.BtnChange.TextBtn.text = "确 定";
        UIExtend.SetOnAduioClick(mViewObj.BtnChange, () =>
        {
            BtnEvt_SetNotice();
        });
        OldNotice = mViewObj.NoticeInput.text;
    }

    /// <summary>
    /// While the field has focus, it prepends two full-width spaces each frame the text does not
    /// already start with them, so the notice always keeps that indent.
    /// </summary>
    void Update()
    {
        if (mViewObj.NoticeInput.isFocused && mViewObj.NoticeInput.text.StartsWith("　　") == false)
        {
            mViewObj.NoticeInput.text = string.Format("　　{0}", mViewObj.NoticeInput.text);
        }
    }

    /// <summary>
    /// An unchanged edit drops back to the read-only state through Init. Changed text stays in edit
    /// mode until the confirm button sends it.
    /// </summary>
    void OnEndEdit( String currentInputString )
    {
        if (mViewObj.NoticeInput.text == OldNotice)
        {
            Init();
        }
    }

    /// <summary>
    /// The handler is registered before sending so the reply is routed. IsLoading stays set until
    /// S2C_SetRaceChampionMsg clears it.
    /// </summary>
    void BtnEvt_SetNotice()
    {
        UIRootMgr.Instance.IsLoading = true;
        string str = mViewObj.NoticeInput.text;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.SetRaceChampionMsg, S2C_SetRaceChampionMsg);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_SetRaceChampionMsg(str));
    }

    void S2C_SetRaceChampionMsg(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("发布成功", Color.black);
        Init();
    }

    /// <summary>
    /// The cost is computed from the negated gap. For example, a gap of 20 passes -20 to
    /// getBuyExpCostDiamond.
    /// </summary>
    void BtnEvt_BuyExp(int offsetLevel)
    {
        int nCost = GameUtils.getBuyExpCostDiamond(-offsetLevel);
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(string.Format("是否花费{0}仙玉聆听心得？", nCost), () =>
        {
            // The cap is twice the experience needed for the current level. At or above it, a
            // second confirmation is shown before buying.
            if (PlayerPrefsBridge.Instance.PlayerData.CurLevelExp >= HeroLevelUp.GetCurLevelExp((int)PlayerPrefsBridge.Instance.PlayerData.Level) * 2)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel("经验已满，无法继续获取，是否继续?", CallBack_BuyExp);
            }
            else
            {
                CallBack_BuyExp();
            }
        });
    }

    void CallBack_BuyExp()
    {
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.BuyExp, S2C_BuyExp);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_BuyExp());
    }

    void S2C_BuyExp(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // Unregisters the BuyExp handler once its reply has arrived.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.BuyExp, null);

        NetPacket.S2C_BuyExp msg = MessageBridge.Instance.S2C_BuyExp(ios);

        string strMsg = string.Format("获得 经验×{0}", msg.Exp);
        LobbySceneMainUIMgr.Instance.AppendLobbyTips(strMsg);

        // 角色等级上限提示
        if (PlayerPrefsBridge.Instance.PlayerData.CurLevelExp >= HeroLevelUp.GetCurLevelExp((int)PlayerPrefsBridge.Instance.PlayerData.Level) * 2)
        {
            LobbySceneMainUIMgr.Instance.ShowSystemMsg("经验已满，无法继续获得", LobbyUIMsgType.System);
            LobbySceneMainUIMgr.Instance.ShowSystemMsg(string.Format("实际获得 经验×{0}", msg.Exp), LobbyUIMsgType.System);
        }
        else
        {
            LobbySceneMainUIMgr.Instance.ShowSystemMsg(strMsg, LobbyUIMsgType.System);
        }
        Init();
    }

    #region RewardList

    /// <summary>
    /// Only the non-diamond path is checked against the experience cap, since the diamond reward
    /// does not add experience.
    /// </summary>
    void BtnEvt_GetReward(bool getDiamond)
    {
        if (!getDiamond && PlayerPrefsBridge.Instance.PlayerData.CurLevelExp >= HeroLevelUp.GetCurLevelExp((int)PlayerPrefsBridge.Instance.PlayerData.Level) * 2)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel("经验已满，无法继续获取，是否继续?", () => { CallBack_GetReward(getDiamond); });
        }
        else
            CallBack_GetReward(getDiamond);

    }

    void CallBack_GetReward(bool getDiamond)
    {
        UIRootMgr.Instance.IsLoading = true;
        RegisterNetCodeHandler(NetCode_S.GetDailyCompensateIncome, S2C_GetDailyCompensateIncome);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_GetDailyCompensateIncome(getDiamond));
    }

    void S2C_GetDailyCompensateIncome(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_GetDailyCompensateIncome msg = MessageBridge.Instance.S2C_GetDailyCompensateIncome(ios);
        // A diamond drop marks the champion reward; any other drop is worded as the listening path.
        LobbySceneMainUIMgr.Instance.ShowDropInfo(new GoodsDrop[] { msg.Drop }, msg.Drop.GoodsIdx == (int)GamePlayer.WealthType.Diamond ? "领取了至尊奖励" : "聆听了至尊心得");
        GamePlayer.WealthType eWealthType = (GamePlayer.WealthType)msg.Drop.GoodsIdx;
        // For an experience drop that left the player at the cap, the actual amount gained is also
        // shown as a system message.
        if (eWealthType == GamePlayer.WealthType.Exp && PlayerPrefsBridge.Instance.PlayerData.CurLevelExp >= HeroLevelUp.GetCurLevelExp((int)PlayerPrefsBridge.Instance.PlayerData.Level) * 2)
        {
            LobbySceneMainUIMgr.Instance.ShowSystemMsg(string.Format("实际获得 经验×{0}", msg.Drop.Amount), LobbyUIMsgType.System);
        }
        Init();
    }
    #endregion

    /// <summary>
    /// Resolves the window's named children by name through GetCommon.
    /// </summary>
    public class ViewObj
    {
        public InputField NoticeInput;
        public TextButton BtnChange;
        public Text TextRule;
        public TextButton BtnGetReward;
        public Text TextNull;
        public ViewObj(UIViewBase view)
        {
            NoticeInput = view.GetCommon<InputField>("NoticeInput");
            BtnChange = view.GetCommon<TextButton>("BtnChange");
            TextRule = view.GetCommon<Text>("TextRule");
            BtnGetReward = view.GetCommon<TextButton>("BtnGetReward");
            TextNull = view.GetCommon<Text>("TextNull");
        }
    }
}
