/*
 * Runs the challenge-yourself festivity sub-activity: it shows the current stage, enemy tier,
 * success rate and reward, and sends challenge requests. OpenWindow builds the ViewObj once and
 * registers the ChallengeSelf reply handler. It then calls Init, which finds the sub-festivity for
 * the current FestivityId, sets the hero portrait and title, calls Fresh and binds the buttons.
 * Pressing challenge sets the loading flag, sends the request and installs a battle-end callback
 * that reports a win or a loss. The server reply clears loading, refreshes the view, reports a
 * pass when Status is 0 and shows the dropped goods.
 */
using System;
using System.Collections.Generic;
using LitJson;
using NetPacket;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
/// <summary>
/// 挑战自己（挑战自我）
/// </summary>
public class Window_ChallengeSelf
    : WindowBase
{
    #region 控件相关

    public class ViewObj
    {
        //标题
        public Text TextTitle;

        //英雄立绘
        public RawImage CurHero;

        //第几关
        public Text TextIndex;

        //挑战成功率
        public Text TextSuccessRate;

        //第几阶
        public Text TextEnemyIndex;

        //现世宝奖励
        public Text TextReward;

        //挑战
        public TextButton BtnChallenge;

        //问号
        public Button BtnQA;
        

        public ViewObj(UIViewBase view)
        {
            if (null != TextTitle) return;
            TextTitle = view.GetCommon<Text>("TextTitle");
            CurHero = view.GetCommon<RawImage>("CurHero");
            TextIndex = view.GetCommon<Text>("TextIndex");
            TextSuccessRate = view.GetCommon<Text>("TextSuccessRate");
            TextEnemyIndex = view.GetCommon<Text>("TextEnemyIndex");
            TextReward = view.GetCommon<Text>("TextReward");
            BtnChallenge = view.GetCommon<TextButton>("BtnChallenge");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }

    #endregion

    private ViewObj mViewObj;


    /// <summary>
    /// Read on every access rather than cached, so Init and Fresh see whatever accessor
    /// PlayerPrefsBridge holds at that moment.
    /// </summary>
    private FestivityAccessor mFestivityAccessor
    {
        get { return PlayerPrefsBridge.Instance.FestivityAccessor; }
    }

    #region 界面打开关闭相关

    public void OpenWindow()
    {
        if (null == mViewObj)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        // Registered before Init, so the handler is in place even when Init returns early because
        // the sub-festivity is missing.
        RegisterNetCodeHandler(NetCode_S.ChallengeSelf, S2C_Challenge);

        Init();
    }

    private void Init()
    {
        var subFestivity
               = SubFestivity.SubFestivityFetcher.GetSubFestivityCopyByType(SubFestivity.SubFestivityType.ChallengeSelf,
                   mFestivityAccessor.FestivityId);
        // With no sub-festivity for this FestivityId, the error is logged and the portrait, title,
        // Fresh and button bindings are all skipped.
        if (subFestivity == null)
        {
            TDebug.LogError("子活动不存在");
            return;
        }

        GamePlayer gamePlayer = PlayerPrefsBridge.Instance.PlayerData;
        //提交图片控件的图片资源
        mViewObj.CurHero.gameObject.CheckAddComponent<Part_NpcTex>().Init(this, gamePlayer.GetCurHeradIconIdx(), gamePlayer.Sex, gamePlayer.MySect);

        mViewObj.TextTitle.text = subFestivity.Name;

        Fresh();

        mViewObj.BtnQA.SetOnAduioClick(BtnEvt_BtnQA);
        mViewObj.BtnChallenge.SetOnAduioClick(BtnEvt_Challenge);

    }

    private void BtnEvt_Challenge()
    {
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_ChallengeSelf());
        //打架结果回调
        Action<int> challengeResult = delegate (int result)
        {
            switch (result)
            {
                //赢了
                case 1:
                    {
                        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(LobbyDialogue.GetDescStr("desc_challenge_self_win"), Color.black);
                        MainUIMgrContainer.LobbyUI.ShowSystemMsg(LobbyDialogue.GetDescStr("desc_challenge_self_win"), LobbyUIMsgType.System);
                    }
                    break;
                //失败
                case 0:
                    {
                        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(LobbyDialogue.GetDescStr("desc_challenge_self_fail"), Color.black);
                        MainUIMgrContainer.LobbyUI.ShowSystemMsg(LobbyDialogue.GetDescStr("desc_challenge_self_fail"), LobbyUIMsgType.System);
                    }
                    break;
            }
        };
        // The callback is stored with BattleMgr as the PvE end callback; this window never invokes
        // it itself.
        BattleMgr.Instance.SetPveEndCallback(challengeResult);
    }

    private void S2C_Challenge(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        var packet = MessageBridge.Instance.S2C_ChallengeSelf(ios);
        Fresh();
        // Only Status 0 shows the pass message, while the drop list is shown for every reply.
        if (packet.Status == 0)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(LobbyDialogue.GetDescStr("desc_challenge_self_pass"), Color.black);
            MainUIMgrContainer.LobbyUI.ShowSystemMsg(LobbyDialogue.GetDescStr("desc_challenge_self_pass"), LobbyUIMsgType.System);
        }

        LobbySceneMainUIMgr.Instance.ShowDropInfo(packet.GoodsList, string.Empty);
    }


    #region 按钮事件

    private void BtnEvt_BtnQA()
    {
        UIRootMgr.Instance.Introduce.ShowIntroduce("desc_challenge_self");
    }

    #endregion

    private void Fresh()
    {
        int maxFailNum = GameConstUtils.max_challenge_self_fail_num;
        var subFestivity =
            SubFestivity.SubFestivityFetcher.GetSubFestivityCopyByType(SubFestivity.SubFestivityType.ChallengeSelf,
                mFestivityAccessor.FestivityId);

        //第几关
        mViewObj.TextIndex.text = string.Format("第{0}关", mFestivityAccessor.ChallengeSelfIndex + 1);

        //第几阶
        mViewObj.TextEnemyIndex.text = string.Format("{0}阶心魔", mFestivityAccessor.ChallengeSelfEnemyIndex + 1);

        //成功率
        int[] mSubConditions = subFestivity.mSubCondition;
        // Indices past the end of the success-rate table reuse its last entry. With 3 entries and
        // index 5, cursor is min(2, 5) = 2.
        int cursor = Mathf.Min(mSubConditions.Length - 1, mFestivityAccessor.ChallengeSelfIndex);
        mViewObj.TextSuccessRate.text = (mSubConditions[cursor].ToFloat_100()) + "%";


        int reward = 0;
        // The reward table is clamped the same way: once the index reaches the table length, the
        // last loot id is used.
        if (subFestivity.mReward.Length > mFestivityAccessor.ChallengeSelfIndex)
        {
            reward = subFestivity.mReward[mFestivityAccessor.ChallengeSelfIndex];
        }
        else
        {
            reward = subFestivity.mReward[subFestivity.mReward.Length - 1];
        }
        //现世宝奖励
        mViewObj.TextReward.text = GetChallengeSelfRewardStr(reward);

        // When the fail count reaches GameConstUtils.max_challenge_self_fail_num, the button is
        // greyed and disabled. Below that count it is enabled and given its yellow highlight
        // colour.
        if (mFestivityAccessor.ChallengeSelfFailNum >= maxFailNum)
        {
            mViewObj.BtnChallenge.TextBtn.color = TUtility.Color_Btn_Disable;
            mViewObj.BtnChallenge.enabled = false;
        }
        else
        {
            mViewObj.BtnChallenge.TextBtn.color = new Color(1, 0.9490196f, 0.24313726f);
            mViewObj.BtnChallenge.enabled = true;
        }
    }

    /// <summary>
    /// Turns the loot ids into goods strings with Loot.GetGoodsListString and puts one per line,
    /// with no newline after the last. Two goods give the first, a newline, then the second; an
    /// empty list gives an empty string.
    /// </summary>
    private string GetChallengeSelfRewardStr(params int[] lootIds)
    {
        List<string> goodStrList = Loot.GetGoodsListString(lootIds);

        StringBuilder sb = new StringBuilder(256);
        for (int i = 0; i < goodStrList.Count; i++)
        {
            if (i == goodStrList.Count - 1)
            {
                sb.Append(string.Format("{0}", goodStrList[i]));
            }
            else
            {
                sb.Append(string.Format("{0}\n", goodStrList[i]));
            }
        }
        return sb.ToString();
    }


    #endregion
}
