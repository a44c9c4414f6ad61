/*
 * Lists the player's children that are not already equipped for the cross-server child contest,
 * and equips the chosen one into the slot given to OpenWindow. OpenWindow registers the
 * CrossChildChange reply handler, stores the slot index and calls Init. Init filters
 * ChildAccessor's children into mDataList and hands the count to the UIScroller. The scroller
 * calls FreshScrollItem per index, which reuses or creates a row, binds its data and wires its
 * battle button. Pressing it sends C2S_CrossChildChange and shows loading, and the reply clears
 * loading and closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Window_CrossChildExpeditionList : WindowBase
{
    private Window_CrossChildExpeditionList.ViewObj mViewObj;

    /// <summary>
    /// The slot index being filled, which is sent with every change request.
    /// </summary>
    private int mCurIndex;

    /// <summary>
    /// Maps a list index to the row object that last displayed it.
    /// </summary>
    private Dictionary<int, Window_CrossChildExpeditionList.ChidItemObj> mChildItemDic = new Dictionary<int, Window_CrossChildExpeditionList.ChidItemObj>();

    private List<ChildData> mDataList = new List<ChildData>();

    public Window_CrossChildExpeditionList()
        : base()
    {

    }

    public void OpenWindow(int index)
    {
        if(this.mViewObj == null)
        {
            this.mViewObj = new Window_CrossChildExpeditionList.ViewObj(this.mViewBase);
        }
        this.OpenWin();
        // The handler is registered before any request can be sent, so the server's reply always
        // reaches S2C_CrossChildChange.
        base.RegisterNetCodeHandler(NetCode_S.CrossChildChange, new ServPacketHander(this.S2C_CrossChildChange));
        this.mCurIndex = index;
        this.Init();
    }

    private void Init()
    {
        UIExtend.SetOnAduioClick(this.mViewObj.BtnBack, () => {
          this.CloseWin();
        });
        // Stops scrolling momentum and returns the content to the top before the list is rebuilt.
        this.mViewObj.ResetSiteScroll();
        Dictionary<int, ChildData> childDic = PlayerPrefsBridge.Instance.ChildAccessor.ChildDic;
        if(childDic == null)
        {
            global::TDebug.LogError("后人获取失败");
            return;
        }
        CrossChildAccessor crossChildAccessor = PlayerPrefsBridge.Instance.CrossChildAccessor;
        // Cleared first so that reopening the window does not duplicate entries.
        this.mDataList.Clear();
        using(Dictionary<int, ChildData>.Enumerator enumerator = childDic.GetEnumerator())
        {
            KeyValuePair<int, ChildData> current;
            while(enumerator.MoveNext())
            {
                current = enumerator.Current;
                // Children the contest accessor reports as already equipped are left out of the
                // list.
                if(!crossChildAccessor.IsChildEquip(current.Key))
                {
                    this.mDataList.Add(current.Value);
                }
            }
        }
        this.Reset();
        // The scroller gets the item count plus a callback that receives each index it needs
        // drawn.
        this.mViewObj.Scroller.Init((int n) => {
          this.FreshScrollItem(n);
        }, (this.mDataList != null) ? this.mDataList.Count : 0, false);
        // An empty list hides the scroller and shows the empty-state text instead.
        bool state = this.mDataList.Count == 0;
        this.mViewObj.TextNull.gameObject.SetActive(state);
        this.mViewObj.Scroller.gameObject.SetActive(!state);
    }

    public void Reset()
    {
        this.mChildItemDic.Clear();
    }

    public void FreshScrollItem(int index)
    {
        // Out-of-range or null entries are logged and skipped, so no row is created for them.
        if(index >= this.mDataList.Count || this.mDataList[index] == null)
        {
            global::TDebug.LogError(string.Format("Item不存在；index:{0}", index));
            return;
        }
        Window_CrossChildExpeditionList.ChidItemObj chidItemObj;
        // Recycled rows from the scroller's unused queue are cast back to ChidItemObj before use.
        // New rows are only instantiated from the template when the queue is empty.
        if(this.mViewObj.Scroller._unUsedQueue.Count > 0)
        {
            chidItemObj = (Window_CrossChildExpeditionList.ChidItemObj)this.mViewObj.Scroller._unUsedQueue.Dequeue();
        }
        else
        {
            chidItemObj = new Window_CrossChildExpeditionList.ChidItemObj();
            chidItemObj.Init(this.mViewObj.Scroller.GetNewObj(this.mViewObj.RootItemChild, this.mViewObj.Part_ItemChildTower));
        }
        // The owner and index are set before the row joins the scroller's active list, so the
        // scroller can track which index the row shows.
        chidItemObj.Scroller = this.mViewObj.Scroller;
        chidItemObj.Index = index;
        this.mViewObj.Scroller._itemList.Add(chidItemObj);
        chidItemObj.InitItem(this.mDataList[index]);
        // Copied into a local so the click handler sends this row's child, not whichever child the
        // row shows later.
        int childIdx = this.mDataList[index].Idx;
        UIExtend.SetOnAduioClick(chidItemObj.BtnBattle, () => {
          this.BtnEvt_EquipChild(childIdx);
        });
        // When a recycled row shows an index again, the entry is overwritten so it refers to the
        // latest row object.
        if(!this.mChildItemDic.ContainsKey(index))
        {
            this.mChildItemDic.Add(index, chidItemObj);
        }
        else
        {
            this.mChildItemDic[index] = chidItemObj;
        }
    }

    public void CloseWin()
    {
        this.CloseWindow();
    }

    public void BtnEvt_EquipChild(int childId)
    {
        // Loading stays on until S2C_CrossChildChange clears it.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CrossChildChange(this.mCurIndex, childId));
    }

    private void S2C_CrossChildChange(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // The reply is parsed from the stream before the window closes.
        NetPacket.S2C_CrossChildChange returnInfo = MessageBridge.Instance.S2C_CrossChildChange(ios);
        this.CloseWin();
    }

    public class ChidItemObj : ItemIndexObj
    {
        public Text TextName;

        public Text TextLevel;

        public TextButton BtnBattle;

        public Text TextScore;

        public ChidItemObj()
            : base()
        {

        }

        public override void Init(UIViewBase view)
        {
            // Returns early if the row is already bound, so recycled rows skip the widget lookups.
            if(this.View != null)
            {
                return;
            }
            base.Init(view);
            this.TextName = view.GetCommon<Text>("TextName");
            this.TextLevel = view.GetCommon<Text>("TextLevel");
            this.BtnBattle = view.GetCommon<TextButton>("BtnBattle");
            this.TextScore = view.GetCommon<Text>("TextScore");
        }

        public void InitItem(ChildData data)
        {
            this.TextName.text = data.Name;
            // Shows an empty level text when the child has no ChildLevelUp entry.
            this.TextLevel.text = ((data.ChildLevelUp == null) ? string.Empty : data.ChildLevelUp.Name);
            this.TextScore.text = data.GetBattleValue().ToString();
        }
    }

    public class ViewObj
    {
        public GameObject Part_ItemChildTower;

        public Text TextNull;

        public UIScroller Scroller;

        public Transform RootItemChild;

        public Button BtnBack;

        public ViewObj(UIViewBase view)
            : base()
        {

            this.Part_ItemChildTower = view.GetCommon<GameObject>("Part_ItemChildTower");
            this.TextNull = view.GetCommon<Text>("TextNull");
            this.Scroller = view.GetCommon<UIScroller>("Scroller");
            this.RootItemChild = view.GetCommon<Transform>("RootItemChild");
            this.BtnBack = view.GetCommon<Button>("BtnBack");
        }

        public void ResetSiteScroll()
        {
            this.Scroller.ScrollView.StopMovement();
            // Only the y position is reset and x and z are kept; OnValueChange(Vector2.zero) then
            // lets the scroller recompute the visible rows for the top position.
            Vector3 localPosition = this.RootItemChild.localPosition;
            this.RootItemChild.localPosition = new Vector3(localPosition.x, 0f, localPosition.z);
            this.Scroller.OnValueChange(Vector2.zero);
        }
    }
}
