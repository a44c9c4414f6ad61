using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The sect tab for a player without a sect: the sects of the Sect table.
/// </summary>
public class Window_SectList : WindowBase
{
    private Text mTextTitle;
    private Text mTextSects;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mTextSects = mViewBase.GetCommon<Text>("TextSects");
        }
        OpenWin();
        mTextTitle.text = "宗门";
        var names = new List<string>();
        foreach (Sect sect in Sect.SectFetcher.GetAllSect())
        {
            names.Add(sect.Name);
        }
        mTextSects.text = string.Join("\n", names);
    }
}
