/*
 * Shows one travel entry's name and story in a scrolling text view, and on exit sends the player
 * back to the world chooser's travel tab. OpenWindow binds the exit button to the page index it
 * receives before Init fills the text, and BtnEvt_Exist hands that same index on to the site
 * window's plot tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Window_HangUpPlot : WindowBase
{
    ViewObj mViewObj;
    // 当前游历
    int mCurTravelIdx;
    string[] mCurPlotStr = new string[0];

    public Window_HangUpPlot()
    {

    }

    public void OpenWindow(int travelId, int index)
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);

        OpenWin();
        // The lambda captures index, so each open rebinds the exit button to the newest page
        // index.
        UIExtend.SetOnAduioClick(mViewObj.ButtonExit, () => { BtnEvt_Exist(index); });

        Init(travelId);
    }

    void Init(int travelId)
    {
        // The scroll is reset before the id check, so reopening the same travel keeps its text but
        // starts at the top.
        mViewObj.ResetPosition();
        if (mCurTravelIdx == travelId)
            return;

        // Stored before the lookup, so after a missing config a repeat call with the same id
        // returns early instead of trying again. The field starts at 0, so a first call with id 0
        // also returns at the check above.
        mCurTravelIdx = travelId;
        Travel travel = Travel.TravelFetcher.GetTravelByCopy(travelId);
        if (travel == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("本地配置缺失，请重启游戏后重试", Color.black);
            mViewObj.TextName.text = string.Empty;
            mViewObj.TextScrollView.AddNewTextLine(string.Empty, true);
            return;
        }

        mViewObj.TextName.text = travel.Name;
        mViewObj.TextScrollView.AddNewTextLine(string.Empty, true);
        // Split with None keeps empty entries and, on a string, always yields at least one
        // element, so the last-element access after the loop has an entry to read.
        mCurPlotStr = LobbyDialogue.RemoveN(travel.Plot).Split(new string[] { "\n" }, System.StringSplitOptions.None);
        string line = string.Empty;
        StringBuilder builder = null;
        // Lines are taken in pairs: entry 0 alone, then lines 1+2, 3+4 and so on. With an even
        // count the last line is added alone after the loop.
        for (int index = 0; index < mCurPlotStr.Length; index += 2)
        {
            if (index > 0)
            {
                builder = new StringBuilder(mCurPlotStr[index - 1]);
                builder.Append("\n");
                builder.Append(mCurPlotStr[index]);
                line = builder.ToString();
            }
            else
            {
                line = mCurPlotStr[index];
            }
            mViewObj.TextScrollView.AddNewTextLine(line, false);
        }
        if (mCurPlotStr.Length % 2 == 0)
            mViewObj.TextScrollView.AddNewTextLine(mCurPlotStr[mCurPlotStr.Length - 1], false);
    }

    public void BtnEvt_Exist(int index)
    {
        // This window closes before the world chooser opens with CloseAll, and the site window is
        // looked up only afterwards; if it isn't open, the index is not passed on or saved.
        CloseWindow(CloseActionType.None);
        UIRootMgr.Instance.OpenWindow<WindowBig_WorldChoose>(WinName.WindowBig_WorldChoose, CloseUIEvent.CloseAll).OpenWindow(WindowBig_WorldChoose.ChildTab.Travel);
        Window_SiteHang siteHang = UIRootMgr.Instance.GetOpenWindow<Window_SiteHang>(WinName.Window_SiteHang);
        if (siteHang != null)
        {
            siteHang.OpenChildTab(Window_SiteHang.ChildTab.Plot);
            siteHang.TurnToPlot(index);
            siteHang.SavePlotIndex((int)PlayerPrefsBridge.Instance.PlayerData.PlayerUid, index);
        }
    }

    public class ViewObj
    {
        public Text TextName;
        public Button ButtonExit;
        public Text TextPageNum;
        public Button BtnNext;
        public Button BtnPre;
        public TextScroller TextScrollView;

        public ViewObj(UIViewBase view)
        {
            if (TextName != null)
                return;

            TextName = view.GetCommon<Text>("TextName");
            ButtonExit = view.GetCommon<Button>("ButtonExit");
            TextScrollView = view.GetCommon<TextScroller>("TextScrollView");
        }

        public void ResetPosition()
        {
            // Scroll inertia is stopped first so the view doesn't drift away from the y of 0 set
            // next; x and z are kept.
            TextScrollView.MyScrollView.StopMovement();
            Vector3 pos = TextScrollView.RootTextItem.localPosition;
            TextScrollView.RootTextItem.localPosition = new Vector3(pos.x, 0f, pos.z);
        }
    }
}
