using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The red dot on a button that has something new behind it: a child "Badge" at the given offset.
/// </summary>
public class BadgeTips
{
    public static void SetBadgeView(Transform parent, float offsetX = 0, float offsetY = 0)
    {
        Transform badge = parent.Find("Badge");
        if (badge == null)
        {
            var go = new GameObject("Badge", typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.AddComponent<Text>().text = "●";
            badge = go.transform;
        }
        badge.localPosition = new Vector3(offsetX, offsetY);
        badge.gameObject.SetActive(true);
    }

    public static void SetBadgeViewFalse(Transform parent)
    {
        Transform badge = parent.Find("Badge");
        if (badge != null)
        {
            badge.gameObject.SetActive(false);
        }
    }
}
