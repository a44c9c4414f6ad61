using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The life skill (recipes) tab of the cave hub: what is being made (ProduceAccessor), a row per
/// recipe with how many and the time left, and the recipes done.
/// </summary>
public class Window_Recipe : WindowBase
{
    public class ProduceObj : SmallViewObj
    {
        public Text TextName;
        public Text TextNum;
        public Text TextTime;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextNum = view.GetCommon<Text>("TextNum");
            TextTime = view.GetCommon<Text>("TextTime");
        }
    }

    public class ViewObj
    {
        public GameObject Part_ItemProduce;
        public Transform RootProduce;
        public Text TextFinish;
        public Text TextNull;

        public ViewObj(UIViewBase view)
        {
            Part_ItemProduce = view.GetCommon<GameObject>("Part_ItemProduce");
            RootProduce = view.GetCommon<Transform>("RootProduce");
            TextFinish = view.GetCommon<Text>("TextFinish");
            TextNull = view.GetCommon<Text>("TextNull");
        }
    }

    private ViewObj mViewObj;
    private List<ProduceObj> mProduceList;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        List<ProduceItem> produce = PlayerPrefsBridge.Instance.ProduceAccessor.ProduceList;
        mViewObj.TextNull.text = "暂无炼制";
        // The empty note shows only when nothing is being made.
        mViewObj.TextNull.gameObject.SetActive(produce.Count == 0);
        mProduceList = TAppUtility.Instance.AddViewInstantiate(mProduceList, mViewObj.Part_ItemProduce, mViewObj.RootProduce, produce.Count, true);
        for (int i = 0; i < produce.Count; i++)
        {
            mProduceList[i].TextName.text = Recipe.RecipeFetcher.GetRecipeByCopy(produce[i].RecipeID).Name;
            mProduceList[i].TextNum.text = string.Format("×{0}", produce[i].Num);
        }
        // The times are filled here as well, so the rows are not blank until Update first
        // refreshes them.
        FreshTime();
    }

    void Update()
    {
        // The countdowns are refreshed about every 30 frames, enough for a seconds display.
        if (Time.frameCount % 30 == 0)
        {
            FreshTime();
        }
    }

    private void FreshTime()
    {
        List<ProduceItem> produce = PlayerPrefsBridge.Instance.ProduceAccessor.ProduceList;
        // Rows are indexed by position in ProduceList, so the list must have the count OpenWindow
        // built the rows for.
        for (int i = 0; i < produce.Count; i++)
        {
            // FinishTime and the clock are in milliseconds: 65,000 ms left shows as 65 seconds.
            // Zero or less shows as done.
            long remainTime = produce[i].FinishTime - AppTimer.CurTimeStampMsSecond;
            mProduceList[i].TextTime.text = remainTime > 0 ? "剩余" + TUtility.TimeSecondsToDayStr_LCD((int)(remainTime / 1000)) : "已完成";
        }
        List<string> finished = PlayerPrefsBridge.Instance.ProduceAccessor.GetFinishRecipeList().ConvertAll(idx => Recipe.RecipeFetcher.GetRecipeByCopy(idx).Name);
        // The finished recipes' names are joined with 、. With none, the line is cleared.
        mViewObj.TextFinish.text = finished.Count > 0 ? "已完成：" + string.Join("、", finished) : string.Empty;
    }
}
