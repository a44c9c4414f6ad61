/*
 * Plays a roulette over eight partner slots that ends on a given partner, then hides itself and
 * runs a callback. OpenWindow builds the ViewObj, opens the window and calls Init. Init stores the
 * callback, raises the window in the top lobby, names the ring slots from the partner group for
 * the level, and finds the slot whose partner id matches npcId. RandomAnimation then steps a
 * highlight around the ring, mirrors the lit name in the centre slot, and slows down before
 * stopping on that slot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;


/// <summary>
/// 拜访伙伴转盘
/// </summary>
public class Window_VisitPartner : WindowBase
{
    ViewObj mViewObj;
    List<NpcObj> mListNPCItem;
    /// <summary>
    /// Runs once after the animation ends and the window is hidden; it may be null.
    /// </summary>
    Action mCallBack;
    /// <summary>
    /// This is the slot currently lit, and it is shared across both loops of RandomAnimation.
    /// </summary>
    int mCurIndex;
    Color mTurnColor =new Color(0.2f,0.7882353f,0.17254902f);

    public Window_VisitPartner()
    {
    }

    public void OpenWindow(int npcId,int level,Action callBack)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        Init(npcId,level,  callBack);

    }

    private void Init(int npcId,int level,Action callBack)
    {
        mCallBack = callBack;
        UIRootMgr.Instance.SetRootInTopLobby(WinName.Window_Partner, this.transform, false);
        this.gameObject.SetActive(true);
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.gameObject.GetComponent<UIViewBase>());
        }
        mListNPCItem = mViewObj.ListNPCItem;
        // The centre shows a large "？" until the spin starts, when RandomAnimation shrinks it to
        // size 40 and moves it.
        mViewObj.NPCItemC.TextName.fontSize = 70;
        mViewObj.NPCItemC.TextName.text = "？";
        mViewObj.NPCItemC.TextName.rectTransform.anchoredPosition = new Vector3(0, -12.8f, 0);
        PartnerGroup pg = PartnerGroup.PartnerGroupFetcher.GetPartnerGroupByCopy(level);
        Partner npc = null;
        int target = 0;

        // pg.NpcList needs at least as many entries as the eight ring slots. If no entry equals
        // npcId, target stays 0 and the spin stops on slot 0.
        for (int i = 0; i < mListNPCItem.Count; i++)
        {
            npc = Partner.PartnerFetcher.GetPartnerByCopy(pg.NpcList[i]);
            mListNPCItem[i].TextName.text = npc.Name;
            mListNPCItem[i].Bg.color = Color.white;
            if (pg.NpcList[i] == npcId)
            {
                target = i;
            }
        }
        StartCoroutine(RandomAnimation(target));
    }

    private IEnumerator RandomAnimation(int index)
    {
        yield return new WaitForSeconds(0.5f);
        NpcObj lastObj = null;
        float time = 0.4f;
        mCurIndex = 0;
        mViewObj.NPCItemC.TextName.fontSize = 40;
        mViewObj.NPCItemC.TextName.rectTransform.anchoredPosition = new Vector3(0, -24f, 0);

        // length is chosen so that, after this loop and the fixed 11 steps below, the highlight
        // lands on index. For example, index 5 gives length 8 + 3 = 11, so this loop ends on slot
        // 10 % 8 = 2 and the 11 further steps run 3,4,5,6,7,0,1,2,3,4,5. Index 0 gives 8 + 6 = 14,
        // ending on slot 5, then 6,7,0,...,7,0.
        int length = mListNPCItem.Count + (index >= 2 ? (index - 2) : (index + mListNPCItem.Count - 2));
        for (int i = 0; i < length; i++)
        {
            if (i > 7)
            {
                mCurIndex = i % 8;
            }
            else
            {
                mCurIndex = i;
            }
            // The delay shrinks by 0.08 per step from 0.4 while it stays above 0.15, so the steps
            // wait 0.32, 0.24 and 0.16 seconds and then about 0.08 from then on.
            if (time > 0.15f)
            {
                time -= 0.08f;
            }
            mListNPCItem[mCurIndex].Bg.color = mTurnColor;

            mViewObj.NPCItemC.TextName.text = mListNPCItem[mCurIndex].TextName.text;

            // The previous slot is reset to white after the new one is lit. lastObj carries across
            // both loops, so the last slot of the first loop is also cleared.
            if (lastObj != null)
            {
                lastObj.Bg.color = Color.white;
            }

            lastObj = mListNPCItem[mCurIndex];
            yield return new WaitForSeconds(time);
        }
        // The second loop continues from the slot after the last one lit.
        mCurIndex += 1;
        for (int i = 0; i < 11; i++)
        {
            // The check runs before the wrap, so the delay grows by 0.08 only on a step where the
            // index passes 7, and only while it is below 0.4.
            if (mCurIndex > 7 && time < 0.4f)
            {
                time += 0.08f;
            }
            if (mCurIndex > 7)
            {
                mCurIndex = mCurIndex % 8;
            }
            mListNPCItem[mCurIndex].Bg.color = mTurnColor;

            mViewObj.NPCItemC.TextName.text = mListNPCItem[mCurIndex].TextName.text;

            if (lastObj != null)
            {
                lastObj.Bg.color = Color.white;
            }
            lastObj = mListNPCItem[mCurIndex];
            yield return new WaitForSeconds(time);
            mCurIndex += 1;
        }

        // Holds the final highlight for one second, then hides the window and runs the callback if
        // one was given.
        yield return new WaitForSeconds(1);
        this.gameObject.SetActive(false);
        if (mCallBack != null)
        {
            mCallBack();
        }
    }

    #region add class

    public class NpcObj
    {
        public Text TextName;
        public Image Bg;

        public NpcObj(UIViewBase view)
        {
            TextName = view.GetCommon<Text>("TextName");
            Bg = view.GetCommon<Image>("Bg");
        }
    }

    //The view Object of this window
    public class ViewObj
    {
        public NpcObj NPCItem0;
        public NpcObj NPCItem1;
        public NpcObj NPCItem2;
        public NpcObj NPCItem3;
        public NpcObj NPCItem4;
        public NpcObj NPCItem5;
        public NpcObj NPCItem6;
        public NpcObj NPCItem7;
        public NpcObj NPCItemC;
        public List<NpcObj> ListNPCItem;

        /// <summary>
        /// ListNPCItem holds the eight ring slots in ring order. NPCItemC is the centre slot and
        /// stays out of the list, so the spin only changes its text.
        /// </summary>
        public ViewObj(UIViewBase view)
        {
            NPCItem0 = new NpcObj(view.GetCommon<UIViewBase>("NPCItem0"));
            NPCItem1 = new NpcObj(view.GetCommon<UIViewBase>("NPCItem1"));
            NPCItem2 = new NpcObj(view.GetCommon<UIViewBase>("NPCItem2"));
            NPCItem3 = new NpcObj(view.GetCommon<UIViewBase>("NPCItem3"));
            NPCItem4 = new NpcObj(view.GetCommon<UIViewBase>("NPCItem4"));
            NPCItem5 = new NpcObj(view.GetCommon<UIViewBase>("NPCItem5"));
            NPCItem6 = new NpcObj(view.GetCommon<UIViewBase>("NPCItem6"));
            NPCItem7 = new NpcObj(view.GetCommon<UIViewBase>("NPCItem7"));
            NPCItemC = new NpcObj(view.GetCommon<UIViewBase>("NPCItemC"));
            ListNPCItem = new List<NpcObj>();
            ListNPCItem.Add(NPCItem0);
            ListNPCItem.Add(NPCItem1);
            ListNPCItem.Add(NPCItem2);
            ListNPCItem.Add(NPCItem3);
            ListNPCItem.Add(NPCItem4);
            ListNPCItem.Add(NPCItem5);
            ListNPCItem.Add(NPCItem6);
            ListNPCItem.Add(NPCItem7);
        }

    } //end class ViewObj
    #endregion
}
