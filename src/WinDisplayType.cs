/*
 * Window display modes: UnfullSreen is 0, the default, FullScreen 1.
 */
using UnityEngine;

public enum WinDisplayType
{
    UnfullSreen, 
    FullScreen,
}
