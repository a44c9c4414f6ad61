using System.Collections;
using UnityEngine;

/// <summary>
/// A view that plays its own short animation: a quick swell of its scale and back.
/// </summary>
public class UIAnimationBaseCtrl : MonoBehaviour
{
    public void DoSelfAnimation()
    {
        StartCoroutine(Swell());
    }

    private IEnumerator Swell()
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x * 1.1f, scale.y * 1.1f, scale.z);
        yield return new WaitForSeconds(0.2f);
        transform.localScale = scale;
    }
}
