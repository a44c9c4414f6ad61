using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sect battle tab of the sect activity window: each sect's points, the battle's session and
/// state, and the player's entries, points and last rewarded session (ActivityAccessor), pulled
/// again once NextPVPResSectFreshTime has passed.
/// </summary>
public class Window_PVPResMapInfo : WindowBase
{
    private ViewObj mViewObj;
    private List<SectItem> mSectItemList = new List<SectItem>();

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        // The sect points are pulled only once the millisecond timestamp NextPVPResSectFreshTime
        // has passed. Before that the cached ActivityData is drawn at once.
        if (AppTimer.CurTimeStampMsSecond > PlayerPrefsBridge.Instance.ActivityData.NextPVPResSectFreshTime)
        {
            // The return below skips Init, so the tab stays behind the loading state until the
            // reply arrives rather than drawing stale points first.
            UIRootMgr.Instance.IsLoading = true;
            // The handler is registered before sending so the reply cannot be missed.
            RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullInfo);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.PVPResMapSectPoint, 0));
            return;
        }
        Init();
    }

    private void S2C_PullInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // The handler is dropped on the first reply, so later PullInfo replies neither redraw this
        // tab nor clear the loading flag again.
        RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        Init();
    }

    private void Init()
    {
        ActivityAccessor activity = PlayerPrefsBridge.Instance.ActivityData;
        List<int> sectPoints = activity.pvpResSectPoint;
        // The returned list replaces the old one and must hold at least sectPoints.Count rows.
        mSectItemList = TAppUtility.Instance.AddViewInstantiate<SectItem>(mSectItemList, mViewObj.Part_ItemSectPoint, mViewObj.RootSect, sectPoints.Count, true);
        for (int i = 0; i < sectPoints.Count; i++)
        {
            // The points are kept by sect, from the first playable sect (1) on.
            mSectItemList[i].TextSect.text = Sect.GetSectName((Sect.SectType)(i + 1));
            mSectItemList[i].TextPoint.text = sectPoints[i].ToString();
        }
        // A session ends when its rewards are given out.
        ActivityAccessor.PVPResMapState state = activity.pvpResMapSession <= 0 ? ActivityAccessor.PVPResMapState.None
            : activity.pvpResMapRewardSession < activity.pvpResMapSession ? ActivityAccessor.PVPResMapState.Opening : ActivityAccessor.PVPResMapState.End;
        // For example, session 3 with rewards given for session 2 shows as running. With rewards
        // given for session 3 it shows as ended, and session 0 shows as not open.
        mViewObj.TextSession.text = string.Format("第{0}届", activity.pvpResMapSession);
        mViewObj.TextState.text = state == ActivityAccessor.PVPResMapState.Opening ? "进行中" : state == ActivityAccessor.PVPResMapState.End ? "已结束" : "未开启";
        mViewObj.TextNum.text = string.Format("参战次数:{0}", activity.pvpResMapNum);
        mViewObj.TextPoint.text = string.Format("个人积分:{0}", activity.pvpResMapPoint);
        mViewObj.TextRewardSession.text = string.Format("已发奖励:第{0}届", activity.pvpResMapRewardSession);
    }

    public class SectItem : SmallViewObj
    {
        public Text TextSect;
        public Text TextPoint;

        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            TextSect = view.GetCommon<Text>("TextSect");
            TextPoint = view.GetCommon<Text>("TextPoint");
        }
    }

    public class ViewObj
    {
        public Transform RootSect;
        public GameObject Part_ItemSectPoint;
        public Text TextSession;
        public Text TextState;
        public Text TextNum;
        public Text TextPoint;
        public Text TextRewardSession;

        public ViewObj(UIViewBase view)
        {
            RootSect = view.GetCommon<Transform>("RootSect");
            Part_ItemSectPoint = view.GetCommon<GameObject>("Part_ItemSectPoint");
            TextSession = view.GetCommon<Text>("TextSession");
            TextState = view.GetCommon<Text>("TextState");
            TextNum = view.GetCommon<Text>("TextNum");
            TextPoint = view.GetCommon<Text>("TextPoint");
            TextRewardSession = view.GetCommon<Text>("TextRewardSession");
        }
    }
}
