/// <summary>
/// 境界上限
/// </summary>
public class Window_LevelLimit : WindowBase
{
    private ViewObj mViewObj;

    /// <summary>
    /// OpenWin runs before the view lookups are built. The lookups are cached across openings.
    /// </summary>
    public void OpenWindow()
    {
        OpenWin();

        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        Init();
    }

    void Init()
    {
        mViewObj.BtnExit.SetOnAduioClick(() =>
        {
            CloseWindow();
        });

        LevelLimitAccessor accessor = PlayerPrefsBridge.Instance.LevelLimitAccessor;

        LevelLimit limit = null;
        // A LimitIdx of 0 or less means there is no limit, so no table lookup is made.
        if (accessor.LimitIdx > 0)
        {
            limit = LevelLimit.LevelLimitFetcher.GetLevelLimitByCopy(accessor.LimitIdx);
        }

        if (limit == null)
        {
            mViewObj.TextLimitLevel.text = "当前境界上限：无";
            // This early return leaves the condition, time and description texts unchanged from
            // any earlier opening.
            return;
        }

        HeroLevelUp curHeroLevelUp = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(limit.Level);
        HeroLevelUp openConditionHeroLevelUp = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(limit.OpenLevel);

        // 境界设置
        mViewObj.TextLimitLevel.text = string.Format("当前境界上限：{0}（{1}级）",
                                                    curHeroLevelUp.Name,
                                                    limit.Level);

        // 解禁启动条件
        if (accessor.IsLimitStart)
        {
            mViewObj.TextCondition.text = string.Format("解禁启动条件：1名修士达到{0}（{1}级）", openConditionHeroLevelUp.Name, openConditionHeroLevelUp.Level);

            // Remaining time in milliseconds, clamped so a passed deadline counts as 0.
            long allTime = System.Math.Max(0, accessor.CancelLimitTime - AppTimer.CurTimeStampMsSecond);
            // The divisions treat the converted value as seconds. Example: 30 hours left is 108000
            // s, which gives day = 1, and the label shows 2 days.
            int day = (allTime.ToInt_1000() / 60 / 60 / 24);

            if (day <= 0)
            {
                // Partial hours round up. Example: 5.5 hours left is 19800 s, which gives 5, then
                // 6 hours. Time already passed shows 1 hour.
                long hour = (allTime.ToInt_1000() / 60 / 60 % 24) + 1;
                mViewObj.TextLimitTime.text = string.Format("解禁剩余时间：{0}小时", hour);
            }
            else
            {
                mViewObj.TextLimitTime.text = string.Format("解禁剩余时间：{0}天", day + 1);
            }
        }
        else
        {
            mViewObj.TextCondition.text = string.Format("解禁启动条件：1名修士达到{0}（{1}级）", openConditionHeroLevelUp.Name, openConditionHeroLevelUp.Level);
            mViewObj.TextLimitTime.text = "解禁剩余时间：未开启";
        }

        // 开启时间为-1没有开启解禁
        if (accessor.CancelLimitTime == -1)
        {
            // This check runs after the branch above, so it overwrites both texts set there even
            // when IsLimitStart is true.
            mViewObj.TextCondition.text = "解禁启动条件：未开启";
            mViewObj.TextLimitTime.text = "解禁剩余时间：未开启";
            mViewObj.TextRoleNum.text = string.Empty;
            mViewObj.TextDecTime.text = string.Empty;
        }
        else
        {
            mViewObj.TextRoleNum.text = string.Format("　　达到{0}（{1}级）的修士将自动参与解禁行动，当前已有{2}位修士参与。", openConditionHeroLevelUp.Name, openConditionHeroLevelUp.Level, accessor.LimitRoleNum);
            // The converted values are read as seconds. Example: a DescTime of 7200 shows 2 hours,
            // and a MinTime of 259200 shows 3 days.
            mViewObj.TextDecTime.text = string.Format("　　每位参与解禁行动的修士可以减少解禁剩余时间{0}小时，最多将解禁剩余时间减少至{1}天。", (limit.DescTime.ToFloat_1000() / 60f / 60f), (limit.MinTime.ToInt_1000() / 60 / 60 / 24));
        }
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }

    public class ViewObj
    {
        public UnityEngine.UI.Text TextLimitTime;
        public UnityEngine.UI.Text TextLimitLevel;
        public UnityEngine.UI.Button BtnExit;
        public UnityEngine.UI.Text TextRoleNum;
        public UnityEngine.UI.Text TextDecTime;
        public UnityEngine.UI.Text TextCondition;

        public ViewObj(UIViewBase view)
        {
            this.TextLimitTime = view.GetCommon<UnityEngine.UI.Text>("TextLimitTime");
            this.TextLimitLevel = view.GetCommon<UnityEngine.UI.Text>("TextLimitLevel");
            this.BtnExit = view.GetCommon<UnityEngine.UI.Button>("BtnExit");
            this.TextRoleNum = view.GetCommon<UnityEngine.UI.Text>("TextRoleNum");
            this.TextDecTime = view.GetCommon<UnityEngine.UI.Text>("TextDecTime");
            this.TextCondition = view.GetCommon<UnityEngine.UI.Text>("TextCondition");
        }
    }
}
