using UnityEngine;

public enum ActionFourDir : byte
{
    /// <summary>
    /// Order is down, left, right, up; Max equals 4.
    /// </summary>
    [EnumDesc("下")]Down = 0,  //向下
    [EnumDesc("左")]Left,       //左
    [EnumDesc("右")]Right,      //右
	[EnumDesc("上")]Up,       //向前
    Max,
}
