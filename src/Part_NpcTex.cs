using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A figure drawn on a RawImage: a role's large head picture, or a hero's icon. The sect's robe
/// and the weapon's glow belong to the figure's art, which the slice does not hold.
/// </summary>
public class Part_NpcTex : UIAnimationBaseCtrl
{
    public void Init(WindowBase win, int headIcon, Hero.Sex sex, Sect.SectType sect, int weaponQuality = 0)
    {
        Draw(win, HeadIcon.GetHeadIcon(headIcon, sex, true));
    }

    public void Init(WindowBase win, string icon)
    {
        Draw(win, icon);
    }

    private void Draw(WindowBase win, string textureName)
    {
        GetComponent<RawImage>().texture = win.GetAsset(SharedAsset.Instance.LoadObjNoRelease<Texture>(textureName));
    }
}
