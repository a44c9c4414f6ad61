/*
 * Shows the player's sage rank, sage points and the stats of the level those points reach, plus a
 * scrolling list of level rewards. Init fills the header, then InitReward loads the claimed level,
 * the one claimable level and the reward list, and restarts the scroller. The scroller callback
 * FreshScrollItem binds a row to an index and marks it claimed, claimable or locked. Claiming
 * sends a request, and the reply reruns InitReward so the row states are recomputed.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Window_WorldSageReward : WindowBase
{
    private ViewObj mViewObj = null;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        Init();
    }

    /// <summary>
    /// Latest row object bound to each list index; cleared whenever the list is rebuilt.
    /// </summary>
    Dictionary<int, RewardObj> mRewardObjDic = new Dictionary<int, RewardObj>();
    List<SageLevel> mSageLevels = new List<SageLevel>();
    /// <summary>
    /// Shared buffer handed to every row for joining its reward text; each row clears it before
    /// use.
    /// </summary>
    StringBuilder mStringBuilder = new StringBuilder();
    /// <summary>
    /// Claimed-level sort from the accessor; levels with a sort at or below it show as claimed.
    /// </summary>
    int mRewardedSort = 0;
    /// <summary>
    /// The level whose reward can be claimed now, or null when there is none.
    /// </summary>
    SageLevel mCurCanRewardedSageLevel = null;

    private void Init()
    {
        int rank = PlayerPrefsBridge.Instance.WorldCreatorAccessor.SagePointRank;
        int sageExp = PlayerPrefsBridge.Instance.PlayerData.SagePoint;
        // A non-negative rank is zero-based and shown plus one, so 0 shows 1; a negative rank
        // shows 999+.
        mViewObj.TextRank.text = string.Format("圣域排名：{0}", rank >= 0 ? (rank + 1).ToString() : "999+");
        mViewObj.TextSageExp.text = string.Format("圣域之力：{0}", sageExp);

        // The level is looked up from the sage point total, and its stats fill the four stat
        // labels.
        SageLevel sageLevel = SageLevel.SageLevelFetcher.GetSageLevelByCopy(sageExp);
        mViewObj.TextHp.text = string.Format("生命：{0}", sageLevel.Hp);
        mViewObj.TextAttack.text = string.Format("攻击：{0}", sageLevel.Attack);
        mViewObj.TextPhyDef.text = string.Format("物防：{0}", sageLevel.DefPhysical);
        mViewObj.TextMagicDef.text = string.Format("法防：{0}", sageLevel.DefMagic);
        mViewObj.BtnQA.SetOnAduioClick(() =>
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_sage_level");
        });
        InitReward();
    }

    private void InitReward()
    {
        int sageExp = PlayerPrefsBridge.Instance.PlayerData.SagePoint;
        SageLevel sageLevel = SageLevel.SageLevelFetcher.GetSageLevelByCopy(sageExp);
        mRewardedSort = PlayerPrefsBridge.Instance.WorldCreatorAccessor.SageLevelRewardedLevel;
        // Chosen from the claimed sort and the sort of the level reached; FreshScrollItem compares
        // each row's Sort against it.
        mCurCanRewardedSageLevel = SageLevel.SageLevelFetcher.GetCanRewarderSageLevelNoCopy(mRewardedSort, sageLevel.Sort);
        mSageLevels = SageLevel.SageLevelFetcher.GetSageLevelRewardAllNoCopy();
        // Cleared before the scroller restarts, so no entry from the previous list remains.
        mRewardObjDic.Clear();
        mViewObj.Scroller.Init(index =>
        {
            FreshScrollItem(index);
        }, mSageLevels.Count
            );
    }

    public void FreshScrollItem(int index)
    {
        // An out-of-range index or a null entry is logged, and no row is bound.
        if (index >= mSageLevels.Count || mSageLevels[index] == null)
        {
            TDebug.LogError(string.Format("Item不存在；index:{0}", index));
            return;
        }
        RewardObj RewardObj;
        // A row from the scroller's unused queue is reused when one is available; otherwise a new
        // one is instantiated from the row template under the scroller content.
        if (mViewObj.Scroller._unUsedQueue.Count > 0)
        {
            RewardObj = (RewardObj)mViewObj.Scroller._unUsedQueue.Dequeue();
        }
        else
        {
            RewardObj = new RewardObj();
            RewardObj.Init(mViewObj.Scroller.GetNewObj(mViewObj.Scroller._content, mViewObj.Part_ItemSageReward));
        }
        RewardObj.Scroller = mViewObj.Scroller;
        RewardObj.Index = index;
        mViewObj.Scroller._itemList.Add(RewardObj);
        SageLevel sageLevel = mSageLevels[index];
        int state = 0;
        // Example: claimed sort 3 and claimable sort 4 give state 2 for sort 3, 1 for sort 4 and 0
        // for sort 5. The claimed check comes first, so a level at or below the claimed sort shows
        // as claimed.
        if (sageLevel.Sort <= mRewardedSort)
        {
            state = 2;
        }
        else if (mCurCanRewardedSageLevel != null && mCurCanRewardedSageLevel.Sort == sageLevel.Sort)
        {
            state = 1;
        }
        RewardObj.InitItem(mStringBuilder, sageLevel, state, PlayerPrefsBridge.Instance.PlayerData.MySect);
        int sort = sageLevel.Sort;
        // The click sends this row's level sort with the claim request.
        RewardObj.BtnGetReward.SetOnAduioClick(() => BtnEvt_GetReward(sort));
        if (!mRewardObjDic.ContainsKey(index))
        {
            mRewardObjDic.Add(index, RewardObj);
        }
        else
        {
            mRewardObjDic[index] = RewardObj;
        }
    }

    private void BtnEvt_GetReward(int sort)
    {
        RegisterNetCodeHandler(NetCode_S.CreatorSageLevelReward, (ios) =>
         {
             UIRootMgr.Instance.IsLoading = false;
             NetPacket.S2C_CreatorSageLevelReward packet = MessageBridge.Instance.S2C_CreatorSageLevelReward(ios);
             LobbySceneMainUIMgr.Instance.ShowDropInfo(packet.Drops, string.Empty);
             // InitReward reloads the claimed and claimable levels and restarts the scroller, so
             // each row is rebound; the header labels are left as they were.
             InitReward();
         });

        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CreatorSageLevelReward(sort));
    }

    public class RewardObj : ItemIndexObj
    {
        public Text TextLevel;
        public Text TextReward;
        public TextButton BtnGetReward;
        public Text TextGot;
        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextReward = view.GetCommon<Text>("TextReward");
            BtnGetReward = view.GetCommon<TextButton>("BtnGetReward");
            TextGot = view.GetCommon<Text>("TextGot");
        }

        public void InitItem(StringBuilder builder, SageLevel sageLevel, int state, Sect.SectType sect)
        {
            TextLevel.text = sageLevel.Name;
            var dropInfoList = Loot.GetGoodsListString(sageLevel.GetLootIdBySect((int)sect));
            // The shared builder is emptied first because it still holds the previous row's text.
            builder.Remove(0, builder.Length);
            // Rewards are joined with two spaces, so A, B and C become "A  B  C"; an empty list
            // leaves the label empty.
            for (int i = 0; i < dropInfoList.Count; i++)
            {
                if (i == 0) builder.Append(dropInfoList[i]);
                else builder.AppendFormat("  {0}", dropInfoList[i]);
            }
            TextReward.text = builder.ToString();
            // State 2 swaps the button for the claimed label; 0 shows a disabled grey button and 1
            // an enabled white one. Any other value shows the button without changing its text or
            // enabled state.
            switch (state)
            {
                case 2:
                    BtnGetReward.gameObject.SetActive(false);
                    TextGot.gameObject.SetActive(true);
                    break;
                default:
                    BtnGetReward.gameObject.SetActive(true);
                    TextGot.gameObject.SetActive(false);
                    if (state == 0)
                    {
                        BtnGetReward.TextBtn.text = "领取";
                        BtnGetReward.enabled = false;
                        BtnGetReward.TextBtn.color = Color.grey;
                    }
                    else if (state == 1)
                    {
                        BtnGetReward.TextBtn.text = "可领取";
                        BtnGetReward.enabled = true;
                        BtnGetReward.TextBtn.color = Color.white;
                    }
                    break;
            }
        }
    }

    public class ViewObj
    {
        public GameObject Part_ItemSageReward;
        public Text TextRank;
        public Text TextSageExp;
        public Text TextHp;
        public Text TextAttack;
        public Text TextPhyDef;
        public Text TextMagicDef;
        public UIScroller Scroller;
        public Button BtnQA;

        public ViewObj(UIViewBase view)
        {
            if (Part_ItemSageReward != null) return;
            Part_ItemSageReward = view.GetCommon<GameObject>("Part_ItemSageReward");
            TextRank = view.GetCommon<Text>("TextRank");
            TextSageExp = view.GetCommon<Text>("TextSageExp");
            TextHp = view.GetCommon<Text>("TextHp");
            TextAttack = view.GetCommon<Text>("TextAttack");
            TextPhyDef = view.GetCommon<Text>("TextPhyDef");
            TextMagicDef = view.GetCommon<Text>("TextMagicDef");
            Scroller = view.GetCommon<UIScroller>("Scroller");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }
}
