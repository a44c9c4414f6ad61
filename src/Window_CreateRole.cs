/*
 * Plays a three-page story with a sex choice in the middle, used for new role creation, rebirth
 * and rein birth. OpenWindow builds the view wrapper, opens the window, runs Init and then stores
 * the mode. Init shows page 0 and registers the four server reply handlers. Each page's text is
 * typed out, and DoByIndex runs when typing ends to wire the background button for the next step.
 * A sex button sends a request chosen by the mode; its reply either leads to page 2 or, for
 * rebirth, to a message box that logs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using NetPacket;
using System.IO;

/// <summary>
/// 选择性别 创建角色
/// </summary>
public class Window_CreateRole : WindowBase
{
    ViewObj mViewObj;
    /// <summary>
    /// Dialogue keys for the three pages, looked up through LobbyDialogue.GetDescStr. Index 0 shows
    /// on open, 1 leads to the sex choice, and 2 shows after a server reply.
    /// </summary>
    List<string> mContentList = new List<string>() 
    {
        "newer_world"
        , "newer_chooseSex"
        , "newer_birth",
    };

    /// <summary>
    /// Index of the page on screen; DoByIndex branches on it once the typewriter finishes.
    /// </summary>
    int mCurContentIndex;
    
    /// <summary>
    /// Mode from OpenWindow; it picks which request the sex buttons send and what the last page's
    /// click does.
    /// </summary>
    CreatRoleEnum mCreatRoleEnum;
    public Window_CreateRole()
        : base()
    {
    }

    /// <summary>
    /// Set from the ReinCreatRole reply; OpenReinLoad does nothing while it is 0 or less.
    /// </summary>
    int mReinUid;

    public void OpenWindow(CreatRoleEnum creatRoleEnum)
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        Init();
        // Storing the mode after Init still works, because only BtnEvt_ChooseSex and the last
        // branch of DoByIndex read it, and both run after player clicks.
        mCreatRoleEnum = creatRoleEnum;
    }

    void Init()
    {
        ShowNext(0);

        mViewObj.ManBtn.SetOnAduioClick(() =>
        {
            BtnEvt_ChooseSex(true);
        });
        mViewObj.WomanBtn.SetOnAduioClick(() =>
        {
            BtnEvt_ChooseSex(false);
        });
        // All four reply codes are registered up front; which one arrives depends on the request
        // BtnEvt_ChooseSex sent.
        RegisterNetCodeHandler(NetCode_S.CreateRole, S2C_CreateRole);
        RegisterNetCodeHandler(NetCode_S.EnterGame, S2C_EnterRole);
        RegisterNetCodeHandler(NetCode_S.HeroRebirthVerity, S2C_HeroRebirthVerity);
        RegisterNetCodeHandler(NetCode_S.ReinCreatRole, S2C_ReinStart);
    }

    /// <summary>
    /// Stores the index, then types the page text with DoByIndex as the finish callback.
    /// </summary>
    void ShowNext(int contentIndex)
    {
        mCurContentIndex = contentIndex;
        if (mCurContentIndex >= mContentList.Count)
        {
            TDebug.LogError("逻辑错误");
        }
        string textContent = LobbyDialogue.GetDescStr(mContentList[mCurContentIndex]);
        OpenChooseSexIntroduce(textContent, DoByIndex);
    }

    void DoByIndex()
    {
        if (mCurContentIndex == 0)
        {
            mViewObj.ContinueTipsText.transform.gameObject.SetActive(true);
            // This replaces the speed-up click set in OpenChooseSexIntroduce, so a click during
            // typing speeds it up and a click after typing advances.
            UIExtend.SetOnClick(mViewObj.StoryBgBtn, () =>
            {
                ShowNext(1);
            });
        }
        else if (mCurContentIndex == 1)
        {
            //这里是选择性别
            mViewObj.SexChooseRoot.gameObject.SetActive(true);
            // Page 1 sets no new background click; the sex buttons wired in Init carry the flow
            // on.
            mViewObj.TextManBtn.text = LangMgr.GetText("男");
            mViewObj.TextWomanBtn.text = LangMgr.GetText("女");
            mViewObj.SexChooseText.text = LangMgr.GetText("请选择你的性别");
            mViewObj.ContinueTipsText.gameObject.SetActive(false);

        }
        else
        {
            // Page 2: in creation or rein mode the background click ends the flow; other modes
            // leave the speed-up click in place.
            mViewObj.ContinueTipsText.transform.gameObject.SetActive(true);
            if (mCreatRoleEnum == CreatRoleEnum.CreatRole)
            {
                UIExtend.SetOnClick(mViewObj.StoryBgBtn, EnterNewRole);
            }
            else if (mCreatRoleEnum == CreatRoleEnum.ReinBirth)
            {
                UIExtend.SetOnClick(mViewObj.StoryBgBtn, OpenReinLoad);
            }
        }
    }

    public void BtnEvt_ChooseSex(bool isMan)
    {
        var sex = isMan ? Hero.Sex.Male : Hero.Sex.Female;
        // Loading stays on until a reply handler clears it; on the creation path it stays on
        // through the CreateRole reply and is cleared only in S2C_EnterRole.
        UIRootMgr.Instance.IsLoading = true;
        switch (mCreatRoleEnum)
        {
            case CreatRoleEnum.CreatRole:
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CreateRole(sex));
                break;
            case CreatRoleEnum.Rebirth:
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_HeroRebirthVerity(sex));
                break;
            case CreatRoleEnum.ReinBirth:
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_ReinStart(sex));
                break;
        }
       
    }

    /// <summary>
    /// Reply to the rein request keeps the uid and shows page 2, whose click then calls
    /// OpenReinLoad.
    /// </summary>
    void S2C_ReinStart(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        var pObj = MessageBridge.Instance.S2C_ReinStart(ios);
        mReinUid = pObj.ReinUid;
        ShowNext(2);
    }

    void OpenReinLoad()
    {
        // If the vice accessor holds a main uid above 0, its progress and main uid are used;
        // otherwise the rein accessor's progress is used with the player's own uid cast to int.
        var viceReinAccessor = PlayerPrefsBridge.Instance.ViceReinAccessor;
        if (mReinUid > 0)
        {
            CloseWindow();
            if (viceReinAccessor.MainUid > 0)
            {
                UIRootMgr.Instance.ReinLoad.OpenReinLoad(viceReinAccessor.ReinProgressDic, viceReinAccessor.MainUid, mReinUid);
            }
            else
            {
                var reinAccessor = PlayerPrefsBridge.Instance.ReinAccessor;
                var playerId = (int)PlayerPrefsBridge.Instance.PlayerData.PlayerUid;
                UIRootMgr.Instance.ReinLoad.OpenReinLoad(reinAccessor.ReinProgressDic, playerId, mReinUid);
            }
        }
    }

    /// <summary>
    /// First step of creation: the new role uid goes straight into an EnterGame request, with
    /// loading kept on.
    /// </summary>
    public void S2C_CreateRole(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = true;
        var pObj = MessageBridge.Instance.S2C_CreateRole(ios);
        //已经一创建角色直接进入游戏
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_EnterGame(pObj.RoleUid));
    }

    /// <summary>
    /// Reply to EnterGame: clears loading, passes player data to the SDK bridge tagged as role
    /// creation, then shows page 2, whose click calls EnterNewRole.
    /// </summary>
    public void S2C_EnterRole(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        var pObj = MessageBridge.Instance.S2C_EnterGame(ios);
        GameSDKBridge.Instance.SetPlayerData(PlayerPrefsBridge.Instance.PlayerData, SetPlayerDataScene.CreateRole);
        ShowNext(2);
    }

    /// <summary>
    /// Rebirth reply: hides the sex buttons and shows a success box whose OK logs out through the
    /// SDK bridge. The story does not advance.
    /// </summary>
    public void S2C_HeroRebirthVerity(System.IO.BinaryReader ios)
    {
        mViewObj.SexChooseRoot.gameObject.SetActive(false);
        UIRootMgr.Instance.IsLoading = false;
        var proto = MessageBridge.Instance.S2C_HeroRebirthVerity(ios);
        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(() =>{
            GameSDKBridge.Instance.SDKLogout(true);
            }, LobbyDialogue.GetDescStr("desc_rebirth_success"), Color.black);
    }


    public void EnterNewRole()
    {
        // The window is closed before control passes to the start UI.
        CloseWindow();
        MainUIMgrContainer.StartUI.StartEnterRole();
    }

    /// <summary>
    /// Shared by all pages: hides the sex choice and continue hint, starts typing, and sets the
    /// background click to raise typing speed to 80 characters per second until DoByIndex replaces
    /// it.
    /// </summary>
    void OpenChooseSexIntroduce(string content, Action overCallback)
    {
        mViewObj.SexChooseRoot.gameObject.SetActive(false);
        mViewObj.Root_StartStory.transform.gameObject.SetActive(true);
        mViewObj.ContinueTipsText.transform.gameObject.SetActive(false);
        mViewObj.DescText.StartWriter(content, overCallback);
        UIExtend.SetOnClick(mViewObj.StoryBgBtn, () =>
        {
            mViewObj.DescText.SetCurCharsPerSecond(80);
        });
    }

    /// <summary>
    /// Holds the named children of the window view; DescText gets its TypewriterEffect through
    /// UIExtend.CheckAddComponent.
    /// </summary>
    public class ViewObj
    {
        public Text SexChooseText;
        public Button ManBtn;
        public Button WomanBtn;
        public Text TextWomanBtn;
        public Text TextManBtn;
        public Button StoryBgBtn;
        public Transform Root_StartStory;
        public TypewriterEffect DescText;
        public Text ContinueTipsText;
        public Transform SexChooseRoot;
        public ViewObj(UIViewBase view)
        {
            SexChooseText = view.GetCommon<Text>("SexChooseText");
            TextManBtn = view.GetCommon<Text>("TextManBtn");
            TextWomanBtn = view.GetCommon<Text>("TextWomanBtn");
            ManBtn = view.GetCommon<Button>("ManBtn");
            WomanBtn = view.GetCommon<Button>("WomanBtn");
            Root_StartStory = view.GetCommon<Transform>("Root_StartStory");
            DescText = UIExtend.CheckAddComponent<TypewriterEffect>(view.GetCommon<GameObject>("DescText"));
            ContinueTipsText = view.GetCommon<Text>("ContinueTipsText");
            StoryBgBtn = view.GetCommon<Button>("StoryBgBtn");
            if (SexChooseRoot == null)
                SexChooseRoot = view.GetCommon<Transform>("SexChooseRoot");
        }
    }
}
