/*
 * Shows the current tower of one endless road, taken from the parent window's road index. It
 * displays the guarding hero, their level title, the reward list and the failures left, or a
 * cleared message once the tower index runs past the last hero. Init builds the bindings once,
 * registers the challenge response handler and calls Fresh. A challenge click may first pass
 * through a loot check, then sends the challenge request and registers BattleOver as the PvE end
 * callback. BattleOver calls Fresh again, so the tower and failure count reflect the result.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text;
using System.IO;
using NetPacket;

public class Panel_EndlessChallenge : MonoBehaviour
{
    public class ViewObj
    {
        public Text TextTitleName;
        public RawImage TextureNpc;
        public Text TextNpcName;
        public Text TextNpcLevel;
        public Text TextNpcReward;
        public Button BtnChallenge;
        public Text TextBtnChallenge;
        public Text TextFailNum;
        public Button BtnQA;
        public GameObject PanelChallenge;
        public Text TextNull;

        public ViewObj(UIViewBase view)
        {
            TextTitleName = view.GetCommon<Text>("TextTitleName");
            TextureNpc = view.GetCommon<RawImage>("TextureNpc");
            TextNpcName = view.GetCommon<Text>("TextNpcName");
            TextNpcLevel = view.GetCommon<Text>("TextNpcLevel");
            TextNpcReward = view.GetCommon<Text>("TextNpcReward");
            BtnChallenge = view.GetCommon<Button>("BtnChallenge");
            TextBtnChallenge = view.GetCommon<Text>("TextBtnChallenge");
            TextFailNum = view.GetCommon<Text>("TextFailNum");
            BtnQA = view.GetCommon<Button>("BtnQA");

            PanelChallenge = view.GetCommon<GameObject>("PanelChallenge");
            TextNull = view.GetCommon<Text>("TextNull");
        }
    }

    private ViewObj mViewObj;
    private Window_EndlessRoad mParentWin;
    private EndlessRoad mEndlessRoad;
    private static UnityAction acs;

    public Panel_EndlessChallenge() : base() { }
    
    /// <summary>
    /// Can be called again: the view bindings are created only on the first call, while the road,
    /// the response handler and the QA click are set each time.
    /// </summary>
    public void Init(Window_EndlessRoad win)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.GetComponent<UIViewBase>());
        }
        this.gameObject.SetActive(true);

        mParentWin = win;
        mEndlessRoad = EndlessRoad.EndlessRoadFetcher.GetEndlessRoadNoCopy(win.CurRoadIdx);
        

        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.EndlessChallenge, S2C_EndlessChallenge);

        mViewObj.BtnQA.SetOnAduioClick(() =>
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_endless_rule");
        });

        Fresh();

    }

    public void Fresh()
    {
        gameObject.SetActive(true);

        EndlessItem endlessItem = PlayerPrefsBridge.Instance.EndlessAccessor.GetEndlessItem(mParentWin.CurRoadIdx);
        EndlessMod endlessMod = EndlessMod.EndlessModFetcher.GetEndlessModNoCopy(endlessItem.EndlessModId);

        // A tower is shown only while TowerIndex is a valid index into HeroID. With 10 heroes,
        // TowerIndex 9 shows level 10, and TowerIndex 10 falls to the cleared branch; a missing
        // mod also goes there.
        if (endlessMod != null && endlessItem.TowerIndex <= endlessMod.HeroID.Length - 1)
        {
            mViewObj.TextTitleName.text = string.Format("{0}第{1}关", mEndlessRoad.Name, endlessItem.TowerIndex + 1);
            Hero hero = Hero.HeroFetcher.GetHeroByCopy(endlessMod.HeroID[endlessItem.TowerIndex]);
            mViewObj.TextNpcName.text = hero.Name;
            CampLevel campLevel = null;

            // A camp title of 0 skips the lookup; the title's name is used when found, otherwise
            // the state name for the hero's level.
            if (hero.CampTitle != 0)
            {
                campLevel = CampLevel.CampLevelFetcher.GetCampLevelByCopy(hero.CampTitle);
            }
            
            if (campLevel != null)
            {
                mViewObj.TextNpcLevel.text = campLevel.Name;
            }
            else
            {
                mViewObj.TextNpcLevel.text = HeroLevelUp.GetStateName(hero.Level);
            }
            // LootID is read with the same TowerIndex, so it must line up with HeroID.
            mViewObj.TextNpcReward.text = GetTowerRewardStr(endlessMod.LootID[endlessItem.TowerIndex]);
            mViewObj.TextureNpc.texture = mParentWin.GetAsset<Texture>(SharedAsset.Instance.LoadSpritePart<Texture>(hero.Icon));

            mViewObj.BtnChallenge.gameObject.SetActive(true);
            mViewObj.BtnChallenge.SetOnAduioClick(BtnEvt_Challenge);
            mViewObj.TextFailNum.gameObject.SetActive(true);
            // Failures left are the VIP-dependent maximum minus the failures used. A maximum of 3
            // with 3 used gives 0, which disables the button and greys its text.
            var failNum = VipAdditionExt.getValueByVip(VipAddition.MAX_ENDLESS_FAIL_NUM, PlayerPrefsBridge.Instance.PlayerData.IsVip()) - endlessItem.FailNum;
            mViewObj.TextFailNum.text = string.Format("可失败次数：{0}", failNum);
            if (failNum <= 0)
            {
                mViewObj.BtnChallenge.enabled = false;
                mViewObj.TextBtnChallenge.color = TUtility.Color_Btn_Disable;
            }
            else
            {
                mViewObj.BtnChallenge.enabled = true;
                mViewObj.TextBtnChallenge.color = new Color(1f, 0.9490196f, 0.24313726f);
            }

            mViewObj.PanelChallenge.gameObject.SetActive(true);
            mViewObj.TextNull.gameObject.SetActive(false);
        }
        else
        {
            mViewObj.TextNull.text = string.Format("{0}已通关", mEndlessRoad.Name);
            
            mViewObj.PanelChallenge.gameObject.SetActive(false);
            mViewObj.TextNull.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Joins the goods strings for the given loot ids with a newline between each and no trailing
    /// newline; an empty list yields an empty string.
    /// </summary>
    string GetTowerRewardStr(params int[] lootIds)
    {
        List<string> list = Loot.GetGoodsListString(lootIds);
        System.Text.StringBuilder builder = new StringBuilder(256);

        for (int i = 0; i < list.Count; i++)
        {
            if (i == list.Count - 1)
            {
                builder.Append(string.Format("{0}", list[i]));
            }
            else
            {
                builder.Append(string.Format("{0}\n", list[i]));
            }
        }

        return builder.ToString();
    }

    private void BtnEvt_Challenge()
    {
        // Re-reads the road state at click time instead of reusing what Fresh displayed.
        EndlessItem endlessItem = PlayerPrefsBridge.Instance.EndlessAccessor.GetEndlessItem(mParentWin.CurRoadIdx);
        EndlessMod endlessMod = EndlessMod.EndlessModFetcher.GetEndlessModNoCopy(endlessItem.EndlessModId);
        if (endlessMod == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("配置错误", Color.black);
            return;
        }

        // A positive loot id routes through Loot.EnsureGetGoodsDrop with CallBack_Challenge as the
        // continuation; otherwise the challenge is sent straight away.
        if (endlessMod.LootID[endlessItem.TowerIndex] > 0)
        {
            Loot.EnsureGetGoodsDrop(CallBack_Challenge, endlessMod.LootID[endlessItem.TowerIndex]);
        }
        else
        {
            CallBack_Challenge();
        }
    }

    private void CallBack_Challenge()
    {
        // The loading flag set here is cleared by S2C_EndlessChallenge when the response arrives.
        UIRootMgr.Instance.IsLoading = true;

        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_EndlessChallenge(mParentWin.CurRoadIdx));
        // The end callback is set right after sending, and BattleOver receives the result when the
        // PvE battle finishes.
        BattleMgr.Instance.SetPveEndCallback(BattleOver);
    }

    void BattleOver(int result)
    {
        // A result of 0 counts as a loss and is reported twice, as a lobby system message and as a
        // message box. Any other result shows nothing extra, and Fresh runs in both cases.
        if (result == 0)
        {
            LobbySceneMainUIMgr.Instance.ShowSystemMsg("挑战失败", LobbyUIMsgType.System);
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("挑战失败", Color.black);
        }

        Fresh();
    }

    #region Handler
    /// <summary>
    /// Stays registered after the response; drops are shown only when the packet does not report a
    /// failure.
    /// </summary>
    private void S2C_EndlessChallenge(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;

        S2C_EndlessChallenge pack = MessageBridge.Instance.S2C_EndlessChallenge(ios);
        if(!pack.IsFail)
        {
            LobbySceneMainUIMgr.Instance.ShowDropInfo(pack.Drops);
        }
    }
	#endregion
}
