/*
 * Shows the current avatar's spells and pets (AvatarAccessor data) beside those of the developed
 * avatar (AvatarDevelopAccessor data), and sends the player's keep-or-replace choice to the
 * server. Init binds the view once, creates one slot per spell or pet under each of four roots,
 * and fills each slot's icon and name. It also attaches click handlers that open a shared
 * description popup. BtnEvt_ShowSpellDes and BtnEvt_ShowPetDes place that popup by side and slot
 * index, then size it to its text. BtnEvt_Replace registers a reply handler and sends the choice;
 * the reply hands control back to the parent window and hides this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Replace : MonoBehaviour
{
	/// <summary>
	/// Built on the first Init and reused by every later call.
	/// </summary>
	private ViewObj mViewObj;
	/// <summary>
	/// Set by each Init; the server reply handler calls InitIntroducePanel on it.
	/// </summary>
	private Window_AvatarStageOne mParentWin;
	/// <summary>
	/// Loaded from the "IconAtlas" prefab on the first Init and shared by all four slot lists.
	/// </summary>
	private SpritePrefab mIconAtlas;
	/// <summary>
	/// Each of the four lists is passed to TAppUtility.Instance.AddViewInstantiate on every Init,
	/// and the returned list replaces the field.
	/// </summary>
	private List<Part_AvatarInfo> mOldSpellPart_AvatarInfo;
	private List<Part_AvatarInfo> mNewSpellPart_AvatarInfo;
	private List<Part_AvatarInfo> mOldPetPart_AvatarInfo;
	private List<Part_AvatarInfo> mNewPetPart_AvatarInfo;

	/// <summary>
	/// Looks up children of the panel's UIViewBase by name, so these strings must match the object
	/// names in the prefab hierarchy.
	/// </summary>
	public class ViewObj
	{
		public Transform OldSpellRoot;
		public Transform NewSpellRoot;
		public Transform OldPetRoot;
		public Transform NewPetRoot;
		public Button BtnAbandon;
		public Button BtnReplace;
		public GameObject Part_AvatarInfo;
		public Text TextSpellDesc;
		public GameObject InfoDesc;
		public RectTransform Arrow;
		public RectTransform BgDesc;
		public Button BtnMask;

		public ViewObj(UIViewBase view)
		{
			OldSpellRoot = view.GetCommon<Transform>("OldSpellRoot");
			NewSpellRoot = view.GetCommon<Transform>("NewSpellRoot");
			OldPetRoot = view.GetCommon<Transform>("OldPetRoot");
			NewPetRoot = view.GetCommon<Transform>("NewPetRoot");
			BtnAbandon = view.GetCommon<Button>("BtnAbandon");
			BtnReplace = view.GetCommon<Button>("BtnReplace");
			Part_AvatarInfo = view.GetCommon<GameObject>("Part_AvatarInfo");
            TextSpellDesc = view.GetCommon<Text>("TextSpellDesc");
			InfoDesc = view.GetCommon<GameObject>("InfoDesc");
			Arrow = view.GetCommon<RectTransform>("Arrow");
			BgDesc = view.GetCommon<RectTransform>("BgDesc");
			BtnMask = view.GetCommon<Button>("BtnMask");
		}
	}

    /// <summary>
    /// One slot cloned from the Part_AvatarInfo template, holding an icon, a name label and a
    /// clickable background.
    /// </summary>
    public class Part_AvatarInfo : SmallViewObj
    {
        public Image IconItem;
        public Text NameText;
        public Button BgBtn;

        public Part_AvatarInfo() { }

        public override void Init(UIViewBase view)
        {
            // Returns early once View is set, so a reused slot keeps its first binding.
            if (View != null) { return; }

            base.Init(view);
            IconItem        = view.GetCommon<Image>("IconItem");
            NameText        = view.GetCommon<Text>("NameText");
            BgBtn           = view.GetCommon<Button>("BgBtn");
        }
    }

    public void Init(Window_AvatarStageOne win)
	{
		if (mViewObj == null)
		{
			mViewObj = new ViewObj(GetComponent<UIViewBase>());
		}

		gameObject.SetActive(true);

		// Places the panel in the top lobby layer under Window_AvatarStageOne.
		UIRootMgr.Instance.SetRootInTopLobby(WinName.Window_AvatarStageOne, transform, true);

        mParentWin = win;

		// If any list is null, all four are recreated together, so they never hold mixed states.
		if (mOldPetPart_AvatarInfo == null || mOldSpellPart_AvatarInfo == null || mNewPetPart_AvatarInfo == null || mNewSpellPart_AvatarInfo == null)
		{
			mOldPetPart_AvatarInfo = new List<Part_AvatarInfo>();
			mOldSpellPart_AvatarInfo = new List<Part_AvatarInfo>();
			mNewPetPart_AvatarInfo = new List<Part_AvatarInfo>();
			mNewSpellPart_AvatarInfo = new List<Part_AvatarInfo>();
		}

        AvatarData avatarData       = PlayerPrefsBridge.Instance.AvatarAccessor.AvatarData;
        AvatarData developAvatarData = PlayerPrefsBridge.Instance.AvatarDevelopAccessor.DevelopAvatarData;

		// Slot counts come from the data lists, so each root gets exactly one slot per spell or
		// pet.
		mOldPetPart_AvatarInfo      = TAppUtility.Instance.AddViewInstantiate(mOldPetPart_AvatarInfo, mViewObj.Part_AvatarInfo, mViewObj.OldPetRoot,      avatarData.PetList.Count, true);
		mOldSpellPart_AvatarInfo    = TAppUtility.Instance.AddViewInstantiate(mOldSpellPart_AvatarInfo, mViewObj.Part_AvatarInfo, mViewObj.OldSpellRoot,    avatarData.SpellList.Count, true);
        mNewPetPart_AvatarInfo      = TAppUtility.Instance.AddViewInstantiate(mNewPetPart_AvatarInfo, mViewObj.Part_AvatarInfo, mViewObj.NewPetRoot,      developAvatarData.PetList.Count, true);
        mNewSpellPart_AvatarInfo    = TAppUtility.Instance.AddViewInstantiate(mNewSpellPart_AvatarInfo, mViewObj.Part_AvatarInfo, mViewObj.NewSpellRoot, developAvatarData.SpellList.Count, true);

        if (mIconAtlas == null)
        {
            GameObject sp = (GameObject)SharedAsset.Instance.LoadSpritePrefabObj("IconAtlas");

            mIconAtlas = sp.GetComponent<SpritePrefab>();
        }

        // Spell slots are grouped by type: attack spells fill from slot 0 upward, defense spells
        // from slot 3 upward, and any other type goes to the last slot. For example, [Def, Atk,
        // Atk, Def, Atk] with five slots maps to 3, 0, 1, 4, 2.
        int atkIndex = 0, defIndex = 3, index;

        for (int i = 0; i < mOldSpellPart_AvatarInfo.Count; i++)
        {
            Spell spell = LSpell.SpellFetcher.GetSpellByNoCopy(avatarData.SpellList[i]);

            if (spell.Type == Spell.SpellTypeEnum.Atk)
            {
                index = atkIndex;
                atkIndex++;
            }
            else if (spell.Type == Spell.SpellTypeEnum.Def)
            {
                index = defIndex;
                defIndex++;
            }
            else
            {
                index = mOldSpellPart_AvatarInfo.Count - 1;
            }

            mOldSpellPart_AvatarInfo[index].IconItem.gameObject.SetActive(true);
            mOldSpellPart_AvatarInfo[index].IconItem.sprite = mIconAtlas.GetSprite(spell.Icon);
            mOldSpellPart_AvatarInfo[index].NameText.text = LSpell.GetSpellColorName(ref spell);

            // The root and idx are copied into locals so each click lambda captures its own
            // values; index is declared outside the loop, so capturing it directly would give
            // every handler its last value.
            Transform parent = mViewObj.OldSpellRoot;

            int idx = index;

            UIExtend.SetOnClick(mOldSpellPart_AvatarInfo[index].BgBtn,  () => { BtnEvt_ShowSpellDes(parent, idx, spell); });
        }

        for (int i = 0; i < mOldPetPart_AvatarInfo.Count; i++)
        {
            // Pets are shown in data order, with no grouping by type.
            Pet pet = Pet.PetFetcher.GetPetByCopy(avatarData.PetList[i]);
            
            mOldPetPart_AvatarInfo[i].IconItem.gameObject.SetActive(true);
            mOldPetPart_AvatarInfo[i].IconItem.sprite = mIconAtlas.GetSprite(TUtility.TryGetPetIcon(pet.Type));
            mOldPetPart_AvatarInfo[i].NameText.text = pet.ColorName;

            Transform parent = mViewObj.OldPetRoot;

            int idx = i;

            UIExtend.SetOnClick(mOldPetPart_AvatarInfo[i].BgBtn,        () => { BtnEvt_ShowPetDes(parent, idx, pet); });
        }

        // The counters are reset so the developed avatar's spells use the same slot layout as the
        // current ones.
        atkIndex = 0;
        defIndex = 3;

        for (int i = 0; i < mNewSpellPart_AvatarInfo.Count; i++)
        {
            Spell spell = LSpell.SpellFetcher.GetSpellByNoCopy(developAvatarData.SpellList[i]);

            if (spell.Type == Spell.SpellTypeEnum.Atk)
            {
                index = atkIndex;
                atkIndex++;
            }
            else if (spell.Type == Spell.SpellTypeEnum.Def)
            {
                index = defIndex;
                defIndex++;
            }
            else
            {
                index = mNewSpellPart_AvatarInfo.Count - 1;
            }

            mNewSpellPart_AvatarInfo[index].IconItem.gameObject.SetActive(true);
            mNewSpellPart_AvatarInfo[index].IconItem.sprite = mIconAtlas.GetSprite(spell.Icon);
            mNewSpellPart_AvatarInfo[index].NameText.text = LSpell.GetSpellColorName(ref spell);

            Transform parent = mViewObj.NewSpellRoot;

            int idx = index;

            UIExtend.SetOnClick(mNewSpellPart_AvatarInfo[index].BgBtn,  () => { BtnEvt_ShowSpellDes(parent, idx, spell); });
        }

        for (int i = 0; i < mNewPetPart_AvatarInfo.Count; i++)
        {
            Pet pet = Pet.PetFetcher.GetPetByCopy(developAvatarData.PetList[i]);
            
            mNewPetPart_AvatarInfo[i].IconItem.gameObject.SetActive(true);
            mNewPetPart_AvatarInfo[i].IconItem.sprite = mIconAtlas.GetSprite(TUtility.TryGetPetIcon(pet.Type));
            mNewPetPart_AvatarInfo[i].NameText.text = pet.ColorName;

            Transform parent = mViewObj.NewPetRoot;

            int idx = i;

            UIExtend.SetOnClick(mNewPetPart_AvatarInfo[i].BgBtn,        () => { BtnEvt_ShowPetDes(parent, idx, pet); });
        }

        // Abandon sends false and Replace sends true, both through BtnEvt_Replace.
        UIExtend.SetOnAduioClick(mViewObj.BtnAbandon,        () => { BtnEvt_Replace(false); });
        UIExtend.SetOnAduioClick(mViewObj.BtnReplace,        () => { BtnEvt_Replace(true); });
    }

    /// <summary>
    /// Opens the popup for a spell slot. The arrow sits at x = -200 for the current side and x =
    /// 200 for the developed side. The background's y is 445 - idx * 100, so idx 3 gives 145.
    /// </summary>
    private void BtnEvt_ShowSpellDes(Transform parent, int idx, Spell spell)
    {
        UIRootMgr.Instance.SetRootInTopLobby(WinName.Window_AvatarStageOne, mViewObj.InfoDesc.transform, true);

        mViewObj.InfoDesc.SetActive(true);

        // The side is decided by the root Transform's name, so renaming OldSpellRoot in the
        // hierarchy would send old-side clicks to the else branch.
        if (parent.name == "OldSpellRoot")
        {
            mViewObj.Arrow.anchoredPosition = new Vector2(-200, 4.4f);
            mViewObj.BgDesc.anchoredPosition = new Vector2(-345, 445 - idx * 100);
        }
        else
        {
            mViewObj.Arrow.anchoredPosition = new Vector2(200, 4.4f);
            mViewObj.BgDesc.anchoredPosition = new Vector2(-345, 445 - idx * 100);
        }

        // The mask handler is set again on each open; tapping the mask hides the popup.
        UIExtend.SetOnClick(mViewObj.BtnMask,        () => { mViewObj.InfoDesc.SetActive(false); });

        // The text must be set before preferredHeight is read below, because the background height
        // is that value plus 60.
        mViewObj.TextSpellDesc.text = spell.Desc;

        mViewObj.BgDesc.sizeDelta = new Vector2(710, mViewObj.TextSpellDesc.preferredHeight + 60);
    }

    /// <summary>
    /// Opens the popup for a pet slot, using the same arrow sides. The background's y is -345 - idx
    /// * 100, so idx 1 gives -445.
    /// </summary>
    private void BtnEvt_ShowPetDes(Transform parent, int idx, Pet pet)
    {
        UIRootMgr.Instance.SetRootInTopLobby(WinName.Window_AvatarStageOne, mViewObj.InfoDesc.transform, true);

        mViewObj.InfoDesc.SetActive(true);

        if (parent.name == "OldPetRoot")
        {
            mViewObj.Arrow.anchoredPosition = new Vector2(-200, 4.4f);
            mViewObj.BgDesc.anchoredPosition = new Vector2(-345, -345 - idx * 100);
        }
        else
        {
            mViewObj.Arrow.anchoredPosition = new Vector2(200, 4.4f);
            mViewObj.BgDesc.anchoredPosition = new Vector2(-345, -345 - idx * 100);
        }

        UIExtend.SetOnClick(mViewObj.BtnMask,        () => { mViewObj.InfoDesc.SetActive(false); });

        // Builds one "Name：Desc" line for each pet skill, joined with CRLF. The first entry gets
        // no leading break because desStr is still empty; a pet with no skills shows empty text.
        string desStr = string.Empty;

        for (int i = 0; i < pet.Skill.Length; i++)
        {
            Spell spell = LSpell.SpellFetcher.GetSpellByCopy(pet.Skill[i]);
            if (desStr != string.Empty)
            {
                desStr += "\r\n";
            }

            desStr += string.Format("{0}：{1}", spell.Name, spell.Desc);
        }

        mViewObj.TextSpellDesc.text = desStr;

        mViewObj.BgDesc.sizeDelta = new Vector2(710, mViewObj.TextSpellDesc.preferredHeight + 60);
    }

    /// <summary>
    /// Sets IsLoading while waiting for the reply. The handler is registered before the message is
    /// sent, so the reply has a receiver.
    /// </summary>
    private void BtnEvt_Replace(bool isReplace)
	{
		UIRootMgr.Instance.IsLoading = true;

		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.AvatarDeveLopEndChoose, new ServPacketHander(S2C_AvatarDeveLopEndChoose));
		GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_AvatarDeveLopEndChoose(isReplace));
	}

	/// <summary>
	/// Clears IsLoading, switches the parent window to its intro panel, hides this panel, and
	/// unregisters the handler by passing null.
	/// </summary>
	private void S2C_AvatarDeveLopEndChoose(System.IO.BinaryReader ios)
	{
		UIRootMgr.Instance.IsLoading = false;

        mParentWin.InitIntroducePanel();
        gameObject.SetActive(false);

		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.AvatarDeveLopEndChoose, null);
	}
}
