using UnityEngine.UI;

/// <summary>
/// A sect's map (its own members' map or the one open to visitors): the sect and the map's name.
/// </summary>
public class Window_SectMap : WindowBase
{
    private Text mTextSectName;
    private Text mTextMapName;
    private Button mBtnClose;

    public void OpenWindow(int mapIdx, Sect.SectType sectType)
    {
        if (mTextSectName == null)
        {
            mTextSectName = mViewBase.GetCommon<Text>("TextSectName");
            mTextMapName = mViewBase.GetCommon<Text>("TextMapName");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        Sect sect = Sect.SectFetcher.GetSectByCopy(sectType);
        MindTreeMap map = MindTreeMap.MindTreeMapFetcher.GetMindTreeMapByCopy(mapIdx);
        mTextSectName.text = sect != null ? sect.Name : string.Empty;
        mTextMapName.text = map != null ? map.Name : string.Empty;
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
