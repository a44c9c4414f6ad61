/*
 * Shows the reincarnation talent window: a scrolling column of talent layers, a detail panel for
 * the selected talent, a point counter and a reset button. OpenWindow builds the view once,
 * registers the two server responses, has Init create one group per layer, then calls
 * FreshTalents(true) to fill them and select the first talent. Learn and reset buttons send
 * requests with IsLoading set. Each response clears it and calls FreshTalents(false), which
 * rebuilds every row from ReinAccessor and reselects the stored talent. mCurSelectIdx and
 * mCurSelectItem carry that selection across refreshes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using NetPacket;
using UnityEngine.Events;

public class Window_ReinTalent : WindowBase
{
	ViewObj mViewObj;
	List<GroupObj> mGroupObjList = new List<GroupObj> ();
	int mCurSelectIdx;
	TalentObj mCurSelectItem;
	/// <summary>
	/// Tint applied to the selected talent's button while that button is disabled.
	/// </summary>
	Color selectColor = new Color(0.890196097f, 0.854901969f, 0.203921571f);
	public Window_ReinTalent()
	{

	}
	public void OpenWindow()
	{
		if (mViewObj == null) {
			mViewObj = new ViewObj (mViewBase);
		}
		OpenWin ();

		RegisterNetCodeHandler(NetCode_S.ReinTalentLevelUp, S2C_ReinTalentLevelUp);
		RegisterNetCodeHandler(NetCode_S.ReinTalentReset, S2C_ReinTalentReset);

		Init ();
		FreshTalents (true);
	}
	void Init()
	{
		mCurSelectIdx = 0;
		// Restores the previously selected button before rebuilding, so a reopened window does not
		// keep a stale tinted and disabled item.
		if (mCurSelectItem != null) {
			mCurSelectItem.BtnItem.enabled = true;
			mCurSelectItem.BtnItem.image.color = Color.white;
		}
		UIExtend.SetOnAduioClick (mViewObj.BtnReset, BtnEvt_ResetReinTalent);
			
		int layer = GameConstUtils.max_rein_talent_layer;
		if (mGroupObjList == null) {
			mGroupObjList = new List<GroupObj>();
		}
		// FreshTalents indexes this list from 0 to max_rein_talent_layer - 1, so it must hold a
		// group for each layer.
		mGroupObjList = TAppUtility.Instance.AddViewInstantiate(mGroupObjList, mViewObj.Part_RebirthTalentGroup, mViewObj.ScrollView.content, layer, true);
		mViewObj.ResetScroll ();
	}
	void FreshTalents(bool reset = false)
	{
		ReinAccessor reinAccessor = PlayerPrefsBridge.Instance.ReinAccessor;
		// Shows remaining over total points: 3 left with 7 spent reads 3/10.
		mViewObj.TextPoint.text = string.Format("轮回点：{0}/{1}", reinAccessor.ReinPoint, reinAccessor.ReinPoint + reinAccessor.ReinConsume);
		// Reset is only clickable once some points have been spent.
		if (reinAccessor.ReinConsume <= 0) {
			mViewObj.BtnReset.enabled = false;
			mViewObj.BtnReset.TextBtn.color = TUtility.Color_Btn_Disable;
		} else {
			mViewObj.BtnReset.enabled = true;
			mViewObj.BtnReset.TextBtn.color = Color.white;
		}
			
		int layer = GameConstUtils.max_rein_talent_layer;
		List<int> muteIdx = reinAccessor.GetMuteIdxs();
		for (int i = 0; i < layer; ++i) {
			List<ReinTalent> talentList = ReinTalent.ReinTalentFetcher.GetReinTalentsByLayer (i);
			mGroupObjList[i].InitItem (i, talentList, reinAccessor.ReinPoint, reinAccessor, muteIdx, (int idx) => {
				BtnEvt_LearnTalent(idx);
			}, (int talentIdx, TalentObj obj) =>
				{
					BtnEvt_SelectTalent(talentIdx,obj);
				});
			// Only the reset pass picks layer 0's first talent, so that layer must not be empty.
			// Other refreshes keep the current selection, and the detail panel then shows the
			// costs at the new level.
			if (i == 0 && reset) {
				mCurSelectIdx = talentList[0].Idx;
				mCurSelectItem = mGroupObjList[i].TalentObjs[0];
			}
		}
			
		// BtnEvt_SelectTalent dereferences obj, so a selection must already exist; the reset pass
		// in OpenWindow sets one.
		BtnEvt_SelectTalent (mCurSelectIdx, mCurSelectItem);
	}

	void S2C_ReinTalentLevelUp(BinaryReader ios)
	{
		// Clears the loading flag raised by the request, then redraws every row without moving the
		// selection.
		UIRootMgr.Instance.IsLoading = false;
		S2C_ReinTalentLevelUp reinRsp = MessageBridge.Instance.S2C_ReinTalentLevelUp(ios);
		this.FreshTalents(false);
	}
	void S2C_ReinTalentReset(BinaryReader ios)
	{
		UIRootMgr.Instance.IsLoading = false;
		S2C_ReinTalentReset reinRsp = MessageBridge.Instance.S2C_ReinTalentReset(ios);
		this.FreshTalents(false);
	}
		
	void BtnEvt_ResetReinTalent()
	{
		// Nothing is sent unless the player confirms; the price shown comes from
		// rein_reset_consume_diamond.
		Action yesDelegate = () => {
			UIRootMgr.Instance.IsLoading = true;
			GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_ReinTalentReset());
		};
		UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel (string.Format ("是否花费{0}仙玉重置天赋？", GameConstUtils.rein_reset_consume_diamond), yesDelegate);
	}
	void BtnEvt_LearnTalent(int idx)
	{
		ReinAccessor reinAccessor = PlayerPrefsBridge.Instance.ReinAccessor;
		ReinTalent reinTalentData = ReinTalent.ReinTalentFetcher.GetReinTalentByCopy (idx);
		int curLevel = reinAccessor.GetReinTalent (idx);
		// Current level is used as the index of the next upgrade's cost and is clamped to the last
		// Rein entry: with 3 entries, level 1 reads index 1, level 5 reads index 2.
		int iLeIdx = Mathf.Min (reinTalentData.Rein.Length - 1, curLevel);
		// Only potential is checked here; a missing Potential entry skips the check, and rein
		// points are not checked.
		if (reinTalentData.Potential.Length > iLeIdx && reinTalentData.Potential [iLeIdx] > PlayerPrefsBridge.Instance.PlayerData.Potential) {
			UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk ("潜能不足", Color.black);
			return;
		}

		UIRootMgr.Instance.IsLoading = true;
		GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_ReinTalentLevelUp(idx));
			
	}
	void BtnEvt_SelectTalent(int idx, TalentObj obj)
	{
		// Un-tints the previous button first, so reselecting the same item restores it and then
		// tints it again.
		mCurSelectIdx = idx;
		if (mCurSelectItem != null) {
			mCurSelectItem.BtnItem.enabled = true;
			mCurSelectItem.BtnItem.image.color = Color.white;
		}
		ReinAccessor reinAccessor = PlayerPrefsBridge.Instance.ReinAccessor;
		int curLevel = reinAccessor.GetReinTalent (idx);
		string descStr = string.Empty;
		ReinTalent reinTalentData = ReinTalent.ReinTalentFetcher.GetReinTalentByCopy (idx);
		int iLeIdx = Mathf.Min(reinTalentData.Rein.Length - 1, curLevel);
		// A positive BookSpell id at this index wins. A Spell is used only otherwise, and with
		// neither the description stays empty.
		if (reinTalentData.BookSpell.Length > iLeIdx && reinTalentData.BookSpell [iLeIdx] > 0) {
			BookSpell bookSpell = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy (reinTalentData.BookSpell [iLeIdx]);
			if(bookSpell != null)
				descStr = bookSpell.Desc;
		} else if(reinTalentData.Spell.Length > iLeIdx && reinTalentData.Spell[iLeIdx] > 0)
		{
			Spell spell = LSpell.SpellFetcher.GetSpellByNoCopy(reinTalentData.Spell[iLeIdx]);
			if(spell != null)
				descStr = spell.Desc;
		}
		// Rein must have an entry at iLeIdx. A missing Potential entry shows as 0.
		mViewObj.TextTitle.text = string.Format("{0}(升级消耗：{1}轮回点，{2}潜能。需累计消耗轮回点：{3})", reinTalentData.Name, reinTalentData.Rein[iLeIdx], TUtility.GetLargerNumStr(reinTalentData.Potential.Length > iLeIdx ? reinTalentData.Potential [iLeIdx] : 0), reinTalentData.Need);
		mViewObj.TextDesc.text = descStr;
		obj.BtnItem.image.color = selectColor;
		obj.BtnItem.enabled = false;
		mCurSelectItem = obj;
	}

	public class ViewObj
	{
		public ScrollRect ScrollView;
		public GameObject Part_RebirthTalentGroup;
		public Text TextTitle;
		public Text TextDesc;
		public TextButton BtnReset;
		public Text TextPoint;

		public ViewObj(UIViewBase view)
		{
			this.ScrollView = view.GetCommon<ScrollRect> ("ScrollView");
			this.Part_RebirthTalentGroup = view.GetCommon<GameObject> ("Part_RebirthTalentGroup");
			this.TextTitle = view.GetCommon<Text> ("TextTitle");
			this.TextDesc = view.GetCommon<Text> ("TextDesc");
			this.BtnReset = view.GetCommon<TextButton> ("BtnReset");
			this.TextPoint = view.GetCommon<Text> ("TextPoint");
		}
		/// <summary>
		/// Stops scroll inertia and moves the content's y back to 0, keeping x and z.
		/// </summary>
		public void ResetScroll()
		{
			this.ScrollView.StopMovement ();
			Vector3 vec = this.ScrollView.content.localPosition;
			this.ScrollView.content.localPosition = new Vector3 (vec.x, 0, vec.z);
		}
	}

	public class GroupObj:SmallViewObj
	{
		public Text TextTitle;
		public Transform RootItem;
		public GameObject Part_ItemRebirthTalent;
		public List<TalentObj> TalentObjs = new List<TalentObj>();
		public override void Init (UIViewBase view)
		{
			// Init only runs once per view, so reuse does not fetch the controls again.
			if (View != null)
				return;
			base.Init (view);

			this.TextTitle = view.GetCommon<Text> ("TextTitle");
			this.RootItem = view.GetCommon<Transform> ("RootItem");
			this.Part_ItemRebirthTalent = view.GetCommon<GameObject> ("Part_ItemRebirthTalent");
		}
		public void InitItem(int layer, List<ReinTalent> talents, int remainPoint, ReinAccessor reinAccessor, List<int> muteList, Action<int> learnDel, Action<int, TalentObj> selectItemDel)
		{
			// Layers are 0-based in code, so the title shows layer + 1.
			this.TextTitle.text = string.Format("{0}\r\n层", TUtility.GetRankNumStrLower(layer + 1));
			if (TalentObjs == null) {
				TalentObjs = new List<TalentObj> ();
			}
			this.TalentObjs = TAppUtility.Instance.AddViewInstantiate(TalentObjs, Part_ItemRebirthTalent, RootItem, talents.Count, true);
			for (int i = 0; i < talents.Count; ++i) {
				TalentObj obj = this.TalentObjs [i];
				int curLevel = reinAccessor.GetReinTalent (talents[i].Idx);
				// canLearn only controls whether the add button is visible.
				bool canLearn = talents[i].GetTalentCanLearn(reinAccessor.ReinConsume, curLevel, remainPoint, muteList);
				obj.InitItem (talents[i], curLevel, canLearn);

				// The id is copied inside the loop because the shared loop variable i would have
				// moved on by the time a lambda runs.
				int talentIdx = talents [i].Idx;
				UIExtend.SetOnAduioClick(obj.BtnAdd, () => { learnDel(talentIdx); });
				UIExtend.SetOnClick(obj.BtnItem, () => { selectItemDel(talentIdx, obj); });
			}
		}
	}


	public class TalentObj:SmallViewObj
	{
		public Button BtnItem;
		public Text TextName;
		public Text TextNum;
		public Button BtnAdd;
		public override void Init (UIViewBase view)
		{
			if (View != null)
				return;
			base.Init (view);

			this.BtnItem = view.GetCommon<Button> ("BtnItem");
			this.TextName = view.GetCommon<Text> ("TextName");
			this.TextNum = view.GetCommon<Text> ("TextNum");
			this.BtnAdd = view.GetCommon<Button> ("BtnAdd");
		}
		public void InitItem(ReinTalent reinTalent, int curLevel, bool canLearn)
		{
			this.TextName.text = reinTalent.Name;
			// Rein.Length is used as the maximum level, e.g. (2/5).
			this.TextNum.text = string.Format ("({0}/{1})", curLevel, reinTalent.Rein.Length);
			this.BtnAdd.gameObject.SetActive(canLearn);
			// Resets any selection tint; FreshTalents reapplies it through BtnEvt_SelectTalent
			// afterwards.
			this.BtnItem.image.color = Color.white;
		}
	}
}
