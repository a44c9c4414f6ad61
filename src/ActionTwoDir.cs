using UnityEngine;

public enum ActionTwoDir : byte
{
    Left = 0,       //左
    Right,      //右

    /// <summary>
    /// Max equals 2, the number of directions.
    /// </summary>
    Max

}
