using UnityEngine;

/// <summary>
/// The loading bar over the windows while a map is being built; the map hides it when its loads are done.
/// </summary>
public class Window_LoadBar : MonoBehaviour
{
    public void SetFalse()
    {
        gameObject.SetActive(false);
    }
}
