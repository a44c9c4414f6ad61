/*
 * Shows a pet upgrade popup with the old and new names and the name and description of each skill
 * that differs from the old pet's, then plays a level-up sound. The view lookup is built once and
 * reused on later opens, and the OK button closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_PetLevelUp : WindowBase
{
	#region UI

	private ViewObj mViewObj;

	public class ViewObj
	{
		public Text TextNameOld;
		public Text TextNameNew;
		public Text TextSpellDesc;
		public Button BtnOk;

		public ViewObj(UIViewBase view)
		{
			TextNameOld = view.GetCommon<Text>("TextNameOld");
			TextNameNew = view.GetCommon<Text>("TextNameNew");
			TextSpellDesc = view.GetCommon<Text>("TextSpellDesc");
			BtnOk = view.GetCommon<Button>("BtnOk");
		}
	}

	#endregion

	public void OpenWindow (Pet oldPet, Pet newPet)
	{
		if (mViewObj == null)
		{
			mViewObj = new ViewObj(mViewBase);
		}
		OpenWin();

		Init(oldPet, newPet);
	}

	void Init(Pet oldPet, Pet newPet)
	{
		mViewObj.TextNameOld.text = oldPet.Name;
		mViewObj.TextNameNew.text = newPet.Name;

		string tempText = string.Empty;
		// Skills are compared slot by slot, so old [3,5] and new [3,7,9] lists 7 and 9, while one
		// inserted skill makes every later slot count as new.
		for (int index = 0; index < newPet.Skill.Length; index++)
		{
			if (index > oldPet.Skill.Length - 1 || newPet.Skill[index] != oldPet.Skill[index])
			{
				Spell tempSpell = LSpell.SpellFetcher.GetSpellByCopy(newPet.Skill[index]);
				// The separator goes only between entries, so with no differing skill the text
				// stays empty.
				if (tempText != string.Empty)
				{
					tempText += "\r\n";
				}
				tempText += string.Format("{0}：{1}", tempSpell.Name, tempSpell.Desc);
			}
		}
		mViewObj.TextSpellDesc.text = tempText;

		// The click handler is bound again on every open.
		mViewObj.BtnOk.SetOnAduioClick(delegate() {
			CloseWindow(CloseActionType.None);
		});
		AudioMgr.Instance.PlayeAudio(AudioName.Audio_LevelUp);
	}

	public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
	{
		base.CloseWindow(actionType);
	}
}
