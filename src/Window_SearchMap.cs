using UnityEngine.UI;

/// <summary>
/// The treasure search of the festival: the searches left, from FestivityAccessor.
/// </summary>
public class Window_SearchMap : WindowBase
{
    private Text mTextNum;

    public void OpenWindow()
    {
        if (mTextNum == null)
        {
            mTextNum = mViewBase.GetCommon<Text>("TextNum");
        }
        OpenWin();
        mTextNum.text = string.Format("剩余寻宝次数:{0}", PlayerPrefsBridge.Instance.FestivityAccessor.SearchMapNum);
    }
}
