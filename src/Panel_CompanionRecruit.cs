/*
 * Drives a companion panel with two views: a "Recruit" list of candidate buttons, and a "Contrast"
 * view that sets one companion's attributes beside the player's own. InitRecuritInfo fills the
 * list. A companion the player already has sends a look-only visit request at once, and the reply
 * opens the comparison. An unmet companion is only highlighted, and the shared BtnCompanion is
 * armed to recruit it. Every confirm, cancel or look goes through BtnEvt_VisitSelect, which
 * registers a one-shot reply handler, sets the loading flag and sends the request. A non-look
 * reply runs the stored onRecruit callback. InitPanel must run first, because every other method
 * reads mViewObj.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class Panel_CompanionRecruit
{
    /// <summary>
    /// Looks up all named widgets of the panel once, in the constructor.
    /// </summary>
    public class ViewObj
    {
        public GameObject Recruit;
        public GameObject Contrast;
        public TextButton BtnCompanion;
        public GameObject Part_ItemCompanion;
        public RectTransform Grid;
        public Text TextDesc0;
        public Text TextDesc1;
        public Text TextDesc2;
        public Text TextCompanionName;
        public TextButton BtnCancel;
        public GameObject Part_ItemBuildingLevel;
        public RectTransform PanelAttr;
        public TextButton BtnOk;

        public List<Text> TextDescList = new List<Text>();

        public ViewObj(UIViewBase view)
        {
            if (Recruit != null)
                return;

            Recruit = view.GetCommon<GameObject>("Recruit");
            Contrast = view.GetCommon<GameObject>("Contrast");
            BtnCompanion = view.GetCommon<TextButton>("BtnCompanion");
            Part_ItemCompanion = view.GetCommon<GameObject>("Part_ItemCompanion");
            Grid = view.GetCommon<RectTransform>("Grid");
            TextDesc0 = view.GetCommon<Text>("TextDesc0");
            TextDesc1 = view.GetCommon<Text>("TextDesc1");
            TextDesc2 = view.GetCommon<Text>("TextDesc2");
            TextCompanionName = view.GetCommon<Text>("TextCompanionName");
            BtnCancel = view.GetCommon<TextButton>("BtnCancel");
            Part_ItemBuildingLevel = view.GetCommon<GameObject>("Part_ItemBuildingLevel");
            PanelAttr = view.GetCommon<RectTransform>("PanelAttr");
            BtnOk = view.GetCommon<TextButton>("BtnOk");
            // The fixed order lets InitRecuritInfo write row i's status into TextDescList[i], so
            // only the first three companions get a status line.
            TextDescList = new List<Text> { TextDesc0, TextDesc1, TextDesc2 };
        }
    }

    public class TextObj : SmallViewObj
    {
        public Text Text;

        public override void Init(UIViewBase view)
        {
            if (View != null)
                return;

            base.Init(view);

            // The row's text is looked up under "Part_ItemBuildingLevel", the same name as the
            // template that OpenVisitContrast clones these rows from.
            Text = view.GetCommon<Text>("Part_ItemBuildingLevel");
        }
    }

    public class CompanionObj : SmallViewObj
    {
        public TextButton BtnCompanion;

        public override void Init(UIViewBase view)
        {
            if (View != null)
                return;

            base.Init(view);

            BtnCompanion = view.GetCommon<TextButton>("BtnCompanion");
        }
    }

    /// <summary>
    /// Built only by InitPanel and null until then, so the other public methods must not run before
    /// it.
    /// </summary>
    ViewObj mViewObj;
    /// <summary>
    /// Run when a non-look visit reply arrives; each InitRecuritInfo or InitRecruitInfo call
    /// replaces it.
    /// </summary>
    Action mOnRecruit;

    /// <summary>
    /// Pooled attribute rows for the comparison view, reused across OpenVisitContrast calls.
    /// </summary>
    List<TextObj> mTextObjs = new List<TextObj>();
    List<CompanionObj> mCompanionObjs = new List<CompanionObj>();
    List<CompanionData> mCompanionDatas = new List<CompanionData>();

    public Panel_CompanionRecruit()
    {
    }

    public void InitPanel(UIViewBase view)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(view);
        }

    }

    /// <summary>
    /// The confirm button starts disabled and grey, and stays so until an unmet companion is
    /// clicked.
    /// </summary>
    public void InitRecuritInfo(List<CompanionData> companionDatas, Action onRecruit)
    {
        mOnRecruit = onRecruit;

        mViewObj.BtnCompanion.enabled = false;
        mViewObj.BtnCompanion.TextBtn.color = Color.gray;

        mViewObj.Recruit.SetActive(true);
        mViewObj.Contrast.SetActive(false);

        mCompanionDatas = companionDatas;

        if (mCompanionObjs == null)
            mCompanionObjs = new List<CompanionObj>();

        var accesor = PlayerPrefsBridge.Instance.CompanionAccessor;
        // The returned list replaces the pool, and the loop below indexes it once per companion,
        // so it must hold at least companionDatas.Count rows.
        mCompanionObjs = TAppUtility.Instance.AddViewInstantiate(mCompanionObjs, mViewObj.Part_ItemCompanion, mViewObj.Grid.transform, companionDatas.Count);

        Hero.Sex sex = PlayerPrefsBridge.Instance.PlayerData.Sex;
        for (int i = 0; i < mCompanionDatas.Count; i++)
        {
            bool have = accesor.HaveCompanion(mCompanionDatas[i].Companion.Idx);

            mCompanionObjs[i].BtnCompanion.TextBtn.text = accesor.GetRecruitCompanionName(mCompanionDatas[i].Companion.Idx, sex);
            // Copied into locals declared inside the loop body so each click closure keeps this
            // row's values; capturing i itself would give every closure the final loop value.
            int tempIdx = mCompanionDatas[i].Companion.Idx;
            int index = i;

            // Known companions send a look-only request right away (isJustLook true). Unknown ones
            // only change local selection until the confirm button is pressed.
            if (have)
            {
                UIExtend.SetOnAduioClick(mCompanionObjs[i].BtnCompanion, () =>
                {
                    BtnEvt_VisitSelect(tempIdx, true);
                });
            }
            else
            {
                UIExtend.SetOnAduioClick(mCompanionObjs[i].BtnCompanion, () =>
                {
                    BtnEvt_SelectBtn(index);
                    BtnEvt_SelectCompanion(tempIdx);
                });
            }

            // TextDescList holds three entries, so rows from the fourth on get no status text.
            if (i < mViewObj.TextDescList.Count)
            {
                mViewObj.TextDescList[i].text = have ? "可重置资质" : "未结识";
                mViewObj.TextDescList[i].gameObject.SetActive(true);
            }
        }

        if (companionDatas.Count > 0)
        {
            // -1 matches no row index, so every row is enabled and white, which clears a highlight
            // left from an earlier call.
            BtnEvt_SelectBtn(-1);
        }
    }

    /// <summary>
    /// Skips the list and opens the comparison view straight away for the given companion index.
    /// </summary>
    public void InitRecruitInfo(int companionIdx, Action onRecruit)
    {
        mOnRecruit = onRecruit;

        OpenVisitContrast(companionIdx);
    }

    /// <summary>
    /// Arms the shared confirm button: once it is white and enabled, its click sends a non-look
    /// visit for idx, and the reply then runs mOnRecruit.
    /// </summary>
    public void BtnEvt_SelectCompanion(int idx)
    {
        mViewObj.BtnCompanion.enabled = true;
        mViewObj.BtnCompanion.TextBtn.color = Color.white;

        int tempIdx = idx;
        UIExtend.SetOnAduioClick(mViewObj.BtnCompanion, () =>
        {
            BtnEvt_VisitSelect(tempIdx, false);
        });
    }

    /// <summary>
    /// Marks one row as selected: that row gets the tab colour and is disabled so it can't be
    /// clicked again, and every other row is enabled and white. With index 1 of three rows, row 1
    /// is disabled and rows 0 and 2 are enabled.
    /// </summary>
    void BtnEvt_SelectBtn(int index)
    {
        for (int i = 0; i < mCompanionObjs.Count; i++)
        {
            mCompanionObjs[i].BtnCompanion.enabled = index != i;
            mCompanionObjs[i].BtnCompanion.image.color = index == i ? TUtility.Color_Tab_Select : Color.white;
        }
    }

    public void OpenVisitContrast(int idx)
    {
        mViewObj.Recruit.SetActive(false);
        mViewObj.Contrast.SetActive(true);

        // BtnCompanion belongs to the list view, so it is disarmed here and shows unarmed if the
        // list is reopened.
        mViewObj.BtnCompanion.enabled = false;
        mViewObj.BtnCompanion.TextBtn.color = Color.gray;

        int tempIdx = idx;
        UIExtend.SetOnAduioClick(mViewObj.BtnOk, () =>
        {
            BtnEvt_VisitSelect(tempIdx, false);
        });
        // Cancel also sends a non-look request, with idx -1, so its reply runs mOnRecruit just as
        // a confirm does.
        UIExtend.SetOnAduioClick(mViewObj.BtnCancel, () =>
        {
            BtnEvt_VisitSelect(-1, false);
        });

        var accesor = PlayerPrefsBridge.Instance.CompanionAccessor;
        // The other companion is found through accessor.RecruitSelectIdx, not through idx; idx is
        // used only by the OK button. If either lookup returns null, the name and attribute rows
        // keep whatever they showed before.
        CompanionData selfCompanion = accesor.GetRecruitSelectCompanionData();
        CompanionData otherCompanion = accesor.GetCompanionData(accesor.RecruitSelectIdx);
        if (selfCompanion != null && otherCompanion != null)
        {
            mViewObj.TextCompanionName.text = otherCompanion.GetCompanionName();
            // step holds attribute type ids, and its length sets the number of rows; the values
            // come from each companion's AttArray at the same position.
            var step = otherCompanion.Companion.Attribute;
            var otherAttrVal = otherCompanion.AttArray;
            var selfAttrVal = selfCompanion.AttArray;

            if (mTextObjs == null)
                mTextObjs = new List<TextObj>();

            mTextObjs = TAppUtility.Instance.AddViewInstantiate(mTextObjs, mViewObj.Part_ItemBuildingLevel, mViewObj.PanelAttr.transform, step.Length);

            for (int i = 0; i < step.Length; i++)
            {
                // A row whose position is past either value array is blanked instead of compared.
                if (i < otherAttrVal.Length && i < selfAttrVal.Length)
                {
                    // The colour marks the player's own value in brackets: dark red when the other
                    // companion is higher, dark green when it is lower, black when they are equal.
                    var color = "000000";
                    if (otherAttrVal[i] > selfAttrVal[i])
                    {
                        color = "BA0000";
                    }
                    else if (otherAttrVal[i] < selfAttrVal[i])
                    {
                        color = "004B06";
                    }
                    // Shows "type:other(self)", with the self value wrapped in a rich-text colour
                    // tag; both values are formatted to two decimals after ToFloat_10000.
                    mTextObjs[i].Text.text = string.Format("{0}:{1}(<color=#{3}>{2}</color>)", TUtility.TryGetAttrTypeStr((PromType)step[i]), otherAttrVal[i].ToFloat_10000().ToString("f2"), selfAttrVal[i].ToFloat_10000().ToString("f2"), color);
                }
                else
                {
                    mTextObjs[i].Text.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// The handler sets itself to null on the first reply, so it runs once per request, and it
    /// clears the loading flag that is set just before sending.
    /// </summary>
    void BtnEvt_VisitSelect(int idx, bool isJustLook)
    {
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.CompanionVisitSelect, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.CompanionVisitSelect, null);

            if (!isJustLook)
            {
                if (mOnRecruit != null)
                {
                    mOnRecruit();
                }
            }
            else
            {
                // After a look-only reply, a RecruitSelectIdx of 0 or less counts as failure and
                // shows a message instead of the comparison.
                int otherCompanionIdx = PlayerPrefsBridge.Instance.CompanionAccessor.RecruitSelectIdx;
                if (otherCompanionIdx > 0)
                {
                    OpenVisitContrast(otherCompanionIdx);
                }
                else
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("查看道侣信息失败", Color.black);
                }
            }
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionVisitSelect(idx, isJustLook));
    }
}
