using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The banner line at the top of the screen.
/// </summary>
public class Window_UpTips : MonoBehaviour
{
    public void ClearBannerTips()
    {
        UIExtend.CheckAddComponent<UIViewBase>(gameObject).GetCommon<Text>("TextBanner").text = string.Empty;
        gameObject.SetActive(false);
    }
}
