using UnityEngine;

/// <summary>
/// The parts of a nested view, such as one entry of a list; Init binds it to its view once.
/// </summary>
public class SmallViewObj
{
    public UIViewBase View;

    public GameObject gameObject
    {
        get { return View.gameObject; }
    }

    public virtual void Init(UIViewBase view)
    {
        View = view;
    }

    public void SetActive(bool active)
    {
        View.gameObject.SetActive(active);
    }
}
