/*
 * Touch parameter kinds numbered 0 to 6 in order, SizeObj first.
 */
using UnityEngine;

public enum TouchParamType
{
    SizeObj,
    RectObj,
    PosObj,
    SizeBtw,
    SizeXy,
    PosXy,
    Rect
}
