/*
 * Runs the settings menu window: it shows the player's role ID and month-card time, toggles for
 * music, sound and night mode, support contact lines, phone binding and its reward, relogin, and
 * rebirth. OpenWindow builds the ViewObj widget lookup once, then Init refreshes every label and
 * re-registers the click handlers on each open. The phone-reward and rebirth actions register a
 * handler for a server reply before sending the request, and raise the loading flag that the reply
 * handler lowers. Rebirth is a chain: a cooldown check, a confirmation, the server reply, a
 * countdown confirmation, and finally the create-role window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主 选项菜单界面
/// </summary>
public class Window_System : WindowBase
{
    /// <summary>
    /// Built on the first OpenWindow call and reused on later openings, so Init can assume it is
    /// non-null.
    /// </summary>
    private ViewObj mViewObj;
    /// <summary>
    /// True when the stored passport account is non-empty. Init sets it, and both the bind button
    /// label and BtnEvt_OpenBind read it.
    /// </summary>
    private bool isPassportLogin;

    public Window_System()
    {
    }

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        // Init runs on every open, so labels reflect state changed while the window was closed,
        // such as an expired month card.
        Init();
    }

    public void Init()
    {
        GamePlayer playerData = PlayerPrefsBridge.Instance.PlayerData;
        // Once the reward is claimed, the button text changes, turns gray and the button is
        // disabled. The reply handler in BtnEvt_GetBindReward repeats these three lines.
        mViewObj.TBtnGetReward.TextBtn.text = playerData.IsPhoneRewarded() ? "已领取" : "领取奖励";
        mViewObj.TBtnGetReward.TextBtn.color = playerData.IsPhoneRewarded() ? Color.gray : Color.white;
        mViewObj.TBtnGetReward.enabled = !playerData.IsPhoneRewarded();
        isPassportLogin = PlayerPrefsBridge.Instance.PlayerPassportAccount != string.Empty;
        UIExtend.SetOnAduioClick(mViewObj.BtnMusic, () => { BtnEvt_Music();});
        UIExtend.SetOnAduioClick(mViewObj.BtnAudio, () => { BtnEvt_Audio(); });
        UIExtend.SetOnAduioClick(mViewObj.BtnReBirth, () => { BtnEvt_ReBirth(); });
        UIExtend.SetOnAduioClick(mViewObj.BtnReLogin, () => { BtnEvt_ReLogin(); });
        UIExtend.SetOnAduioClick(mViewObj.TBtnBind, () => { BtnEvt_OpenBind(); });
        UIExtend.SetOnAduioClick(mViewObj.TBtnGetReward, () => { BtnEvt_GetBindReward(); });
        UIExtend.SetOnAduioClick(mViewObj.TBtnNight, BtnEvt_Night);
        UIExtend.SetOnAduioClick(mViewObj.BtnAudioIntroduce, BtnEvt_OpenAudioIntroduce);

        // The description key is built from the channel info of the current channel group, so each
        // channel can carry its own support text.
        string qqString = LobbyDialogue.GetDescStr(string.Format("desc_qqgroup_{0}", PlatformUtils.GetAppInfoChannel((int)AppSetting.ChannelGroup)));
        // Text of three characters or fewer counts as absent and hides the support block, so an
        // empty lookup result shows nothing.
        if(qqString.Length > 3)
        {
            try
            {
                mViewObj.QQ.SetActive(true);
                string[] splits = qqString.Split('|');
                // Fills the fixed set of text slots from the '|'-separated segments in order. For
                // example "a|b" fills slots 0 and 1 and blanks the rest, and segments beyond the
                // slot count are dropped.
                for (int i = 0; i < mViewObj.ListTextQQ.Count; i++)
                {
                    if(i >= splits.Length)
                    {
                        mViewObj.ListTextQQ[i].text = string.Empty;
                    }
                    else
                    {
                        mViewObj.ListTextQQ[i].text = splits[i];
                    }
                }
            }
            catch
            {
                // Any exception while filling the slots hides the whole block instead of leaving
                // it half filled.
                mViewObj.QQ.SetActive(false);
            }
        }
        else
        {
            mViewObj.QQ.SetActive(false);
        }

        //赋值 
        mViewObj.TextRole.text = string.Format("角色ID: {0}", PlayerPrefsBridge.Instance.PlayerData.PlayerUid.ToString());
        // Milliseconds left on the month card. A value of zero or less leaves only the label with
        // no time after it.
        long vipTime = PlayerPrefsBridge.Instance.PlayerData.VipTime - AppTimer.CurTimeStampMsSecond;
        if(vipTime > 0)
        {
            mViewObj.TextVIPTime.text = string.Format("月卡剩余时间: {0}", TUtility.GetDayHourTime(vipTime.ToInt_1000()));
        }
        else
        {
            mViewObj.TextVIPTime.text = "月卡剩余时间: ";
        }
        mViewObj.TextBtnMusic.text = AudioMgr.Instance.IsMusic ? "已开启" : "已关闭";
        mViewObj.TextBtnAudio.text = AudioMgr.Instance.IsAudio ? "已开启" : "已关闭";
        mViewObj.TBtnNight.TextBtn.text = UIRootMgr.Instance.IsNight ? "已开启" : "已关闭";

        // Only the game's own channel group shows the bind and reward controls. The other branch hides
        // them and moves the button panel and support block to fill the gap.
        if (AppSetting.ChannelGroup == ChannelGroupType.Self)
        {
            mViewObj.TBtnGetReward.gameObject.SetActive(true);
            mViewObj.TBtnBind.gameObject.SetActive(true);
            mViewObj.TextBindReward.text = LobbyDialogue.GetDescStr("desc_bind_phone_reward");
            mViewObj.TextBindReward.gameObject.SetActive(true);
            if (PlayerPrefsBridge.Instance.PlayerData.IsBindPhone)
            {
                // A bound phone offers unbinding only under a passport login. Otherwise the button
                // still reads as starting a bind.
                mViewObj.TBtnBind.TextBtn.text = isPassportLogin ? "解除绑定" : "开始绑定";
            }
            else
            {
                mViewObj.TBtnBind.TextBtn.text = "开始绑定";
            }

            mViewObj.PanelBtn.anchoredPosition = Vector2.zero;
            mViewObj.QQ.GetComponent<RectTransform>().anchoredPosition = new Vector2(121f, -373f);
        }
        else
        {
            mViewObj.TBtnGetReward.gameObject.SetActive(false);
            mViewObj.TBtnBind.gameObject.SetActive(false);
            mViewObj.TextBindReward.gameObject.SetActive(false);
            mViewObj.PanelBtn.anchoredPosition = new Vector2(0f, 93f);
            mViewObj.QQ.GetComponent<RectTransform>().anchoredPosition = new Vector2(121f, -361f);
        }

        // The audio help panel always starts hidden; BtnEvt_OpenAudioIntroduce shows it.
        mViewObj.AudioIntroduce.SetActive(false);
    }

    public void BtnEvt_OpenAudioIntroduce()
    {
        mViewObj.AudioIntroduce.SetActive(true);
        mViewObj.TextAudioDesc.text = LobbyDialogue.GetDescStr("desc_audio");
        // The mask click handler is attached each time the panel opens, and it only hides the
        // panel again.
        UIExtend.SetOnClick(mViewObj.BtnMask, () =>
        {
            mViewObj.AudioIntroduce.SetActive(false);
        });
    }

    public void BtnEvt_Music()
    {
        // The new value is written to the manager first, and the label is then read back from it,
        // so the text matches whatever the manager keeps.
        AudioMgr.Instance.IsMusic = !AudioMgr.Instance.IsMusic;
        mViewObj.TextBtnMusic.text = AudioMgr.Instance.IsMusic ? "已开启" : "已关闭";
    }

    public void BtnEvt_Audio()
    {
        AudioMgr.Instance.IsAudio = !AudioMgr.Instance.IsAudio;
        mViewObj.TextBtnAudio.text = AudioMgr.Instance.IsAudio ? "已开启" : "已关闭";
    }

    public void BtnEvt_Night()
    {
        UIRootMgr.Instance.IsNight = !UIRootMgr.Instance.IsNight;
        mViewObj.TBtnNight.TextBtn.text = UIRootMgr.Instance.IsNight ? "已开启" : "已关闭";
        // Night mode is also saved under the "IsNight" key as 1 or 0.
        PlayerPrefs.SetInt("IsNight", UIRootMgr.Instance.IsNight ? 1 : 0);
    }

    public void BtnEvt_GetBindReward()
    {
        // Without a bound phone no request is sent and only a message is shown.
        if(!PlayerPrefsBridge.Instance.PlayerData.IsBindPhone)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请先绑定手机", Color.black);
            return;
        }
        // The handler is registered before the request is sent so the reply is caught. It lowers
        // the loading flag, shows the diamonds gained, and redraws the reward button from the
        // player data.
        RegisterNetCodeHandler(NetCode_S.GetBindPhoneReward, delegate (System.IO.BinaryReader ios)
        {
            UIRootMgr.Instance.IsLoading = false;
            NetPacket.S2C_GetBindPhoneReward netMsg = MessageBridge.Instance.S2C_GetBindPhoneReward(ios);
            LobbySceneMainUIMgr.Instance.ShowAddWealth(GamePlayer.WealthType.Diamond, netMsg.Diamond, string.Empty);
            GamePlayer playerData = PlayerPrefsBridge.Instance.PlayerData;
            mViewObj.TBtnGetReward.TextBtn.text = playerData.IsPhoneRewarded() ? "已领取" : "领取奖励";
            mViewObj.TBtnGetReward.TextBtn.color = playerData.IsPhoneRewarded() ? Color.gray : Color.white;
            mViewObj.TBtnGetReward.enabled = !playerData.IsPhoneRewarded();
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_GetBindPhoneReward());
    }

    public void BtnEvt_ReBirth()
    {
        // A negative cooldown constant marks rebirth as closed.
        if (GameConstUtils.time_rebirth_cool < 0)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("暂未开放", Color.black);
            return;
        }
        // The cooldown only applies to a character that itself came from a rebirth and whose birth
        // time is closer than the cooldown. The message shows the cooldown in whole days, for
        // example 604800000 ms / 86400000 = 7. If ShowStatus returns false, the flow falls through
        // to the normal confirmation.
        if (PlayerPrefsBridge.Instance.PlayerData.RebirthFromUid > 0 && AppTimer.CurTimeStampMsSecond - PlayerPrefsBridge.Instance.PlayerData.BirthTime < GameConstUtils.time_rebirth_cool)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_rebirth_cool", (GameConstUtils.time_rebirth_cool / 86400000L).ToString()), null))
            {
                return;
            }
        }
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(LobbyDialogue.GetDescStr("desc_comfirm_rebirth"), ComfirmRebirth);
    }

    private void ComfirmRebirth()
    {
        // The handler is registered on the game client directly and is cleared again in
        // S2C_HeroRebirth, so later replies with this code are not routed here.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.HeroRebirth, S2C_HeroRebirth);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_HeroRebirth());
        UIRootMgr.Instance.IsLoading = true;
    }

    private void S2C_HeroRebirth(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.HeroRebirth, null);
        NetPacket.S2C_HeroRebirth packet = MessageBridge.Instance.S2C_HeroRebirth(ios);
        long vipTime = PlayerPrefsBridge.Instance.PlayerData.VipTime - AppTimer.CurTimeStampMsSecond;
        // Days left on the month card, counting a partial day as one more. For example 129600000
        // ms gives 1 + 1 = 2. Three days expired gives -3 + 1 = -2, which is clamped to 0.
        int vipDay = Mathf.Max(0, (int)(vipTime / 86400000L + 1));
        // Shows the diamond cost and the remaining month-card days. The last argument 5 is passed
        // as the countdown, and OK continues to OpenRebirth.
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel_OkTimeDown(LobbyDialogue.GetDescStr("desc_comfirm_rebirth2", packet.PayDiamond.ToString(), vipDay.ToString()), OpenRebirth, 5);
    }

    private void OpenRebirth()
    {
        // Opens the create-role window in rebirth mode, asking the root manager to close all other
        // windows.
        UIRootMgr.Instance.OpenWindow<Window_CreateRole>(WinName.Window_CreateRole, CloseUIEvent.CloseAll).OpenWindow(CreatRoleEnum.Rebirth);
    }      

    public void BtnEvt_ReLogin()
    {
        // The loading flag is raised here and nothing in this class lowers it. The SDK logout is
        // started with true.
        UIRootMgr.Instance.IsLoading = true;
        GameSDKBridge.Instance.SDKLogout(true);
    }

    public void BtnEvt_OpenBind()
    {
        // Phone binding is only offered to passport logins.
        if(!isPassportLogin)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("只有通行证可绑定手机,请先绑定通行证", Color.black);
            return;
        }

        bool isBind = PlayerPrefsBridge.Instance.PlayerData.IsBindPhone;
        // Passes true when the phone is not yet bound and false when it is, so the same window
        // handles both binding and unbinding.
        UIRootMgr.Instance.OpenWindow<Window_BindPhone>(WinName.Window_BindPhone, CloseUIEvent.None).OpenWindow(!isBind);
    }

    /// <summary>
    /// Looks up every widget by its name in the view once. ListTextQQ holds the support text slots
    /// in index order 0 to 4, which is the order the split segments are written in.
    /// </summary>
    public class ViewObj
    {
        public Text TextRole;
        public Text TextVIPTime;
        public Button BtnMusic;
        public Button BtnAudio;
        public Button BtnReBirth;
        public Button BtnReLogin;
        public Text TextBtnMusic;
        public Text TextBtnAudio;
        public TextButton TBtnBind;
        public Text TextBindReward;
        public TextButton TBtnNight;
        public Button BtnAudioIntroduce;
        public GameObject AudioIntroduce;
        public Button BtnMask;
        public Text TextAudioDesc;
        public Text TextQQ0;
        public Text TextQQ1;
        public Text TextQQ2;
        public Text TextQQ3;
        public Text TextQQ4;
        public GameObject QQ;
        public RectTransform PanelBtn;
        public TextButton TBtnGetReward;
        public List<Text> ListTextQQ;

        public ViewObj(UIViewBase view)
        {
            TextRole = view.GetCommon<Text>("TextRole");
            TextVIPTime = view.GetCommon<Text>("TextVIPTime");
            TextQQ0 = view.GetCommon<Text>("TextQQ0");
            
            BtnMusic = view.GetCommon<Button>("BtnMusic");
            BtnAudio = view.GetCommon<Button>("BtnAudio");
            BtnReBirth = view.GetCommon<Button>("BtnReBirth");
            BtnReLogin = view.GetCommon<Button>("BtnReLogin");
            TextBtnMusic = view.GetCommon<Text>("TextBtnMusic");
            TextBtnAudio = view.GetCommon<Text>("TextBtnAudio");
            TBtnBind = view.GetCommon<TextButton>("TBtnBind");
            TextBindReward = view.GetCommon<Text>("TextBindReward");
            TBtnNight = view.GetCommon<TextButton>("TBtnNight");
            BtnAudioIntroduce = view.GetCommon<Button>("BtnAudioIntroduce");

            AudioIntroduce = view.GetCommon<GameObject>("AudioIntroduce");
            BtnMask = view.GetCommon<Button>("BtnMask");
            TextAudioDesc = view.GetCommon<Text>("TextAudioDesc");
            PanelBtn = view.GetCommon<RectTransform>("PanelBtn");
            TextQQ1 = view.GetCommon<Text>("TextQQ1");
            TextQQ2 = view.GetCommon<Text>("TextQQ2");
            TextQQ3 = view.GetCommon<Text>("TextQQ3");
            TextQQ4 = view.GetCommon<Text>("TextQQ4");
            TBtnGetReward = view.GetCommon<TextButton>("TBtnGetReward");
            ListTextQQ = new List<Text>();
            ListTextQQ.Add(TextQQ0);
            ListTextQQ.Add(TextQQ1);
            ListTextQQ.Add(TextQQ2);
            ListTextQQ.Add(TextQQ3);
            ListTextQQ.Add(TextQQ4);
            QQ = view.GetCommon<GameObject>("QQ");
        }


    }
}
