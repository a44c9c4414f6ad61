/*
 * Keeps a hero's attribute bonuses in two parts, flat amounts and percentages, and sends each
 * added bonus or merged bonus set to the matching part.
 */
using UnityEngine;

public class HeroAttach
{
    #region 字段
    //普通附加
    private HeroAttachNum mNumAttach;
    //百分比附加
    private HeroAttachPct mPctAttach;
    #endregion


    public HeroAttach()
    {
        mNumAttach = new HeroAttachNum();
        mPctAttach = new HeroAttachPct();
    }

    public HeroAttachNum NumAttach
    {
        get { return mNumAttach; }
    }

    public HeroAttachPct PctAttach
    {
        get { return mPctAttach; }
    }

    #region method

    /// <summary>
    /// isPct picks the store, so the same PromType can hold both a flat bonus and a percentage
    /// bonus.
    /// </summary>
    public void Attach(PromType ty, int num, bool isPct)
    {
        if (isPct)
        {
            mPctAttach.Attach(ty, num);
        }
        else
        {
            mNumAttach.Attach(ty, num);
        }
    }

    /// <summary>
    /// Merges both parts of another set into this one; isAdd is passed unchanged to each part.
    /// </summary>
    public void Combine(HeroAttach attach, bool isAdd = true)
    {
        mNumAttach.Combine(attach.mNumAttach, isAdd);
        mPctAttach.Combine(attach.mPctAttach, isAdd);
    }
    #endregion
}
