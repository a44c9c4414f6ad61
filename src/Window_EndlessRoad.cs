/*
 * Shows one endless road with two tabs, a challenge panel and a rank panel, and returns to the
 * daily activity window on exit. OpenWindow stores the road index, sets the first tab's label to
 * the road name, wires the buttons and opens the challenge tab. Each tab button checks a locally
 * stored refresh time. When that time has passed, it requests fresh data from the server and keeps
 * the loading state on until a one-shot reply handler switches the tab. SwitchTab hides both
 * panels, highlights the chosen tab button and passes this window to the chosen panel's Init.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// 核心基础 仙火试炼
/// </summary>
public class Window_EndlessRoad : WindowBase
{
    /// <summary>
    /// Challenge and Rank are 0 and 1, matching the positions of their buttons in
    /// ViewObj.BtnTabList, and SelectTabBtn relies on that order.
    /// </summary>
    public enum TabPanleType : sbyte
    {
        None = -1,
        Challenge, //试炼
        Rank,       //排行
        Max
    }
    public int CurRoadIdx { get; private set; }
    private ViewObj mViewObj;
    public void OpenWindow(int roadIdx)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.mViewBase);
        }
        this.OpenWin();
        this.Init(roadIdx);
    }

    private void Init(int roadIdx)
    {
        // This is set before any tab opens, because BtnEvt_OpenRank reads CurRoadIdx for its
        // refresh check and its request, and the panels receive this window.
        CurRoadIdx = roadIdx;

        EndlessRoad road = EndlessRoad.EndlessRoadFetcher.GetEndlessRoadNoCopy(roadIdx);
        mViewObj.BtnTab0.TextBtn.text = road.Name;
        UIExtend.SetOnAduioClick(this.mViewObj.BtnExit, this.BtnEvt_Exit);
        UIExtend.SetOnAduioClick(this.mViewObj.BtnTab0, this.BtnEvt_OpenChallenge);
        UIExtend.SetOnAduioClick(this.mViewObj.BtnTab1, this.BtnEvt_OpenRank);
        this.BtnEvt_OpenChallenge();
    }

    private void SwitchTab(TabPanleType panelTy)
    {
        this.mViewObj.Panel_TowerChallenge.gameObject.SetActive(false);
        this.mViewObj.Panel_TowerRank.gameObject.SetActive(false);
        this.mViewObj.SelectTabBtn(panelTy);
        // Only Challenge and Rank initialize a panel, so None or Max leave both panels hidden.
        switch (panelTy)
        {
            case TabPanleType.Challenge:
                this.mViewObj.Panel_TowerChallenge.Init(this);
                break;
            case TabPanleType.Rank:
                this.mViewObj.Panel_TowerRank.Init(this);
                break;
        }
    }

    private void BtnEvt_OpenChallenge()
    {
        EndlessAccessor accessor = PlayerPrefsBridge.Instance.EndlessAccessor;
        if (AppTimer.CurTimeStampMsSecond > accessor.NextFreshTime)
        {
            UIRootMgr.Instance.IsLoading = true;
            this.RegisterNetCodeHandler(NetCode_S.PullEndlessInfo, (ios) =>
            {
                UIRootMgr.Instance.IsLoading = false;
                this.RegisterNetCodeHandler(NetCode_S.PullEndlessInfo, null);
                this.SwitchTab(TabPanleType.Challenge);
            });
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullEndlessInfo());
        }
        else
        {
            this.SwitchTab(TabPanleType.Challenge);
        }
    }

    private void BtnEvt_OpenRank()
    {
        EndlessAccessor accessor = PlayerPrefsBridge.Instance.EndlessAccessor;
        // Unlike the challenge tab, the rank refresh time is looked up per road, so opening
        // another road can trigger a new rank pull even when a different road's ranks are recent.
        if (AppTimer.CurTimeStampMsSecond > accessor.GetNextFreshRankTime(this.CurRoadIdx))
        {
            UIRootMgr.Instance.IsLoading = true;
            this.RegisterNetCodeHandler(NetCode_S.PullEndlessRank, (ios) =>
            {
                UIRootMgr.Instance.IsLoading = false;
                this.RegisterNetCodeHandler(NetCode_S.PullEndlessRank, null);
                this.SwitchTab(TabPanleType.Rank);
            });
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullEndlessRank(this.CurRoadIdx));
        }
        else
        {
            this.SwitchTab(TabPanleType.Rank);
        }
    }

    public void BtnEvt_Exit()
    {
        // The activity window is opened with CloseUIEvent.None before this window closes itself.
        UIRootMgr.Instance.OpenWindow<WindowBig_Activity>(WinName.WindowBig_Activity, CloseUIEvent.None).OpenWindow(WindowBig_Activity.ChildTab.DailyActivity);
        this.CloseWindow();
    }

    public class ViewObj
    {
        public TextButton BtnTab0;
        public TextButton BtnTab1;

        public Panel_EndlessChallenge Panel_TowerChallenge;
        public Panel_EndlessRank Panel_TowerRank;

        public Button BtnExit;
        public List<TextButton> BtnTabList;

        public ViewObj(UIViewBase view)
        {
            this.BtnTab0 = (TextButton)view.GetCommon<TextButton>("BtnTab0");
            this.BtnTab1 = (TextButton)view.GetCommon<TextButton>("BtnTab1");

            this.Panel_TowerChallenge = UIExtend.CheckAddComponent<Panel_EndlessChallenge>(view.GetCommon<GameObject>("Panel_TowerChallenge"));
            this.Panel_TowerRank = UIExtend.CheckAddComponent<Panel_EndlessRank>(view.GetCommon<GameObject>("Panel_TowerRank"));

            this.BtnExit = (Button)view.GetCommon<Button>("BtnExit");
            this.BtnTabList = new List<TextButton>();
            this.BtnTabList.Add(BtnTab0);
            this.BtnTabList.Add(BtnTab1);
        }

        public void SelectTabBtn(TabPanleType rank)
        {
            if (null == this.BtnTabList)
            {
                return;
            }

            // Index i is cast to the tab type, so index 0 is Challenge and index 1 is Rank. The
            // selected button is tinted and disabled so it can't be clicked again, and the other
            // is restored to white and enabled. Passing None matches no index and leaves both
            // buttons enabled.
            for (int i = 0, max = this.BtnTabList.Count; i < max; ++i)
            {
                if (rank == (TabPanleType)i)
                {
                    this.BtnTabList[i].TextBtn.color = TUtility.Color_Tab_Select;
                    this.BtnTabList[i].enabled = false;
                }
                else
                {
                    this.BtnTabList[i].TextBtn.color = Color.white;
                    this.BtnTabList[i].enabled = true;
                }
            }
        }
    }
}
