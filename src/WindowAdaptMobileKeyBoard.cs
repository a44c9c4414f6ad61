using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves a screen area up while one of its input fields has the on-screen keyboard open. A console
/// has no on-screen keyboard, so the area stays where it is.
/// </summary>
public class WindowAdaptMobileKeyBoard : MonoBehaviour
{
    public void Register(GameObject root, params InputField[] inputFields)
    {
    }
}
