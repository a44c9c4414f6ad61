/*
 * Shows the battle history of one cross-server city, two matches per page. OpenWindow binds the
 * view once, opens the window and calls Init. Init reads the city's match list from
 * CrossAccessor.HistroyMatchList, lists each server taking part once, wires the page buttons and
 * renders page 1. The page buttons go through BtnEvt_TurnPage, which clamps curPage and re-renders
 * through InitReportInfo. Both of those read mBattleList and mItemNumOnePage, so the page math
 * depends on Init having stored the list first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Window_CrossCityBattleReport : WindowBase
{
    private ViewObj mViewObj;
    private int mCityIndex;
    private List<CrossCityMatchItem> mBattleList = new List<CrossCityMatchItem>();
    private List<Panel_CrossBattleReport> mBattleReportList = new List<Panel_CrossBattleReport>();
    /// <summary>
    /// Matches per page; both maxPage and the slice taken by InitReportInfo are derived from this
    /// value.
    /// </summary>
    private int mItemNumOnePage = 2;
    /// <summary>
    /// One-based current page, kept within 1..maxPage by BtnEvt_TurnPage.
    /// </summary>
    private int curPage = 1;
    private int maxPage = 1;

    public Window_CrossCityBattleReport()
    {
    }
    public void OpenWindow(int cityIndex)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        Init(cityIndex);
    }

    private void Init(int cityIndex)
    {
        mCityIndex = cityIndex;
        var allCrossPlayer = PlayerPrefsBridge.Instance.CrossAccessor;
        var map = allCrossPlayer.HistroyMatchList;
        // If the city has no history entry, a message box is shown and Init returns before the
        // buttons, page text or rows are touched. This leaves the previous list and rows in place.
        if (map.ContainsKey(mCityIndex))
        {
            mBattleList = map[mCityIndex];
        }
        else
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("拉取当前城池对战信息失败", Color.white);
            return;
        }

        // Server indices are collected in first-seen order, so each server name is appended only
        // once, followed by two spaces. For example, matches 3 vs 5 and 5 vs 7 give the names of
        // 3, 5 and 7.
        List<int> serverNameList = new List<int>();
        var stringBuilder = new StringBuilder();
        for (int i = 0; i < mBattleList.Count; i++)
        {
            var battleItem = mBattleList[i];
            if (!serverNameList.Contains(battleItem.Challenger))
            {
                serverNameList.Add(battleItem.Challenger);
                stringBuilder.AppendFormat("{0}  ", allCrossPlayer.GetServerNameByIdx(battleItem.Challenger));
            }
            if (!serverNameList.Contains(battleItem.Defier))
            {
                serverNameList.Add(battleItem.Defier);
                stringBuilder.AppendFormat("{0}  ", allCrossPlayer.GetServerNameByIdx(battleItem.Defier));
            }
        }
        if (serverNameList.Count == 0)
        {
            this.mViewObj.TextServers.text = "暂无";
        }
        else
        {
            this.mViewObj.TextServers.text = stringBuilder.ToString();
        }
        this.mViewObj.TextNull.SetActive(mBattleList.Count == 0);

        mViewObj.BtnPagePre.SetOnAduioClick(() =>
        {
            BtnEvt_TurnPage(-1);
        });

        mViewObj.BtnPageNext.SetOnAduioClick(() =>
        {
            BtnEvt_TurnPage(1);
        });
        curPage = 1;
        // Ceiling division with a floor of one page: 5 matches give (5 + 1) / 2 = 3 pages, 4 give
        // 2, and 0 still give 1.
        maxPage = Mathf.Max(1, (mBattleList.Count + mItemNumOnePage - 1) / mItemNumOnePage);
        mViewObj.TextPage.text = string.Format("第{0}页", TUtility.GetRankNumStrLower(curPage));
        // Previous is off on the first page; Next is on only when there is more than one page.
        mViewObj.BtnPagePre.enabled = false;
        mViewObj.BtnPageNext.enabled = curPage < maxPage;

        InitReportInfo(1);
    }

    private void InitReportInfo(int page)
    {
        // Row count for this page: the matches left after skipping earlier pages, capped at two.
        // With 5 matches, page 3 gives min(2, 5 - 4) = 1 row, which shows match index 4. A
        // negative count returns early; zero still goes through AddViewInstantiate with a count of
        // 0.
        var mCreatNum = Mathf.Min(mItemNumOnePage, mBattleList.Count - (page - 1) * mItemNumOnePage);
        if (mCreatNum < 0)
        {
            return;
        }

        if (mBattleReportList == null)
        {
            mBattleReportList = new List<Panel_CrossBattleReport>();
        }
        mBattleReportList = TAppUtility.Instance.AddViewInstantiate<Panel_CrossBattleReport>(mBattleReportList, mViewObj.Panel_BattleReport, mViewObj.RootReport, mCreatNum, true);
        var lastOwner = PlayerPrefsBridge.Instance.CrossAccessor.GetLastCityOwner(mCityIndex);
        for (int i = 0; i < mCreatNum; i++)
        {
            CrossCityMatchItem matchInfo = mBattleList[(page - 1) * mItemNumOnePage + i];
            // Each row gets the match's position in the whole list, not its position on the page.
            mBattleReportList[i].InitBattleRecord(matchInfo, lastOwner, (page - 1) * mItemNumOnePage + i);
        }
    }

    private void BtnEvt_TurnPage(int num)
    {
        // Clamping means a click past either end re-renders the same page instead of leaving the
        // range. The buttons' enabled states are then recomputed from the clamped page.
        curPage += num;
        curPage = Mathf.Clamp(curPage, 1, maxPage);
        mViewObj.BtnPagePre.enabled = curPage > 1;
        mViewObj.BtnPageNext.enabled = curPage < maxPage;
        mViewObj.TextPage.text = string.Format("第{0}页", TUtility.GetRankNumStrLower(curPage));
        InitReportInfo(curPage);
    }

    public class ViewObj
    {
        public GameObject Panel_BattleReport;
        public Text TextServers;
        public Text TextPage;
        public Transform RootReport;
        public Button BtnPageNext;
        public Button BtnPagePre;
        public GameObject TextNull;
        public ViewObj(UIViewBase view)
        {
            Panel_BattleReport = view.GetCommon<GameObject>("Panel_BattleReport");
            TextServers = view.GetCommon<Text>("TextServers");
            TextPage = view.GetCommon<Text>("TextPage");
            BtnPageNext = view.GetCommon<Button>("BtnPageNext");
            BtnPagePre = view.GetCommon<Button>("BtnPagePre");
            RootReport = view.GetCommon<Transform>("RootReport");
            TextNull = view.GetCommon<GameObject>("TextNull");
        }
    }
}
