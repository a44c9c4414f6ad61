/// <summary>
/// 洞府信息界面:解决洞府等级（玩家等级）
/// </summary>
using System;
using LitJson;
using NetPacket;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Shows the player's current cave bonuses and controls the cave upgrade button. OpenWindow builds
/// the ViewObj once, opens the window, then Init reads the cave level from PlayerPrefsBridge, looks
/// up that level's Cave record and writes its base and percentage bonuses into the text fields.
/// Init then puts the button into one of three states: maxed out, upgradable, or locked behind a
/// character level. FreshBadge marks the button when PlayerPrefsBridge reports an upgrade is
/// possible, and a click rechecks the level before opening Window_CaveLevelUp.
/// </summary>
public class Window_CaveInfo
    : WindowBase
{
    #region 控件相关
    public class ViewObj
    {
        public Text TextCaveProfitBaseExp;//正文：基础经验加成数字

        public Text TextCaveProfitBasePoten;//正文：基础潜能加成数字
        public Text TextCaveProfitExp;//正文：经验加成数字
        public Text TextCaveProfitPoten;//正文：潜能加成数字
        public Text TextCaveProfitSucessPro;//正文：突破成功率加成数字
        public Button BtnLvUpOpen;//突破
        public Text TextNeedLevel;
        public Text TextBtnLvUpOpen;//突破 按鈕文字

        public ViewObj(UIViewBase view)
        {
            if (null == TextCaveProfitBaseExp)
            {
                TextCaveProfitBaseExp = view.GetCommon<Text>("TextCaveProfitBaseExp");
            }

            if (null == TextCaveProfitBasePoten)
            {
                TextCaveProfitBasePoten = view.GetCommon<Text>("TextCaveProfitBasePoten");
            }

            if (null == TextCaveProfitExp)
            {
                TextCaveProfitExp = view.GetCommon<Text>("TextCaveProfitExp");
            }

            if (null == TextCaveProfitPoten)
            {
                TextCaveProfitPoten = view.GetCommon<Text>("TextCaveProfitPoten");
            }

            if (null == BtnLvUpOpen)
            {
                BtnLvUpOpen = view.GetCommon<Button>("BtnLvUpOpen");
            }
            if (null == TextCaveProfitSucessPro)
            {
                TextCaveProfitSucessPro = view.GetCommon<Text>("TextCaveProfitSucessPro");
            }

            if (null == TextNeedLevel)
            {
                TextNeedLevel = view.GetCommon<Text>("TextNeedLevel");
            }
          
                TextBtnLvUpOpen = view.GetCommon<Text>("TextBtnLvUpOpen");
        }
    }
    #endregion

    /// <summary>
    /// Created on the first OpenWindow and reused on later opens, so the name lookups run once per
    /// window instance.
    /// </summary>
    private ViewObj mViewObj;


    #region 界面打开关闭相关
    public void OpenWindow()
    {
        if (null == mViewObj)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        // Init and FreshBadge both read mViewObj fields, so they run after the ViewObj above
        // exists.
        Init();
        FreshBadge();
    }

    private void Init()
    {
        var roler = PlayerPrefsBridge.Instance.PlayerData;
        // A stored cave level below 1, such as 0, is raised to 1, so the lookup asks for level 1
        // or higher.
        int level = Mathf.Max(1, roler.CaveLevel);
        var cv = Cave.CaveFetcher.GetCaveByCopy(level);

        mViewObj.TextCaveProfitBaseExp.text =
            string.Format("打坐基础经验+{0}", cv.BaseExp);
        mViewObj.TextCaveProfitBasePoten.text =
            string.Format("打坐基础潜能+{0}", cv.BasePotential);

        mViewObj.TextCaveProfitExp.text =
            String.Format("打坐经验加成:+{0}%", cv.PercentExp.ToFloat_100());
        mViewObj.TextCaveProfitPoten.text =
            String.Format("打坐潜能加成:+{0}%", cv.PercentPotential.ToFloat_100());
        mViewObj.TextCaveProfitSucessPro.text =
            String.Format("突破成功率:+{0}%", cv.RetreatProp.ToFloat_100());
        var isMaxLevel = level == Cave.MaxCaveLevel;
        Cave nextCave = null;
        if (!isMaxLevel)
        {
            nextCave = Cave.CaveFetcher.GetCaveByCopy(level + 1);
            
        }

        // With Limit 30, character level 30 enables the button and wires it to BtnEvt_OpenLvUp,
        // while level 29 disables it and shows the 30 requirement in red. The maxed case is tested
        // first, so it wins regardless of character level.
        if (isMaxLevel)
        {
            mViewObj.BtnLvUpOpen.enabled = false;
            mViewObj.TextBtnLvUpOpen.color = TUtility.Color_Btn_Disable;
            mViewObj.TextNeedLevel.text = "洞府已达到最高等级";
        }
        else if (roler.Level >= cv.Limit)
        {
            mViewObj.BtnLvUpOpen.enabled = true;
            mViewObj.TextBtnLvUpOpen.color = Color.white;
            mViewObj.TextNeedLevel.text = string.Empty;
            mViewObj.BtnLvUpOpen.SetOnAduioClick(delegate
            {
                BtnEvt_OpenLvUp();
            });
        }
        else
        {
            mViewObj.BtnLvUpOpen.enabled = false;
            mViewObj.TextBtnLvUpOpen.color = TUtility.Color_Btn_Disable;
            mViewObj.TextNeedLevel.text = string.Format("<color=#F81414FF>人物等级需求：{0}级</color>", cv.Limit);

        }
       

       
    }

    public override void FreshBadge()
    {
        base.FreshBadge();

        // The badge is cleared first so a reopened window carries no leftover badge when no
        // upgrade is available.
        BadgeTips.SetBadgeViewFalse(mViewObj.BtnLvUpOpen.transform);//洞府升级
        // 洞府升级按钮
        if (PlayerPrefsBridge.Instance.GetCaveCanLevelUp())
        {
            BadgeTips.SetBadgeView(mViewObj.BtnLvUpOpen.transform, -15, -25);
        }

    }

    #endregion


    #region 按钮事件
    /// <summary>
    /// Repeats Init's Limit check at click time. Because &amp;&amp; short-circuits, the status
    /// message appears only when the level is too low, and the method returns only if ShowStatus
    /// also yields true; otherwise Window_CaveLevelUp opens.
    /// </summary>
    public void BtnEvt_OpenLvUp()
    {
        var roler = PlayerPrefsBridge.Instance.PlayerData;
        int level = Mathf.Max(1, roler.CaveLevel);
        var cv = Cave.CaveFetcher.GetCaveByCopy(level);
        if (roler.Level < cv.Limit && UIRootMgr.Instance.MessageBox.ShowStatus(
            string.Format("人物等级不足{0}级", cv.Limit)))
        {
            return;
        }
        UIRootMgr.Instance.OpenWindow<Window_CaveLevelUp>(WinName.Window_CaveLevelUp, CloseUIEvent.None).OpenWindow();
    }
    #endregion
}
