using UnityEngine;

public enum ActionEightDir : byte
{
    Front = 0,  //向前
    LeftFront,  //左前
    Left,       //左
    LeftBack,   //左后
    Back,       //向后
    RightFront, //右前
    Right,      //右
    RightBack,  //右后
    /// <summary>
    /// The right-side values follow Back rather than circling; Max is the count, 8.
    /// </summary>
    Max,
}
