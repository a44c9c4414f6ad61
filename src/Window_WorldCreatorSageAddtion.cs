/*
 * Shows the detail panel for one map building, at position pos in
 * WorldCreatorAccessor.GetMapItems(): description, hourly yield for its level, level text,
 * level-up condition and two buttons. OpenWindow stores a refresh callback and calls Init. Init
 * reads the map item and its building definition, binds the destroy-or-confirm button, then calls
 * InitBuildingLevel to set up the level-up button. Level-up and destroy each register a response
 * handler, set the loading flag and send a request; on response the panel reloads or closes and
 * the refresh callback runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class Window_WorldCreatorSageAddtion : WindowBase
{
    public class ViewObj
    {
        public Text TextDesc;
        public Button Mask;
        public Text TextTitle;
        public Text TextExpPerHour;
        public TextButton BtnLevelUp;
        public TextButton BtnDestory;
        public Text TextCondition;
        public Text TextLevel;

        public ViewObj(UIViewBase view)
        {
            if (TextDesc != null)
                return;
            TextDesc = view.GetCommon<Text>("TextDesc");
            Mask = view.GetCommon<Button>("Mask");
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextExpPerHour = view.GetCommon<Text>("TextExpPerHour");
            BtnLevelUp = view.GetCommon<TextButton>("BtnLevelUp");
            BtnDestory = view.GetCommon<TextButton>("BtnDestory");
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextCondition = view.GetCommon<Text>("TextCondition");
        }
    }
    ViewObj mViewObj;
    /// <summary>
    /// Index into GetMapItems, set by Init and read again by InitBuildingLevel and the level-up
    /// response handler.
    /// </summary>
    int mSitePos;
    /// <summary>
    /// Optional; every call site checks it for null.
    /// </summary>
    Action mFreshMapDel;

    public void OpenWindow(int pos, Action del)
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        mFreshMapDel = del;
        Init(pos);
    }

    void Init(int pos)
    {
        mSitePos = pos;
        mViewObj.Mask.SetOnClick(()=> { CloseWindow(CloseActionType.None); });
        var curItemData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[pos];
        var curBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(curItemData.Building, false);
        mViewObj.TextDesc.text = curBuilding.Desc;
        mViewObj.TextTitle.text = curBuilding.Name;
        // The index is clamped: with Prom length 3 and BuildingLevel 5 it reads Prom[2], so levels
        // past the table show the last yield.
        mViewObj.TextExpPerHour.text = string.Format("圣域之力：{0}/小时", curBuilding.Prom[Mathf.Min(curBuilding.Prom.Length- 1, curItemData.BuildingLevel)]);
        // The building's Destroy flag decides whether this button asks to destroy or simply closes
        // the panel.
        if (curBuilding.Destroy)
        {
            mViewObj.BtnDestory.TextBtn.text = "销毁建筑";
            mViewObj.BtnDestory.SetOnAduioClick(()=> { BtnEvt_Destory(pos); });
        }
        else
        {
            mViewObj.BtnDestory.TextBtn.text = "确 定";
            mViewObj.BtnDestory.SetOnAduioClick(()=> { CloseWindow(CloseActionType.None); });
        }
        InitBuildingLevel();
    }

    void InitBuildingLevel()
    {
        var curItemData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[mSitePos];
        var curBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(curItemData.Building, false);
        // BuildingLevel is zero-based and shown plus one, so 0 appears as level 1.
        mViewObj.TextLevel.text = string.Format("{0}{1}级", curBuilding.Name, curItemData.BuildingLevel + 1);
        mViewObj.TextCondition.text = curBuilding.GetLevelUpSource(curItemData.BuildingLevel);
        // Level counts the levels, so with Level 5 the button turns to a disabled, gray "Max" once
        // BuildingLevel reaches 4.
        if (curItemData.BuildingLevel >= curBuilding.Level - 1)
        {
            mViewObj.BtnLevelUp.TextBtn.text = "Max";
            mViewObj.BtnLevelUp.enabled = false;
            mViewObj.BtnLevelUp.TextBtn.color = Color.gray;
        }
        else
        {
            mViewObj.BtnLevelUp.TextBtn.text = "升级";
            mViewObj.BtnLevelUp.enabled = true;
            mViewObj.BtnLevelUp.TextBtn.color = Color.white;
            mViewObj.BtnLevelUp.SetOnAduioClick(BtnEvt_buildingLevelUp);
        }
    }

    void BtnEvt_buildingLevelUp()
    {
        RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            // The handler removes itself by registering null, then Init rebuilds the panel from
            // the updated map data.
            this.RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, null);
            Init(mSitePos);
            if(mFreshMapDel != null)
            {
                mFreshMapDel.Invoke();
            }
            // If the big world creator window is open, a system message naming the building is
            // appended to it.
            var windowUI = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (windowUI != null)
            {
                var curItemData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[mSitePos];
                var curBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(curItemData.Building, false);
                windowUI.AppendTextNewLine(WorldCreatorAccessor.GetSystemMsg(CreatroSystemMsg.NewBuilding, new string[] { curBuilding.Name }), false);
            }
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorBuildingLevelUp(mSitePos));
    }


    void BtnEvt_Destory(int pos)
    {
        // Destruction is sent only after the user confirms in the message box; cancelling sends
        // nothing.
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel("是否将此地形及建筑全部销毁？销毁后将不返还任何资源，建筑等级清零。", ()=> { DestoryBuilding(pos); });
    }


    void DestoryBuilding(int pos)
    {
        RegisterNetCodeHandler(NetCode_S.WorldCreatorDelete, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            // On the delete response the panel closes first, then the map refresh callback runs.
            CloseWindow(CloseActionType.None);
            if (mFreshMapDel != null)
            {
                mFreshMapDel.Invoke();
            }
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorDelete(pos));
    }
}
