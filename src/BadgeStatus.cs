using UnityEngine;

public enum BadgeStatus
{
   /// <summary>
   /// The values are explicit, 0 to 2; NoOpen is the default value.
   /// </summary>
   NoOpen =0, //不开放
   ShowBadge=1,//显示红点
   Normal=2,
}
