/*
 * Lets the player enter an amount of their diamonds and send it to the server. OpenWindow builds
 * the control lookup once, opens the window, then has Init register the server reply handler and
 * the button and input listeners. Each edit of the field is parsed into mCurDiamond and capped at
 * the player's balance. OK only sends once the player confirms a dialog. The server reply ends the
 * loading state and closes the window.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Window_SetReinDiamond : WindowBase
{
    public class ViewObj
    {
        public InputField NumInput;
        public Button BtnOk;
        public Button BtnCancel;

        /// <summary>
        /// Looks up the input field and the two buttons by name on the given view.
        /// </summary>
        public ViewObj(UIViewBase view)
        {
            if (NumInput != null)
                return;
            NumInput = view.GetCommon<InputField>("NumInput");
            BtnOk = view.GetCommon<Button>("BtnOk");
            BtnCancel = view.GetCommon<Button>("BtnCancel");
        }
    }

    private ViewObj mViewObj;
    /// <summary>
    /// Last value accepted from the input field, after parsing and capping; BtnEvt_ReinGiveDiamond
    /// sends this value.
    /// </summary>
    private int mCurDiamond;

    public Window_SetReinDiamond()
    {

    }

    public void OpenWindow()
    {
        if (this.mViewObj == null)
            this.mViewObj = new ViewObj(mViewBase);

        OpenWin();
        Init();
    }

    private void Init()
    {
        RegisterNetCodeHandler(NetCode_S.ReinGiveDiamond, S2C_ReinGiveDiamond);
        this.mViewObj.BtnOk.SetOnAduioClick(BtnEvt_ReinGiveDiamond);
        this.mViewObj.BtnCancel.SetOnAduioClick(() => { CloseWindow(); });
        this.mViewObj.NumInput.onEndEdit.AddListener(OnEndEdit);
    }

    /// <summary>
    /// Reads the field's own text rather than the argument, and writes the result back into the
    /// field. For example, "500" with a balance of 300 becomes 300, and text that does not parse
    /// becomes 0.
    /// </summary>
    private void OnEndEdit(string currentInputString)
    {
        string inputStr = mViewObj.NumInput.text;
        mCurDiamond = 0;
        if (!string.IsNullOrEmpty(inputStr))
        {
            int.TryParse(inputStr, out mCurDiamond);
        }
        // A negative entry such as "-5" survives this cap, but the OK handler rejects any value of
        // zero or less.
        mCurDiamond = Mathf.Min(PlayerPrefsBridge.Instance.PlayerData.Diamond, mCurDiamond);
        mViewObj.NumInput.text = mCurDiamond.ToString();
    }

    private void BtnEvt_ReinGiveDiamond()
    {
        if (mCurDiamond <= 0)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请输入想要传承仙玉数量", Color.black);
            return;
        }
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(LobbyDialogue.GetDescStr("desc_rein_diamond_tips"), () =>
        {
            // The loading flag stays set until S2C_ReinGiveDiamond clears it.
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_ReinGiveDiamond(mCurDiamond));
        });
    }

    private void S2C_ReinGiveDiamond(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("仙玉传承成功", Color.black);
        CloseWindow();
    }
}
