using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The journey tab of the world window. Its plot tab lists the journeys' stories, each opening
/// Window_HangUpPlot, and stands at the story the player read last, kept on this machine under
/// the role's uid.
/// </summary>
public class Window_SiteHang : WindowBase
{
    public enum ChildTab
    {
        Plot,
    }

    public class PlotItem : SmallViewObj
    {
        public Text TextName;
        public Button BtnPlot;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            BtnPlot = view.GetCommon<Button>("BtnPlot");
        }
    }

    public class ViewObj
    {
        public Text TextTab;
        public Text TextPlot;
        public Transform RootPlot;
        public GameObject Part_ItemPlot;

        public ViewObj(UIViewBase view)
        {
            TextTab = view.GetCommon<Text>("TextTab");
            TextPlot = view.GetCommon<Text>("TextPlot");
            RootPlot = view.GetCommon<Transform>("RootPlot");
            Part_ItemPlot = view.GetCommon<GameObject>("Part_ItemPlot");
        }
    }

    private ViewObj mViewObj;
    private List<PlotItem> mPlotList;

    public void OpenWindow()
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        OpenChildTab(ChildTab.Plot);
        // The key holds the role's uid, so each role on this machine keeps its own place. With
        // nothing saved, GetInt gives 0, the first story.
        TurnToPlot(PlayerPrefs.GetInt(PlotKey((int)PlayerPrefsBridge.Instance.PlayerData.PlayerUid)));
    }

    public void OpenChildTab(ChildTab tab)
    {
        mViewObj.TextTab.text = "游历剧情";
        List<Travel> travels = Travel.TravelFetcher.GetTravelList();
        mPlotList = TAppUtility.Instance.AddViewInstantiate(mPlotList, mViewObj.Part_ItemPlot, mViewObj.RootPlot, travels.Count, true);
        for (int i = 0; i < travels.Count; i++)
        {
            int travelId = travels[i].Idx;
            // These are copied into locals so each button's closure keeps its own row. Capturing
            // the for loop's i would give every button its final value.
            int index = i;
            mPlotList[i].TextName.text = travels[i].Name;
            UIExtend.SetOnAduioClick(mPlotList[i].BtnPlot, () =>
            {
                UIRootMgr.Instance.OpenWindow<Window_HangUpPlot>(WinName.Window_HangUpPlot, CloseUIEvent.CloseAll).OpenWindow(travelId, index);
            });
        }
    }

    public void TurnToPlot(int index)
    {
        // The index is zero-based, so 0 shows as 第1篇.
        mViewObj.TextPlot.text = string.Format("第{0}篇", index + 1);
    }

    public void SavePlotIndex(int uid, int index)
    {
        // This writes the same key OpenWindow reads, so a saved index is where the next open
        // stands.
        PlayerPrefs.SetInt(PlotKey(uid), index);
    }

    private static string PlotKey(int uid)
    {
        // A uid of 1024 gives the key SiteHangPlot1024.
        return "SiteHangPlot" + uid;
    }
}
