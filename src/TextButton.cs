using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button with a label (TextBtn, the child "Text").
/// </summary>
public class TextButton : Button
{
    public enum ColorText
    {
        White,
        Gray,
    }

    private Text mTextBtn;

    public Text TextBtn
    {
        get
        {
            if (mTextBtn == null)
            {
                Transform child = transform.Find("Text");
                GameObject label = child != null ? child.gameObject : new GameObject("Text", typeof(RectTransform));
                label.transform.SetParent(transform, false);
                mTextBtn = label.CheckAddComponent<Text>();
            }
            return mTextBtn;
        }
    }

    /// <summary>Turns the button on or off, with its label in the given colour.</summary>
    public void SetEnabled(bool isEnabled, ColorText color)
    {
        enabled = isEnabled;
        interactable = isEnabled;
        TextBtn.color = color == ColorText.Gray ? Color.grey : Color.white;
    }
}
