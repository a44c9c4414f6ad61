/*
 * Sort order bands, each 10000 wide: Ground 0-9999, Role 10000-19999, Upper 20000-29999, then
 * Overlay from 30000.
 */
using UnityEngine;

public enum SortOrderType
{
    Ground = 0,
    GroundMax = 9999,
    Role = 10000,
    RoleMax = 19999,
    Upper = 20000,
    UpperMax = 29999,
    Overlay = 30000,		//UGUI特效层级默认可以从30000开始
}
