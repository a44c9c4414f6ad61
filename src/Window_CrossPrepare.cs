/*
 * Shows the intro panel for the cross battle: OpenWindow builds the ViewObj once, opens the window
 * and Init fills in the tab label and description and binds the buttons. Begin opens the promotion
 * choice, and exit returns to the daily activity tab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Window_CrossPrepare : WindowBase
{
    private ViewObj mViewObj;

    public Window_CrossPrepare()
    {

    }

    /// <summary>
    /// The ViewObj is built before OpenWin and reused on later opens.
    /// </summary>
    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        Init();
    }

    public class ViewObj
    {
        public Button BtnExit;
        
        public TextButton BtnTab;
        public Text TextIntroduce;
        public TextButton BtnBegin;

        public ViewObj(UIViewBase view)
        {
            BtnExit = view.GetCommon<Button>("BtnExit");
            BtnTab = view.GetCommon<TextButton>("BtnTab");
            TextIntroduce = view.GetCommon<Text>("TextIntroduce");
            BtnBegin = view.GetCommon<TextButton>("BtnBegin");
        }
    }

    /// <summary>
    /// The buttons are bound with the audio click helper, and the description text comes from the
    /// dialogue table.
    /// </summary>
    private void Init()
    {
        mViewObj.BtnTab.TextBtn.text = "诸界征战";
        UIExtend.SetOnAduioClick(mViewObj.BtnExit, CloseWin);
        mViewObj.TextIntroduce.text = LobbyDialogue.GetDescStr("desc_cross_battle");
        UIExtend.SetOnAduioClick(mViewObj.BtnBegin, BtnEvt_ToPrepare);
    }

    /// <summary>
    /// Opens the promotion choice window with false and CloseUIEvent.None, leaving this panel open.
    /// </summary>
    private void BtnEvt_ToPrepare()
    {
        UIRootMgr.Instance.OpenWindow<Window_CrossPromChoose>(WinName.Window_CrossPromChoose, CloseUIEvent.None)
            .OpenWindow(false);
    }

    /// <summary>
    /// Closes this panel and opens the activity window on its daily tab.
    /// </summary>
    private void CloseWin()
    {
        CloseWindow();
        UIRootMgr.Instance.OpenWindow<WindowBig_Activity>(WinName.WindowBig_Activity,CloseUIEvent.None)
            .OpenWindow(WindowBig_Activity.ChildTab.DailyActivity);
    }
}
