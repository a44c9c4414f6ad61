using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sect race tab of the race lobby during the sect stage: the player's points, rank and
/// challenges, the stage's times and the points rank, from RaceAccessor.
/// </summary>
public class Window_RaceSect : WindowBase
{
    private ViewObj mViewObj;
    private List<RankObj> mRankObjs = new List<RankObj>();

    public class ViewObj
    {
        public Text TextTitle;
        public Text TextMyInfo;
        public Text TextChallenge;
        public Text TextTime;
        public Transform RootRank;
        public GameObject Part_ItemRaceRank;

        public ViewObj(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextMyInfo = view.GetCommon<Text>("TextMyInfo");
            TextChallenge = view.GetCommon<Text>("TextChallenge");
            TextTime = view.GetCommon<Text>("TextTime");
            RootRank = view.GetCommon<Transform>("RootRank");
            Part_ItemRaceRank = view.GetCommon<GameObject>("Part_ItemRaceRank");
        }
    }

    public class RankObj : SmallViewObj
    {
        public Text TextRank;
        public Text TextName;
        public Text TextPoint;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            TextRank = view.GetCommon<Text>("TextRank");
            TextName = view.GetCommon<Text>("TextName");
            TextPoint = view.GetCommon<Text>("TextPoint");
        }
    }

    public void OpenWindow()
    {
        // The view's parts are looked up on the first open only and kept for later opens.
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        mViewObj.TextTitle.text = string.Format("第{0}届宗门赛", race.SectSessionNum);
        mViewObj.TextMyInfo.text = string.Format("我的积分：{0}  我的排名：{1}", race.Point, race.RankNum);
        // The free challenges first; past them each costs diamonds.
        if (race.SectChallengeNum < GameConstUtils.max_sect_race_challenge_num)
        {
            // The free count shown is what is left, the maximum minus those used: with a maximum
            // of 3 and 1 used it reads 2/3. The if above keeps this above zero.
            mViewObj.TextChallenge.text = string.Format("免费挑战：{0}/{1}", GameConstUtils.max_sect_race_challenge_num - race.SectChallengeNum, GameConstUtils.max_sect_race_challenge_num);
        }
        else
        {
            mViewObj.TextChallenge.text = string.Format("挑战消耗：{0}钻石", race.GetChallengeDiamondUse());
        }
        long now = AppTimer.CurTimeStampMsSecond;
        // Both end times and the clock are in milliseconds. The difference is cut to whole seconds
        // before formatting, so 90,500 ms left shows as 90 seconds.
        mViewObj.TextTime.text = string.Format("挑战剩余时间：{0}  距赛事结束：{1}", ((int)((race.SectRaceBattleEndTime - now) / 1000)).TimeSecondsToDayStr_LCD(), ((int)((race.SectRaceEndTime - now) / 1000)).TimeSecondsToDayStr_LCD());
        List<NetRankBotting.RankItem> rankList = race.RaceSectPointList;
        // The row list is replaced by what AddViewInstantiate returns, and the loop below expects
        // a row for every entry of rankList.
        mRankObjs = TAppUtility.Instance.AddViewInstantiate<RankObj>(mRankObjs, mViewObj.Part_ItemRaceRank, mViewObj.RootRank, rankList.Count, true);
        for (int i = 0; i < rankList.Count; i++)
        {
            // The rank shown is the entry's place in RaceSectPointList plus one, so that list must
            // come in rank order. It is separate from race.RankNum shown above.
            mRankObjs[i].TextRank.text = (i + 1).ToString();
            mRankObjs[i].TextName.text = rankList[i].Name;
            mRankObjs[i].TextPoint.text = string.Format("积分：{0}", rankList[i].Point);
        }
    }
}
