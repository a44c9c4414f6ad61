using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A scrolling column of text lines, such as a story told line by line.
/// </summary>
public class TextScroller : MonoBehaviour
{
    public ScrollRect MyScrollView
    {
        get { return UIExtend.CheckAddComponent<ScrollRect>(gameObject); }
    }

    public Transform RootTextItem
    {
        get { return UIExtend.CheckAddComponent<UIViewBase>(gameObject).GetCommon<Transform>("RootTextItem"); }
    }

    /// <summary>Adds a line under the others; clearing first starts the column afresh.</summary>
    public void AddNewTextLine(string line, bool clear)
    {
        Transform root = RootTextItem;
        if (clear)
        {
            foreach (Transform child in root)
            {
                Destroy(child.gameObject);
            }
        }
        var go = new GameObject("TextLine", typeof(RectTransform));
        go.transform.SetParent(root, false);
        go.AddComponent<Text>().text = line;
    }

    /// <summary>Scrolls to the newest line.</summary>
    public void MoveBottom()
    {
        MyScrollView.verticalNormalizedPosition = 0f;
    }
}
