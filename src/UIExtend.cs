using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Button and component helpers. A window binds its buttons again on every open, so setting a
/// click replaces the listener that was there.
/// </summary>
public static class UIExtend
{
    public static void SetOnClick(this Button btn, UnityAction call)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(call);
    }

    /// <summary>Like SetOnClick, with the click sound first.</summary>
    public static void SetOnAduioClick(this Button btn, UnityAction call)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            AudioMgr.Instance.PlayeAudio(AudioName.Audio_Click);
            call();
        });
    }

    public static T CheckAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
