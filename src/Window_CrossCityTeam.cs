/*
 * Lists the team slots of one cross-server city for the local player's side and keeps them current
 * while the window is open. Init reads the map of the current server and asks CrossAccessor
 * whether that server attacks or defends the city. It then takes the team count from AtkTeam or
 * DefTeam and fills that many Panel_CrossCityTeam rows. A snapshot handler, registered in
 * OpenWindow and removed in CloseWindow, reruns Init for the same city and refreshes the open
 * cross map's joined-city mark.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_CrossCityTeam : WindowBase
{
    private ViewObj mViewObj;
    private int mCurCity;
    private int mCurTeam;
    private List<Panel_CrossCityTeam> mTeamList = new List<Panel_CrossCityTeam>();


    public Window_CrossCityTeam() {

    }

    public void OpenWindow(int mCurChooseCity)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();
        Init(mCurChooseCity);

        // This registration is paired with the removal in CloseWindow.
        PlayerPrefsBridge.Instance.RegisterSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossCityTeam, FreshCityTeam);
    }

    private void FreshCityTeam()
    {
        // Refreshes without resetting the scroll, so the list keeps its current scroll position.
        Init(mCurCity, false);
        var mapView = UIRootMgr.Instance.GetOpenWindow<Window_CrossMap>(WinName.Window_CrossMap);
        if (mapView != null)
        {
            mapView.MarkMyJoinCity();
        }
    }

    private void Init(int cityIndex, bool needReset = true)
    {
        // Only a fresh open moves the list content back to its fixed start position.
        if (needReset)
        {
            mViewObj.ScrollView.content.anchoredPosition = new Vector2(-429f, 495.4f);
        }
        var localMap = CrossMap.CrossMapFetcher.GetCrossMapByNoCopy(CrossGroup.GetCurCrossMapId(PlayerPrefsBridge.Instance.PlayerData.CurServerId));
        mCurCity = cityIndex;
        var isAtk = PlayerPrefsBridge.Instance.CrossAccessor.IsAtkTeam(cityIndex, PlayerPrefsBridge.Instance.PlayerData.CurServerId);
        int teamNum = 0;
        // The bounds check yields 0 teams when the city index is past the end of the array: with 4
        // entries, city 5 shows no rows.
        if (isAtk)
        {
            teamNum = mCurCity < localMap.AtkTeam.Length ? localMap.AtkTeam[cityIndex] : 0;
        }
        else
        {
            teamNum = mCurCity < localMap.DefTeam.Length ? localMap.DefTeam[cityIndex] : 0;
        }

        if (mTeamList == null)
        {
            mTeamList = new List<Panel_CrossCityTeam>();
        }

        mTeamList = TAppUtility.Instance.AddViewInstantiate<Panel_CrossCityTeam>(mTeamList, mViewObj.Part_ItemCrossCityTeam, mViewObj.RootTeam, teamNum, true);
        for (int i = 0; i < teamNum; i++)
        {
            mTeamList[i].InitTeam(mCurCity, i);
        }
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        PlayerPrefsBridge.Instance.RemoveSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossCityTeam, FreshCityTeam);
        base.CloseWindow(actionType);
    }

    public class ViewObj
    {
        public GameObject Part_ItemCrossCityTeam;
        public ScrollRect ScrollView;
        public Transform RootTeam;
        public ViewObj(UIViewBase view)
        {
            this.Part_ItemCrossCityTeam = view.GetCommon<GameObject>("Part_ItemCrossCityTeam");
            this.RootTeam = view.GetCommon<Transform>("RootTeam");
            this.ScrollView = view.GetCommon<ScrollRect>("ScrollView");
        }
    }
}
