/*
 * Shows the partner combinations of one partner group. For each combination it lists the required
 * partners, greys any that do not qualify, and names the combination once every partner in it
 * qualifies. Init resolves the group from groupLevel and walks its Relation ids. For each
 * resulting Child it walks the Condition partner ids. showIdx runs across the conditions of all
 * children into the four name and background slots, while i picks one of the two result slots.
 * Conditions summed over all children must therefore fit in four, and Relation must have at most
 * two entries. BtnMask closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using NetPacket;
using UnityEngine.Events;
public class Window_Relationship : WindowBase
{
	ViewObj mViewObj;
	public Window_Relationship()
	{

	}
	public void OpenWindow(int groupLevel)
	{
		if (mViewObj == null) {
			mViewObj = new ViewObj (mViewBase);
		}
		OpenWin ();

		Init (groupLevel);

	}
	void Init(int groupLevel)
	{
		UIExtend.SetOnClick (mViewObj.BtnMask, () => { CloseWindow (CloseActionType.None); });
		PartnerGroup partnerGroup = PartnerGroup.PartnerGroupFetcher.GetPartnerGroupByCopy (groupLevel);
		PartnerAccessor accessor = PlayerPrefsBridge.Instance.PartnerAccessor;
		int[] childs = partnerGroup.Relation;
		int showIdx = 0;
		for (int i = 0; i < childs.Length; ++i) {
			Child child = Child.ChildFetcher.GetChildByCopy (childs [i]);
			// isEnough is shared by all conditions of one child, so a single failing partner keeps
			// the result hidden.
			bool isEnough = true;
			for (int j = 0; j < child.Condition.Length; ++j) {
				Partner partner = Partner.PartnerFetcher.GetPartnerByCopy (child.Condition [j]);

				// 名称 //
				mViewObj.NameList [showIdx].text = partner.Name;


				if (accessor.PartnerInfos.ContainsKey (partner.Idx)) {
					// A partner counts only at max_partner_score and when not in the Lock
					// state.
					if (accessor.PartnerInfos [partner.Idx].Score < GameConstUtils.max_partner_score || accessor.PartnerInfos [partner.Idx].MPartnerState == PartnerInfo.PartnerState.Lock) {
						isEnough = false;
						mViewObj.BgList [showIdx].color = TUtility.Color_Btn_Disable;
					} else {
						mViewObj.BgList [showIdx].color = Color.white;
					}
				} else {
					isEnough = false;
					mViewObj.BgList [showIdx].color = TUtility.Color_Btn_Disable;
				}
				// The result slot is rewritten after every condition, so its final state reflects
				// all of the child's conditions. A child with no conditions never touches its
				// slot.
				if (isEnough) {
					mViewObj.NullList [i].gameObject.SetActive (false);
					mViewObj.ResultList [i].text = child.Name;
				} else { // 无任何出战羁绊 //
					mViewObj.NullList [i].gameObject.SetActive (true);
					mViewObj.ResultList [i].text = string.Empty;
				}
				++showIdx;
			}
		}
	}
	public class ViewObj
	{
		public Button BtnMask;
		public Text TextName0;
		public Text TextName1;
		public Text TextName2;
		public Text TextName3;
		
		public GameObject TexNull0;
		public GameObject TexNull1;
		public Text TextResult0;
		public Text TextResult1;

		public Image NPCItem0;
		public Image NPCItem1;
		public Image NPCItem2;
		public Image NPCItem3;

		/// <summary>
		/// These lists turn indexes into the fixed named controls.
		/// </summary>
		public List<Text> NameList;
		public List<Image> BgList;
		public List<GameObject> NullList;
		public List<Text> ResultList;

		public ViewObj(UIViewBase view)
		{
			this.BtnMask = view.GetCommon<Button> ("BtnMask");
			this.TextName0 = view.GetCommon<Text> ("TextName0");
			this.TextName1 = view.GetCommon<Text> ("TextName1");
			this.TextName2 = view.GetCommon<Text> ("TextName2");
			this.TextName3 = view.GetCommon<Text> ("TextName3");

			this.TexNull0 = view.GetCommon<GameObject> ("TexNull0");
			this.TexNull1 = view.GetCommon<GameObject> ("TexNull1");
			this.TextResult0 = view.GetCommon<Text> ("TextResult0");
			this.TextResult1 = view.GetCommon<Text> ("TextResult1");

			this.NPCItem0 = view.GetCommon<Image> ("NPCItem0");
			this.NPCItem1 = view.GetCommon<Image> ("NPCItem1");
			this.NPCItem2 = view.GetCommon<Image> ("NPCItem2");
			this.NPCItem3 = view.GetCommon<Image> ("NPCItem3");

			NameList = new List<Text> ();
			NameList.Add (TextName0);
			NameList.Add (TextName1);
			NameList.Add (TextName2);
			NameList.Add (TextName3);

			BgList = new List<Image> ();
			BgList.Add (NPCItem0);
			BgList.Add (NPCItem1);
			BgList.Add (NPCItem2);
			BgList.Add (NPCItem3);

			NullList = new List<GameObject> ();
			NullList.Add (TexNull0);
			NullList.Add (TexNull1);

			ResultList = new List<Text> ();
			ResultList.Add (TextResult0);
			ResultList.Add (TextResult1);
		}
	}
}
