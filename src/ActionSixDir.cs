using UnityEngine;

public enum ActionSixDir : byte
{
    /// <summary>
    /// The right side runs from back to front, mirroring the left; Max is 6.
    /// </summary>
    LeftFront = 0,  //左前
    Left,       //左
    LeftBack,   //左后

    RightBack,  //右后
    Right,      //右
    RightFront, //右前

    Max,
}
