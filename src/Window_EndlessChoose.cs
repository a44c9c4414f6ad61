/*
 * Lists every endless road as a clickable item and, when one is clicked, opens the road window for
 * that road's index. OpenWindow builds the view lookup once, opens the window, then Init wires the
 * close button and fills one item per road from EndlessRoad.EndlessRoadFetcher. Entering a road
 * first checks the locally stored refresh time. When that time has passed, the endless info is
 * pulled from the server and the road window opens only after the reply handler fires.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;

public  class Window_EndlessChoose :WindowBase
{
    private ViewObj mViewObj;
    public class  ItemObj:SmallViewObj
	{
        public GameObject Bg;
        public Text TextName;
        public Text TextDesc;
        public Button BtnEnter;
        /// <summary>
        /// Returns early when the item is already bound, so a reused item does not look up its
        /// child widgets again.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (this.View != null)
            {
                return;
            }
            base.Init(view);
            Bg = (GameObject)view.GetCommon<GameObject>("Bg");
            TextName = (Text)view.GetCommon<Text>("TextName");
            TextDesc = (Text)view.GetCommon<Text>("TextDesc");
            BtnEnter = (Button)view.GetCommon<Button>("BtnEnter");
        }
	}

    public class ViewObj
    {
        public GameObject Part_ItemEndlessChoose;
        public Transform ItemRoot;
        public Button BtnClose;
        public ViewObj(UIViewBase view)
        {
            Part_ItemEndlessChoose = (GameObject)view.GetCommon<GameObject>("Part_ItemEndlessChoose");
            ItemRoot = (Transform)view.GetCommon<Transform>("ItemRoot");
            BtnClose = (Button)view.GetCommon<Button>("BtnClose");
        }
    }

    private List<ItemObj> mItemObjList = new List<ItemObj>();
    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.mViewBase);
        }
        this.OpenWin();
        this.Init();
    }

    private void Init()
    {
        UIExtend.SetOnAduioClick(this.mViewObj.BtnClose, () =>
        {
            this.CloseWindow();
        });

        List<EndlessRoad> road_list = EndlessRoad.EndlessRoadFetcher.GetEndlessRoadAllNoCopy();
        if (null == mItemObjList)
        {
            mItemObjList = new List<ItemObj>();
        }
        // The returned list is stored back, and the loop below indexes it from 0 to
        // road_list.Count - 1, so it must hold that many items.
        mItemObjList = TAppUtility.Instance.AddViewInstantiate(mItemObjList, mViewObj.Part_ItemEndlessChoose, mViewObj.ItemRoot, road_list.Count, true);
        for (int i = 0; i < road_list.Count; ++i)
        {
            ItemObj itemObj = mItemObjList[i];
            itemObj.TextName.text = road_list[i].Name;
            itemObj.TextDesc.text = road_list[i].Desc;
            // Copying the road's Idx into a per-iteration local binds each click handler to its
            // own road. With three roads, each of the three buttons passes its own Idx rather than
            // one shared value.
            int tempIdx = road_list[i].Idx;
            UIExtend.SetOnAduioClick(itemObj.BtnEnter, () =>
             {
                 this.BtnEvt_OpenEndlessRoad(tempIdx);
             });

        }
    }

   
    private void BtnEvt_OpenEndlessRoad(int roadIdx)
    {
        EndlessAccessor accessor = PlayerPrefsBridge.Instance.EndlessAccessor;
        // When the cached info is past its refresh time, the handler is registered before the
        // request is sent and clears itself on the first reply, so the road window opens once.
        // Otherwise the window opens straight away with the cached data.
        if (AppTimer.CurTimeStampMsSecond > accessor.NextFreshTime)
        {
            UIRootMgr.Instance.IsLoading = true;
            this.RegisterNetCodeHandler(NetCode_S.PullEndlessInfo, (ios) =>
            {
                UIRootMgr.Instance.IsLoading = false;
                this.RegisterNetCodeHandler(NetCode_S.PullEndlessInfo, null);
                UIRootMgr.Instance.OpenWindow<Window_EndlessRoad>(WinName.Window_EndlessRoad, CloseUIEvent.CloseAll).OpenWindow(roadIdx);
            });
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullEndlessInfo());
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_EndlessRoad>(WinName.Window_EndlessRoad, CloseUIEvent.CloseAll).OpenWindow(roadIdx);
        }
    }
}
