using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The disciples tab of the sect hub: the disciple in development (ChildDevelopAccessor: its step,
/// the current event, birth, fate and disposition, proms, the events met with their results, the
/// day's developments) and a row per disciple of ChildAccessor; a row opens its details.
/// </summary>
public class Window_Child : WindowBase
{
    public class ChildObj : SmallViewObj
    {
        public Text TextName;
        public Button BtnChild;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            BtnChild = view.GetCommon<Button>("BtnChild");
        }
    }

    public class EventObj : SmallViewObj
    {
        public Text TextEvent;
        public Text TextResult;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextEvent = view.GetCommon<Text>("TextEvent");
            TextResult = view.GetCommon<Text>("TextResult");
        }
    }

    public class ViewObj
    {
        public Text TextDevelopChild;
        public Text TextStep;
        public Text TextCurEvent;
        public Text TextBirth;
        public Text TextFate;
        public Text TextDisposition;
        public Text TextProm;
        public Text TextDevelopNum;
        public Text TextObtainSpell;
        public Text TextRefreshTime;
        public Transform RootEvent;
        public GameObject Part_ItemEvent;
        public GameObject Part_ItemChild;
        public Transform RootChild;
        public Text TextNull;

        public ViewObj(UIViewBase view)
        {
            TextDevelopChild = view.GetCommon<Text>("TextDevelopChild");
            TextStep = view.GetCommon<Text>("TextStep");
            TextCurEvent = view.GetCommon<Text>("TextCurEvent");
            TextBirth = view.GetCommon<Text>("TextBirth");
            TextFate = view.GetCommon<Text>("TextFate");
            TextDisposition = view.GetCommon<Text>("TextDisposition");
            TextProm = view.GetCommon<Text>("TextProm");
            TextDevelopNum = view.GetCommon<Text>("TextDevelopNum");
            TextObtainSpell = view.GetCommon<Text>("TextObtainSpell");
            TextRefreshTime = view.GetCommon<Text>("TextRefreshTime");
            RootEvent = view.GetCommon<Transform>("RootEvent");
            Part_ItemEvent = view.GetCommon<GameObject>("Part_ItemEvent");
            Part_ItemChild = view.GetCommon<GameObject>("Part_ItemChild");
            RootChild = view.GetCommon<Transform>("RootChild");
            TextNull = view.GetCommon<Text>("TextNull");
        }
    }

    /// <summary>
    /// This array is indexed by (int)develop.OverType, so its order must follow the OverType
    /// values. Its four entries cover values 0 to 3.
    /// </summary>
    private static readonly string[] OverNames = { "培养中", "已陨落", "待结算", "已结算" };

    private ViewObj mViewObj;
    private List<EventObj> mEventList;
    private List<ChildObj> mChildList;

    public void OpenWindow()
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        InitDevelop(PlayerPrefsBridge.Instance.ChildDevelopAccessor);

        // The dictionary is copied into a list so rows can be filled by position. Row order
        // follows the dictionary's enumeration.
        var children = new List<KeyValuePair<int, ChildData>>(PlayerPrefsBridge.Instance.ChildAccessor.ChildDic);
        mViewObj.TextNull.text = "暂无弟子";
        // TextNull shows only when there are no disciples.
        mViewObj.TextNull.gameObject.SetActive(children.Count == 0);
        // The loop below relies on the returned list holding at least children.Count rows.
        mChildList = TAppUtility.Instance.AddViewInstantiate(mChildList, mViewObj.Part_ItemChild, mViewObj.RootChild, children.Count, true);
        for (int i = 0; i < children.Count; i++)
        {
            // childIdx is declared inside the loop body, so each click closure keeps its own
            // disciple and not the last one.
            int childIdx = children[i].Key;
            mChildList[i].TextName.text = children[i].Value.Name;
            UIExtend.SetOnAduioClick(mChildList[i].BtnChild, () =>
            {
                // The sect hub is looked up at click time, because this tab lives inside it.
                UIRootMgr.Instance.GetOpenWindow<WindowBig_Sect>(WinName.WindowBig_Sect).OpenChildInfoWindow(childIdx);
            });
        }
    }

    private void InitDevelop(ChildDevelopAccessor develop)
    {
        // A ChildIdx of 0 means no disciple is in development. The name then reads "无" and the
        // step total is 0. Otherwise step 3 of a child with StepCount 8 reads "<state> 3/8".
        Child child = develop.ChildIdx > 0 ? Child.ChildFetcher.GetChildByCopy(develop.ChildIdx) : null;
        mViewObj.TextDevelopChild.text = string.Format("培养弟子:{0}", child != null ? child.Name : "无");
        mViewObj.TextStep.text = string.Format("{0} {1}/{2}", OverNames[(int)develop.OverType], develop.Step, child != null ? child.StepCount : 0);
        // A CurEventIdx of 0 or below reads "当前事件:无".
        ChildEvent curEvent = develop.CurEventIdx > 0 ? ChildEvent.ChildEventFetcher.GetChildEventByCopy(develop.CurEventIdx) : null;
        mViewObj.TextCurEvent.text = curEvent != null ? string.Format("当前事件:{0} {1}", curEvent.Name, curEvent.Desc) : "当前事件:无";
        mViewObj.TextBirth.text = "出身:" + ResultName(develop.BirthIdx);
        mViewObj.TextFate.text = "奇遇:" + ResultName(develop.FateIdx);
        mViewObj.TextDisposition.text = "性情:" + ResultName(develop.DispostionIdx);
        var proms = new List<string>();
        // Proms are listed in getPomDic's enumeration order as name plus formatted value, and are
        // joined with spaces.
        foreach (KeyValuePair<PromType, int> prom in develop.getPomDic())
        {
            proms.Add(TUtility.TryGetAttrTypeStr(prom.Key) + TUtility.TryGetValOfAttr(prom.Key, prom.Value));
        }
        mViewObj.TextProm.text = string.Join(" ", proms);
        mViewObj.TextDevelopNum.text = string.Format("今日培养:{0}次", develop.DevelopNum);
        mViewObj.TextObtainSpell.text = string.Format("领悟功法:{0}", develop.ObtainSpellNum);
        mViewObj.TextRefreshTime.text = string.Format("刷新时间:{0:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(develop.NextRefreshTime));

        // There is one row per event. ResultList and SuccessList may be shorter than EventList. A
        // row past ResultList gets an empty result. A row past SuccessList counts as lost and
        // shows LoseDesc.
        mEventList = TAppUtility.Instance.AddViewInstantiate(mEventList, mViewObj.Part_ItemEvent, mViewObj.RootEvent, develop.EventList.Count, true);
        for (int i = 0; i < develop.EventList.Count; i++)
        {
            mEventList[i].TextEvent.text = ChildEvent.ChildEventFetcher.GetChildEventByCopy(develop.EventList[i]).Name;
            ChildResult result = i < develop.ResultList.Count ? ChildResult.ChildResultFetcher.GetChildResultByCopy(develop.ResultList[i]) : null;
            bool success = i < develop.SuccessList.Count && develop.SuccessList[i];
            mEventList[i].TextResult.text = result != null ? string.Format("{0}:{1}", result.Name, success ? result.WinDesc : result.LoseDesc) : string.Empty;
        }
    }

    /// <summary>
    /// An index of 0 or below, or a missing result, reads "未定".
    /// </summary>
    private static string ResultName(int resultIdx)
    {
        ChildResult result = resultIdx > 0 ? ChildResult.ChildResultFetcher.GetChildResultByCopy(resultIdx) : null;
        return result != null ? result.Name : "未定";
    }
}
