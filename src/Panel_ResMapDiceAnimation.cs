/*
 * Plays a dice-roll animation over a ring of four NPC items, then hides itself and runs a
 * callback. Init stores the callback, resets every item to white, shows the current state text and
 * restarts the RandomAnimation coroutine. The coroutine moves a highlight around the ring and
 * mirrors the highlighted name in the centre item. It slows over the last three steps and stops
 * where diceNum decides. After a short pause it hides the panel and invokes the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Panel_ResMapDiceAnimation : MonoBehaviour
{
    public class ItemObj
    {
        public Text TextName;
        public Image Bg;

        public ItemObj(UIViewBase view)
        {
            TextName   = view.GetCommon<Text>("TextName");
            Bg         = view.GetCommon<Image>("Bg");
        }
    }

    public class ViewObj
    {
        public ItemObj NPCItem0;
        public ItemObj NPCItem1;
        public ItemObj NPCItem2;
        public ItemObj NPCItem3;
        public ItemObj NPCItemC;
        public Text TextState;

        /// <summary>
        /// Holds only the four ring items; NPCItemC is the centre display and is never highlighted.
        /// </summary>
        public List<ItemObj> ListNPCItem;

        public ViewObj(UIViewBase view)
        {
            NPCItem0   = new ItemObj(view.GetCommon<UIViewBase>("NPCItem0"));
            NPCItem1   = new ItemObj(view.GetCommon<UIViewBase>("NPCItem1"));
            NPCItem2   = new ItemObj(view.GetCommon<UIViewBase>("NPCItem2"));
            NPCItem3   = new ItemObj(view.GetCommon<UIViewBase>("NPCItem3"));
            NPCItemC   = new ItemObj(view.GetCommon<UIViewBase>("NPCItemC"));

            ListNPCItem = new List<ItemObj>();
            ListNPCItem.Add(NPCItem0);
            ListNPCItem.Add(NPCItem1);
            ListNPCItem.Add(NPCItem2);
            ListNPCItem.Add(NPCItem3);

            TextState = view.GetCommon<Text>("TextState");
        }

    }

    private ViewObj             mViewObj;
    private List<ItemObj>       mListNPCItem;
    private System.Action       mCallBack;
    private int                 mCurIndex;
    /// <summary>
    /// Colour of the currently highlighted ring item.
    /// </summary>
    private Color mTurnColor = new Color(0.5529412f, 0.9647059f, 0.15686275f);

    public void Init(int diceNum, int curState, System.Action callBack)
    {
        mCallBack = callBack;
        UIRootMgr.Instance.SetRootInTopLobby(WinName.Window_ResourceMap, this.transform, false);
        this.gameObject.SetActive(true);

        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.gameObject.GetComponent<UIViewBase>());
        }

        mListNPCItem = mViewObj.ListNPCItem;

        // The centre shows "？" until the first highlight step replaces it.
        mViewObj.NPCItemC.TextName.text = "？";

        for (int i = 0; i < mListNPCItem.Count; i++)
        {
            mListNPCItem[i].Bg.color = Color.white;
        }

        string state = ResourceMapEvent.GetDesc(curState);
        // An empty state description is shown as "无".
        if (state.Length == 0)
        {
            state = "无";
        }

        mViewObj.TextState.text = string.Format("本次状态:{0}", state);

        TDebug.LogFormat("dice{0}", diceNum);

        // Stops any earlier run, so a second Init restarts the animation instead of running two
        // loops on the same items.
        this.StopAllCoroutines();

        StartCoroutine(RandomAnimation(diceNum));
    }

    private IEnumerator RandomAnimation(int endIndex)
    {
        yield return new WaitForSeconds(0.2f);

        ItemObj lastObj = null;

        mCurIndex = 0;

        // Two full laps plus endIndex steps. The last step lands on (length - 1) mod 4; for
        // example, diceNum 2 gives length 10 and ends on item 1.
        int length = mListNPCItem.Count * 2 + endIndex;

        for (int i = 0; i < length; i++)
        {
            // Mathf.Repeat wraps the step counter into 0 to 3.
            mCurIndex = (int)Mathf.Repeat(i, mListNPCItem.Count);

            mListNPCItem[mCurIndex].Bg.color     = mTurnColor;
            mViewObj.NPCItemC.TextName.text = mListNPCItem[mCurIndex].TextName.text;

            // The previous item is reset only after the new one is lit, so the final item stays
            // highlighted.
            if (lastObj != null)
            {
                lastObj.Bg.color                 = Color.white;
            }

            lastObj = mListNPCItem[mCurIndex];


            // Every step waits 0.09 s except the last three. Those wait 0.42 - remaining * 0.07,
            // which gives 0.21, 0.28 and 0.35 s as the remaining count drops from 3 to 1.
            if (length - i > 3)
            {
                yield return new WaitForSeconds(0.09f);
            }
            else
            {
                int detla = length - i;
                yield return new WaitForSeconds(Mathf.Max(0.42f - detla * 0.07f, 0.1f));
            }
        }

        // Holds the final result on screen for 0.5 s before hiding and calling back.
        yield return new WaitForSeconds(0.5f);

        this.gameObject.SetActive(false);

        if (mCallBack != null)
        {
            mCallBack();
        }
    }
}
