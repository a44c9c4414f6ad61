/// <summary>
/// 洞府升级界面
/// </summary>
using System.IO;
using System.Security.Cryptography.X509Certificates;
using LitJson;
using NetPacket;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Lets the player pay gold or diamonds to raise the cave one level and previews what the next
/// level adds. OpenWindow creates the ViewObj once, opens the window and calls Init, which returns
/// early when the character level is below the current cave's Limit and ShowStatus yields true;
/// otherwise it fills costs and differences, binds the three buttons and registers the CaveLevelUp
/// reply handler. A purchase passes a balance check and a confirmation dialog before the request is
/// sent with the loading flag set. The reply clears that flag, reopens the cave chooser on its info
/// tab, announces the new cave name and closes this window.
/// </summary>
public class Window_CaveLevelUp
    : WindowBase
{
    #region 控件相关

    public class ViewObj
    {
        public Text TextProfitSucessPro; // 突破成功率

        public Text TextLvUpEffect; // 洞府等级预览——升级效果预览

        public Button BtnUpCave0; // 洞府升级
        public Button BtnUpCave1; // 洞府升级
        public Button BtnUpCancel; // 取消
        public Text TextNumCostUpCave0; // 花费数量

        public Text TextNumCostUpCave1; // 花费数量

        public Text TextProfitBaseExp; // 基础经验

        public Text TextProfitBasePoten; // 基础潜能
        public Text TextProfitExp; // 经验加成

        public Text TextProfitPoten; // 潜能加成

        public ViewObj(UIViewBase view)
        {
            TextProfitSucessPro = view.GetCommon<Text>("TextProfitSucessPro");

            TextLvUpEffect = view.GetCommon<Text>("TextLvUpEffect");

            BtnUpCave0 = view.GetCommon<Button>("BtnUpCave0");
            BtnUpCave1 = view.GetCommon<Button>("BtnUpCave1");
            BtnUpCancel = view.GetCommon<Button>("BtnUpCancel");
            TextNumCostUpCave0 = view.GetCommon<Text>("TextNumCostUpCave0");

            TextNumCostUpCave1 = view.GetCommon<Text>("TextNumCostUpCave1");

            TextProfitBaseExp = view.GetCommon<Text>("TextProfitBaseExp");

            TextProfitBasePoten = view.GetCommon<Text>("TextProfitBasePoten");
            TextProfitExp = view.GetCommon<Text>("TextProfitExp");

            TextProfitPoten = view.GetCommon<Text>("TextProfitPoten");
        }
    }

    #endregion

    private ViewObj mViewObj;


    #region 界面打开关闭相关

    public void OpenWindow()
    {
        if (null == mViewObj)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        Init();
    }

    private void Init()
    {

        var roler = PlayerPrefsBridge.Instance.PlayerData;
        int level = Mathf.Max(1, roler.CaveLevel);
        var cv = Cave.CaveFetcher.GetCaveByCopy(level);

        if (roler.Level < cv.Limit)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus(
            string.Format("人物等级不足{0}级", cv.Limit)))
            {
                return;
            }
        }

        FreshLvUp();

        mViewObj.BtnUpCave0.SetOnAduioClick(delegate
        {
            BtnEvt_UpCave(false);
        });
        mViewObj.BtnUpCave1.SetOnAduioClick(delegate
        {
            BtnEvt_UpCave(true);
        });
        mViewObj.BtnUpCancel.SetOnAduioClick(delegate
        {
            CloseWindow(CloseActionType.None);
        });


        RegisterNetCodeHandler(NetCode_S.CaveLevelUp, S2C_UpGradeCave);
    }

    /// <summary>
    /// Costs come from the current level's record, while each preview line is the next level's
    /// value minus the current one. For example, BaseExp 100 now and 150 next shows +50 in the
    /// green quality colour.
    /// </summary>
    private void FreshLvUp()
    {
        var roler = PlayerPrefsBridge.Instance.PlayerData;
        int level = Mathf.Max(1, roler.CaveLevel);
        var cv = Cave.CaveFetcher.GetCaveByCopy(level);

        // Gold goes through GetLargerNumStr for display, while the diamond cost is printed as a
        // plain integer string.
        mViewObj.TextNumCostUpCave0.text = TUtility.GetLargerNumStr(cv.CostGold);
        mViewObj.TextNumCostUpCave1.text = cv.CostDiamond.ToString();


        Cave nextCave = Cave.CaveFetcher.GetCaveByCopy(level + 1);
        mViewObj.TextProfitBaseExp.text =
          string.Format("打坐基础经验<color=#{0}>+{1}</color>",
          LobbyDialogue.GetDescStr("color_quality_green"), nextCave.BaseExp - cv.BaseExp);
        mViewObj.TextProfitBasePoten.text =
           string.Format("打坐基础潜能<color=#{0}>+{1}</color>",
           LobbyDialogue.GetDescStr("color_quality_green"), nextCave.BasePotential - cv.BasePotential);

        // Both percentages are converted with ToFloat_100 before subtracting, so the shown
        // difference is in the converted units.
        mViewObj.TextProfitExp.text =
            string.Format("打坐经验加成<color=#{0}>+{1}%</color>",
            LobbyDialogue.GetDescStr("color_quality_green"), nextCave.PercentExp.ToFloat_100() - cv.PercentExp.ToFloat_100());
        mViewObj.TextProfitPoten.text =
               string.Format("打坐潜能加成<color=#{0}>+{1}%</color>",
               LobbyDialogue.GetDescStr("color_quality_green"), nextCave.PercentPotential.ToFloat_100() - cv.PercentPotential.ToFloat_100());
        mViewObj.TextProfitSucessPro.text =
               string.Format("突破成功率<color=#{0}>+{1}%</color>",
               LobbyDialogue.GetDescStr("color_quality_green"), nextCave.RetreatProp.ToFloat_100() - cv.RetreatProp.ToFloat_100());

    }
    #endregion


    #region 按钮事件



    /// <summary>
    /// useDiamond is true for BtnUpCave1 and false for BtnUpCave0. Each balance check applies only
    /// to its own currency, and as with the level check, the method returns only when ShowStatus
    /// yields true.
    /// </summary>
    public void BtnEvt_UpCave(bool useDiamond)
    {
        var roler = PlayerPrefsBridge.Instance.PlayerData;
        int level = Mathf.Max(1, roler.CaveLevel);
        var cv = Cave.CaveFetcher.GetCaveByCopy(level);

        if (useDiamond && roler.Diamond < cv.CostDiamond && UIRootMgr.Instance.MessageBox.ShowStatus(
        ServerStatusCode.GLOBAL_WARN_CODE_ZHUAN_SHI_BU_ZU))
        {
            return;
        }
        if (!useDiamond && roler.Gold < cv.CostGold && UIRootMgr.Instance.MessageBox.ShowStatus(
        ServerStatusCode.GLOBAL_WARN_CODE_JIN_BI_BU_ZU))
        {
            return;
        }

        // The confirmation quotes the cost in the chosen currency; the request is sent only from
        // the dialog's confirm callback.
        var m_sz = useDiamond ? string.Format("是否花费{0}仙玉升级洞府?", cv.CostDiamond) : string.Format("是否花费{0}灵石升级洞府?", cv.CostGold);

        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(m_sz,
            delegate
            {
                CallBack_UpCave(useDiamond);
            }
            );
    }

    private void CallBack_UpCave(bool useDiamond)
    {
        // The loading flag stays set until S2C_UpGradeCave clears it when the reply arrives.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CaveLevelUp(useDiamond));
    }
    #endregion


    #region 服务器返回消息处理

    public void S2C_UpGradeCave(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        var packet = MessageBridge.Instance.S2C_CaveLevelUp(ios);
        // The cave chooser is opened with CloseUIEvent.CloseAll before this window's own
        // CloseWindow call below.
        UIRootMgr.Instance.OpenWindow<WindowBig_CaveChoose>(WinName.WindowBig_CaveChoose, CloseUIEvent.CloseAll).OpenWindow(WindowBig_CaveChoose.ChildTab.CaveInfo, false);
        // The new cave name is looked up from the level in the reply packet, not from the locally
        // stored CaveLevel.
        var cv = Cave.CaveFetcher.GetCaveByCopy(packet.Level);

        MainUIMgrContainer.LobbyUI.ShowSystemMsg(string.Format("你的洞府升级成为{0}", cv.Name), LobbyUIMsgType.System);

        CloseWindow(CloseActionType.None);
    }


    #endregion
}
