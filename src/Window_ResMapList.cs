/*
 * Lists the resource maps of the player's sect, ordered by Order, and shows how many daily entries
 * remain. Init filters and sorts the map data, creates one item view per map and fills each
 * through FreshItem. That step shows the description and enter button when the player's level
 * reaches OpenLevel, and the required level otherwise. BtnEvt_Enter checks level and daily count
 * again before opening Window_ResourceMap, which closes other windows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class Window_ResMapList : WindowBase
{
	ViewObj mViewObj;

	List<ResMapItemObj> mMapItemList = new List<ResMapItemObj>();
	public Window_ResMapList()
	{

	}
	public void OpenWindow()
	{
		if (mViewObj == null) {
			mViewObj = new ViewObj (mViewBase);
		}

		OpenWin ();

		Init ();
	}
		
	/// <summary>
	/// Empties the item list, so the next Init passes an empty list to AddItemIndexInstantiate.
	/// </summary>
	public void Reset()
	{
		mMapItemList.Clear ();
	}
		
	void FreshItem(ResMapItemObj item, MapData data)
	{
		item.MapId = data.Idx;
		int siteNameLen = data.Name.Length;
		item.TextSiteName.text = data.Name;
		// Copied into a local so the click lambda keeps this item's map id.
		int mapIdx = data.Idx;
		bool isEnough = false;
		if (PlayerPrefsBridge.Instance.PlayerData.Level >= data.OpenLevel) {
			isEnough = true;
		}
		if (isEnough) {
			item.TextDesc.text = LobbyDialogue.RemoveN(data.Desc);
			item.TextDesc.gameObject.SetActive (true);
			item.TextOpenDemand.gameObject.SetActive (false);
			UIExtend.SetOnAduioClick (item.BtnEnter, () => {
				BtnEvt_Enter (mapIdx);
			});
			item.BtnEnter.gameObject.SetActive (true);
			item.TextSiteName.color = new Color (1,0.949019611f,0.243137255f);
		} else {
			item.TextOpenDemand.gameObject.SetActive (true);
			item.TextOpenDemand.text = string.Format ("开放境界：{0}", HeroLevelUp.GetStateName (data.OpenLevel));
			item.BtnEnter.gameObject.SetActive (false);
			item.TextDesc.gameObject.SetActive (false);
			item.TextSiteName.color = TUtility.Color_Btn_Disable;
		}
	}
	void Init()
	{
		// Remaining entries are the daily limit minus today's count, e.g. 3 - 1 shows 2.
		this.mViewObj.TextEnterNum.text = string.Format ("今日可进入次数：{0}", GameConstUtils.num_res_map_enter - PlayerPrefsBridge.Instance.ActivityData.resMapNum);
		UIExtend.SetOnAduioClick (mViewObj.BtnClose, this.CloseWin);
		List<MapData> dataList = new List<MapData> ();

		List<MapData> templateList = MapData.MapDataFetcher.GetMapDataListNoCopy (MapData.MapType.ResMap);
		// Walks backwards so RemoveAt does not shift entries that have not yet been checked.
		for (int i = templateList.Count - 1; i >= 0; --i) {
			if (templateList [i].TypeValue != (int)PlayerPrefsBridge.Instance.PlayerData.MySect) {
				templateList.RemoveAt (i);
			}
		}
		templateList.Sort ((MapData x, MapData y) => {
			return x.Order.CompareTo(y.Order);
		});
		for (int i = 0, iLen = templateList.Count; i < iLen; ++i) {
			MapData json = templateList[i];
			dataList.Add (json);
		}
		// Creates one view per filtered map; the next loop fills them in the same order.
		mMapItemList = TAppUtility.Instance.AddItemIndexInstantiate (mMapItemList, mViewObj.Part_ResMapItem, mViewObj.ItemRoot, templateList.Count, true);
		for (int i = 0, iLen = dataList.Count; i < iLen; ++i) {
			FreshItem (mMapItemList [i], dataList [i]);
		}
	}

	void CloseWin()
	{
		CloseWindow (CloseActionType.None);
	}
	void BtnEvt_Enter(int mapIdx)
	{
		MapData mapData = MapData.MapDataFetcher.GetMapDataByCopy (mapIdx);
		if (mapData == null)
			return;

		if (PlayerPrefsBridge.Instance.PlayerData.Level < mapData.OpenLevel) {
			// Stops only when ShowStatus returns true; on false, execution falls through to the
			// next check.
			if (UIRootMgr.Instance.MessageBox.ShowStatus ("等级不足", null))
				return;
		}
		// Entry is refused once today's count reaches num_res_map_enter.
		if (PlayerPrefsBridge.Instance.ActivityData.resMapNum >= GameConstUtils.num_res_map_enter) {
			if (UIRootMgr.Instance.MessageBox.ShowStatus ("今日次数不足", null))
				return;
		}

		UIRootMgr.Instance.OpenWindow<Window_ResourceMap> (WinName.Window_ResourceMap, CloseUIEvent.CloseAll).OpenWindow (mapIdx);
	}


	public class ViewObj
	{
		public GameObject Part_ResMapItem;
		public Transform ItemRoot;
		public Button BtnClose;
		public Text TextEnterNum;
		public ViewObj(UIViewBase view)
		{
			if (Part_ResMapItem != null) {
				return;
			}
			this.Part_ResMapItem = view.GetCommon<GameObject> ("Part_ResMapItem");
			this.ItemRoot = view.GetCommon<Transform> ("ItemRoot");
			this.BtnClose = view.GetCommon<Button> ("BtnClose");
			this.TextEnterNum = view.GetCommon<Text> ("TextEnterNum");
		}
	}

	public class ResMapItemObj:ItemIndexObj
	{
		public Text TextOpenDemand;
		public Button BtnEnter;
		public Text TextSiteName;
		public Text TextDesc;
		public int MapId;
		public override void Init (UIViewBase view)
		{
			// base.Init runs every time, but the fields are only fetched on the first call.
			base.Init (view);
			if (TextSiteName != null) {
				return;
			}
			this.TextSiteName = view.GetCommon<Text> ("TextSiteName");
			this.TextDesc = view.GetCommon<Text> ("TextDesc");
			this.TextOpenDemand = view.GetCommon<Text> ("TextOpenDemand");
			this.BtnEnter = view.GetCommon<Button> ("BtnEnter");
		}
	}
}
