using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result of a finished race stage (Race0 the sect race, Race1 the breakout): how many
/// finished in its final list, and a row for each, from RaceAccessor.
/// </summary>
public class Window_RaceResult : WindowBase
{
    private ViewObj mViewObj;
    private List<Window_RaceSect.RankObj> mRankObjs = new List<Window_RaceSect.RankObj>();

    public class ViewObj
    {
        public Text TextTitle;
        public Text TextResult;
        public Transform RootRank;
        public GameObject Part_ItemRaceRank;

        public ViewObj(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextResult = view.GetCommon<Text>("TextResult");
            RootRank = view.GetCommon<Transform>("RootRank");
            Part_ItemRaceRank = view.GetCommon<GameObject>("Part_ItemRaceRank");
        }
    }

    public void OpenWindow(RaceType type)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        bool isSect = type == RaceType.Race0;
        mViewObj.TextTitle.text = isSect ? "宗门赛结果" : "突围赛结果";
        // The sect race's qualifiers by rank; the breakout's winner of each group.
        List<NetRankBotting.RankItem> rankList = isSect ? race.RaceSectEndList : new List<NetRankBotting.RankItem>(race.BreakoutEndList.Values);
        List<int> groups = isSect ? null : new List<int>(race.BreakoutEndList.Keys);
        mViewObj.TextResult.text = string.Format("入围{0}人", rankList.Count);
        mRankObjs = TAppUtility.Instance.AddViewInstantiate<Window_RaceSect.RankObj>(mRankObjs, mViewObj.Part_ItemRaceRank, mViewObj.RootRank, rankList.Count, true);
        for (int i = 0; i < rankList.Count; i++)
        {
            mRankObjs[i].TextRank.text = isSect ? (i + 1).ToString() : string.Format("第{0}组", groups[i] + 1);
            mRankObjs[i].TextName.text = rankList[i].Name;
            mRankObjs[i].TextPoint.text = string.Format("积分：{0}", rankList[i].Point);
        }
    }
}
