/*
 * Plays a short match report between the player and one opponent, then lets the player leave.
 * OpenWindow stores the close callback and calls OpenbattleAni. OpenbattleAni sets up both
 * portraits and names and locks the button. It then restarts the ResultAni coroutine, which
 * reveals each round result in turn. When every round is shown, the button becomes a return button
 * that closes the window and then runs the callback. mAniEnumer is kept so that reopening the
 * window stops a sequence that is still running before a new one starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_SimpleBattleAni : WindowBase
{
    public class ViewObj
    {
        public TextButton BtnEnter;
        public Text TextName0;
        public Text TextName1;
        public Text TextScore0;
        public Text TextScore1;
        public RawImage BodyL;
        public RawImage BodyR;
        public Text TextResult;

        public ViewObj(UIViewBase view)
        {
            if (BtnEnter != null)
                return;
            BtnEnter = view.GetCommon<TextButton>("BtnEnter");
            TextName0 = view.GetCommon<Text>("TextName0");
            TextName1 = view.GetCommon<Text>("TextName1");
            TextScore0 = view.GetCommon<Text>("TextScore0");
            TextScore1 = view.GetCommon<Text>("TextScore1");
            BodyL = view.GetCommon<RawImage>("BodyL");
            BodyR = view.GetCommon<RawImage>("BodyR");
            TextResult = view.GetCommon<Text>("TextResult");
        }
    }

    private ViewObj mViewObj;
    /// <summary>
    /// Given by the caller of OpenWindow and run after the window closes from the return button.
    /// </summary>
    Action mOnCloseWindow;
    private IEnumerator mAniEnumer;

    public Window_SimpleBattleAni()
    {

    }

    public void OpenWindow(SimpleBattleData msg, Action onCloseWindow)
    {
        if (this.mViewObj == null)
            this.mViewObj = new ViewObj(mViewBase);
        OpenWin();
        mOnCloseWindow = onCloseWindow;
        OpenbattleAni(msg);
    }

    private void OpenbattleAni(SimpleBattleData msg)
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;

        int heardIdx = player.GetCurHeradIconIdx();

        Equip equip = null;
        // A negative value in the first equip slot means no item, so the left portrait gets
        // quality 0.
        if (player.EquipList[0] >= 0)
        {
            equip = PlayerPrefsBridge.Instance.GetEquipByPosInInventory(player.EquipList[0]);
        }
        int twentyEquipQuality = equip != null ? equip.Quality : 0;

        mViewObj.BodyL.gameObject.CheckAddComponent<Part_NpcTex>().Init(this, heardIdx, player.Sex, player.MySect, twentyEquipQuality);
        // Writes the default hero back into the caller's message object, not into a copy.
        if (msg.HeroIdx <= 0)
            msg.HeroIdx = GameConstUtils.id_sect_race_default_hero;
        Hero hero = Hero.HeroFetcher.GetHeroByCopy(msg.HeroIdx);
        // A head icon above zero draws the opponent from its icon, sex, sect and weapon quality at
        // half scale. Otherwise the hero's own icon is used at full scale. Both branches set the
        // scale because the component is reused between openings.
        if (msg.HeadIcon > 0)
        {
            mViewObj.BodyR.gameObject.CheckAddComponent<Part_NpcTex>().Init(this, msg.HeadIcon, hero.MySex, msg.Sect, msg.WeaponQuality);
            mViewObj.BodyR.rectTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else
        {
            mViewObj.BodyR.gameObject.CheckAddComponent<Part_NpcTex>().Init(this, hero.Icon);
            mViewObj.BodyR.rectTransform.localScale = Vector3.one;
        }

        mViewObj.TextName0.text = PlayerPrefsBridge.Instance.PlayerData.Name;
        mViewObj.TextName1.text = msg.Enemy;

        // The button stays disabled until ResultAni reaches its end.
        mViewObj.BtnEnter.TextBtn.text = "进行中";
        mViewObj.BtnEnter.enabled = false;

        // Stops an earlier run so that two coroutines don't write to the same score texts.
        if (mAniEnumer != null)
        {
            StopCoroutine(mAniEnumer);
        }
        mAniEnumer = ResultAni(msg.ResultArray);
        StartCoroutine(mAniEnumer);
    }

    /// <summary>
    /// The left score counts true entries and the right score counts false entries, shown as the
    /// opponent's wins. For example, [true, false, true] ends at 2 and 1 after about 3.9 seconds,
    /// at 1.3 seconds per round. An empty array goes straight to the return state.
    /// </summary>
    IEnumerator ResultAni(bool[] resultArray)
    {
        int winNum = 0;
        int failNum = 0;
        mViewObj.TextScore0.text = string.Format("{0}胜", winNum.ToString());
        mViewObj.TextScore1.text = string.Format("{0}胜", failNum.ToString());
        for (int i = 0; i < resultArray.Length; i++)
        {
            mViewObj.TextResult.gameObject.SetActive(false);

            UIAnimationBaseCtrl baseCtrl = mViewObj.BodyL.gameObject.GetComponent<UIAnimationBaseCtrl>();
            baseCtrl.DoSelfAnimation();
            UIAnimationBaseCtrl baseCtrl1 = mViewObj.BodyR.gameObject.GetComponent<UIAnimationBaseCtrl>();
            baseCtrl1.DoSelfAnimation();

            // The result text stays hidden while both portrait animations play.
            yield return new WaitForSeconds(0.7f);
            if (resultArray[i])
            {
                mViewObj.TextResult.text = "胜";
                mViewObj.TextResult.color = new Color(0.1882353f, 0.827451f, 0.24705882f);
                winNum += 1;

            }
            else
            {
                mViewObj.TextResult.text = "败";
                mViewObj.TextResult.color = new Color(0.41960785f, 0.41960785f, 0.41960785f);
                failNum += 1;
            }
            mViewObj.TextScore0.text = string.Format("{0}胜", winNum.ToString());
            mViewObj.TextScore1.text = string.Format("{0}胜", failNum.ToString());
            mViewObj.TextResult.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.6f);
        }

        //最终战报状态
        mViewObj.BtnEnter.TextBtn.text = "返  回";
        mViewObj.BtnEnter.enabled = true;
        // Closes the window before running the callback.
        mViewObj.BtnEnter.SetOnAduioClick(() =>
        {
            CloseWindow();
            this.mOnCloseWindow?.Invoke();
        });
    }


}
