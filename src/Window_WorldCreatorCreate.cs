/*
 * Shows a scrolling list of either land types or buildings that can be created, and hands the
 * chosen entry's Idx back to the caller. OpenWindow builds the view wrapper on first use and opens
 * the window. Init then picks the data source from isBuildLand, sets the title, clears the
 * index-to-row map and starts the scroller. The scroller calls FreshScrollItem for each index it
 * shows. That method reuses or creates a row, fills it, and binds its build button to Create,
 * which forwards the Idx to the delegate passed to OpenWindow.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 创造者之窗 建造地形／建筑
/// </summary>
public class Window_WorldCreatorCreate : WindowBase
{
    #region 变量
    /// <summary>
    /// Created on the first OpenWindow and kept for later openings of the same window.
    /// </summary>
    private ViewObj mViewObj = null;

    private List<CreateBuilding> mCreateBuildings = new List<CreateBuilding>();
    private List<CreateLand> mCreateLands = new List<CreateLand>();
    private System.Action<int> mCreateDel = null;
    private SpritePrefab mSpritePrefab = null;
    /// <summary>
    /// Chooses which list FreshScrollItem reads; Init sets it before the scroller is started, so
    /// callbacks always see the current mode.
    /// </summary>
    private bool mIsBuildLand;
    /// <summary>
    /// Maps a scroll index to the row last filled for it; Reset empties it on every Init, and a
    /// second fill of the same index replaces the earlier row.
    /// </summary>
    private Dictionary<int, CreatorObj> mCreatorObjDic = new Dictionary<int, CreatorObj>();
    #endregion

    #region 打开窗体
    public void OpenWindow(SpritePrefab spritePrefab, bool isBuildLand, int pos, System.Action<int> createDel)
    {
        if (this.mViewObj == null)
        {
            this.mViewObj = new ViewObj(base.mViewBase);
        }
        OpenWin();

        this.Init(spritePrefab, isBuildLand, pos, createDel);
    }

    private void Init(SpritePrefab spritePrefab, bool isBuildLand, int pos, System.Action<int> createDel)
    {
        mIsBuildLand = isBuildLand;
        this.mSpritePrefab = spritePrefab;
        this.mCreateDel = createDel;
        // Clicking the mask closes the window without calling the create delegate.
        this.mViewObj.Mask.SetOnClick(() =>
        {
            this.CloseWindow(CloseActionType.None);
        });
        if (isBuildLand)
        {
            mCreateLands = CreateLand.CreateLandFetcher.GetCreateLandAllNoCopy();
            mViewObj.TextTitle.text = "地形建造";
        }
        else
        {
            WorldCreatorAccessor accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
            // Only the building branch uses pos; the land list is the same for every position.
            mCreateBuildings = accessor.GetCanCreateBuilding(pos);
            mViewObj.TextTitle.text = "建筑建造";
        }
        this.mViewObj.Scroller.ResetPostion();
        Reset();
        // The item count comes from whichever list isBuildLand selected above.
        this.mViewObj.Scroller.Init(index =>
        {
            this.FreshScrollItem(index);
        }, 
            isBuildLand ? mCreateLands.Count : mCreateBuildings.Count);
    }

    public void Reset()
    {
        mCreatorObjDic.Clear();
    }

    public void FreshScrollItem(int index)
    {
        // An index past the end of the active list, or a null entry, is logged and no row is
        // produced for it.
        if (mIsBuildLand && (index >= mCreateLands.Count || mCreateLands[index] == null)
            || (!mIsBuildLand && (index >= mCreateBuildings.Count || mCreateBuildings[index] == null)))
        {
            TDebug.LogError(string.Format("Item不存在；index:{0}", index));
            return;
        }
        CreatorObj obj = null;
        // Rows the scroller has taken out of view wait in this queue and are refilled here instead
        // of instantiating new ones.
        if (mViewObj.Scroller._unUsedQueue.Count > 0)
        {
            obj = (CreatorObj)mViewObj.Scroller._unUsedQueue.Dequeue();
        }
        else
        {
            obj = new CreatorObj();
            // A new row is cloned from the Part_ItemCreatorObj template under the scroller
            // content, then Init binds its child widgets.
            obj.Init(mViewObj.Scroller.GetNewObj(mViewObj.Scroller._content, mViewObj.Part_ItemCreatorObj));
        }
        obj.Scroller = mViewObj.Scroller;
        obj.Index = index;
        mViewObj.Scroller._itemList.Add(obj);

        if (mIsBuildLand)
        {
            CreateLand cl = mCreateLands[index];
            obj.Icon.overrideSprite = this.mSpritePrefab.GetSprite(cl.Icon);
            obj.TextName.text = cl.Name;
            obj.TextCondition.text = GetCreateResource(cl.Resource);
            // Copying Idx into a local makes the click closure pass the entry's own Idx, not the
            // scroll index.
            int idx = cl.Idx;
            obj.BtnBuild.SetOnAduioClick(() =>
            {
                Create(idx);
            });
        }
        else
        {
            CreateBuilding cb = mCreateBuildings[index];
            // A building shows only the first sprite in its Icon array.
            obj.Icon.overrideSprite = this.mSpritePrefab.GetSprite(cb.Icon[0]);
            obj.TextName.text = cb.Name;
            obj.TextCondition.text = GetCreateResource(cb.Resource);
            int idx = cb.Idx;
            obj.BtnBuild.SetOnAduioClick(() =>
            {
                Create(idx);
            });
        }
        if (!mCreatorObjDic.ContainsKey(index))
        {
            mCreatorObjDic.Add(index, obj);
        }
        else
        {
            mCreatorObjDic[index] = obj;
        }
    }

    void Create(int idx)
    {
        if (mCreateDel != null)
        {
            mCreateDel(idx);
        }
    }
    #endregion

    /// <summary>
    /// Builds the cost text from an array whose slot i holds the amount of resource type i+1. Zero
    /// amounts are skipped, and every entry after the first starts on a new line. For example, {0,
    /// 5, 2} yields "type2×5" then "\r\ntype3×2". An all-zero or empty array yields "".
    /// </summary>
    string GetCreateResource(int[] resources)
    {
        StringBuilder strBuilder = new StringBuilder();
        for (int i = 0, count = 0; i < resources.Length; i++)
        {
            if (resources[i] == 0)
                continue;
            if (count == 0)
            {
                strBuilder.AppendFormat("{0}×{1}", ((CreateResourceEnum)(i + 1)).GetDesc(), resources[i]);
            }
            else
            {
                strBuilder.AppendFormat("\r\n{0}×{1}", ((CreateResourceEnum)(i + 1)).GetDesc(), resources[i]);
            }
            count ++;
        }
        return strBuilder.ToString();
    }

    #region 子对象

    public class ViewObj
    {
        public UIScroller Scroller;
        public GameObject Part_ItemCreatorObj;
        public Button Mask;
        public Text TextTitle;
        public ViewObj(UIViewBase view)
        {
            if (Part_ItemCreatorObj != null)
            {
                return;
            }
            Part_ItemCreatorObj = view.GetCommon<GameObject>("Part_ItemCreatorObj");
            Scroller = view.GetCommon<UIScroller>("Scroller");
            Mask = view.GetCommon<Button>("Mask");
            TextTitle = view.GetCommon<Text>("TextTitle");
        }
    }

    public class CreatorObj : ItemIndexObj
    {
        public Image Icon;
        public Text TextName;
        public Text TextCondition;
        public Button BtnBuild;
        public CreatorObj()
        {
        }
        /// <summary>
        /// Returns early when View is already set, so a recycled row keeps its first bindings.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            Icon = view.GetCommon<Image>("Icon");
            TextName = view.GetCommon<Text>("TextName");
            TextCondition = view.GetCommon<Text>("TextCondition");
            BtnBuild = view.GetCommon<Button>("BtnBuild");
        }
    }
    #endregion
}
