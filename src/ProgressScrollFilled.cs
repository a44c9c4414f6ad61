using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A progress bar: how full it is, the value written on it and a title beside it.
/// </summary>
public class ProgressScrollFilled : MonoBehaviour
{
    public void Fresh(float progress, string valueText, string title)
    {
        UIViewBase view = UIExtend.CheckAddComponent<UIViewBase>(gameObject);
        view.GetCommon<Image>("Filled").fillAmount = Mathf.Clamp01(progress);
        view.GetCommon<Text>("TextValue").text = valueText;
        view.GetCommon<Text>("TextTitle").text = title;
    }
}
