using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The godhood window of the cave: the god position the role holds and how many hold each
/// position, from GodhoodAccessor.
/// </summary>
public class Window_Godhood : WindowBase
{
    private Text mTextGodhood;
    private Text mTextGodNums;
    private Button mBtnClose;

    public void OpenWindow()
    {
        if (mTextGodhood == null)
        {
            mTextGodhood = mViewBase.GetCommon<Text>("TextGodhood");
            mTextGodNums = mViewBase.GetCommon<Text>("TextGodNums");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        mTextGodhood.text = string.Format("当前神位:{0}", God.GetGodhoodName(PlayerPrefsBridge.Instance.PlayerData.Godhood));
        var lines = new List<string>();
        foreach (KeyValuePair<int, int> pair in PlayerPrefsBridge.Instance.GodhoodAccessor.GodhoodNums)
        {
            God god = God.GodFetcher.GetGodByCopy(pair.Key);
            lines.Add(string.Format("{0}({1}) {2}/{3}", god.Name, god.LevelName, pair.Value, god.TotalNum));
        }
        mTextGodNums.text = string.Join("\n", lines);
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
