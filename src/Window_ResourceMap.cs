using UnityEngine.UI;

/// <summary>
/// A resource map entered from the map list: its name and description from the MapData table.
/// </summary>
public class Window_ResourceMap : WindowBase
{
    private Text mTextMapName;
    private Text mTextDesc;
    private Button mBtnClose;

    public void OpenWindow(int mapIdx)
    {
        if (mTextMapName == null)
        {
            mTextMapName = mViewBase.GetCommon<Text>("TextMapName");
            mTextDesc = mViewBase.GetCommon<Text>("TextDesc");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        MapData map = MapData.MapDataFetcher.GetMapDataByCopy(mapIdx);
        mTextMapName.text = map != null ? map.Name : string.Empty;
        mTextDesc.text = map != null ? LobbyDialogue.RemoveN(map.Desc) : string.Empty;
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
