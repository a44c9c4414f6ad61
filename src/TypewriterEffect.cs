using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a text into the Text beside it a few characters a second, then calls back once.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    private const int DefaultCharsPerSecond = 20;

    private Text mText;
    private string mContent = string.Empty;
    /// <summary>
    /// A float, so fractions of a character carry over between frames.
    /// </summary>
    private float mShown;
    private int mCharsPerSecond = DefaultCharsPerSecond;
    private Action mOnFinish;

    public bool IsWriting { get; private set; }

    public void StartWriter(string content, Action onFinish)
    {
        mText = UIExtend.CheckAddComponent<Text>(gameObject);
        mContent = content ?? string.Empty;
        mShown = 0;
        // StartWriter restores the default speed, so call SetCurCharsPerSecond after it.
        mCharsPerSecond = DefaultCharsPerSecond;
        mOnFinish = onFinish;
        mText.text = string.Empty;
        IsWriting = true;
    }

    public void SetCurCharsPerSecond(int charsPerSecond)
    {
        mCharsPerSecond = charsPerSecond;
    }

    void Update()
    {
        if (!IsWriting)
        {
            return;
        }
        // At 20 chars per second and 0.016 s per frame this adds 0.32, so a character appears
        // about every third or fourth frame. A speed of 0 never finishes non-empty content.
        mShown += mCharsPerSecond * Time.deltaTime;
        int count = Mathf.Min((int)mShown, mContent.Length);
        mText.text = mContent.Substring(0, count);
        // Empty content finishes on the first Update.
        if (count >= mContent.Length)
        {
            IsWriting = false;
            Action onFinish = mOnFinish;
            // Cleared before invoking, so the callback runs once and a StartWriter call inside it
            // keeps its new callback.
            mOnFinish = null;
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
