using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An atlas of sprites by name. Art is not part of the slice, so each sprite is a blank
/// placeholder carrying its name.
/// </summary>
public class SpritePrefab : MonoBehaviour
{
    private readonly Dictionary<string, Sprite> mSprites = new Dictionary<string, Sprite>();

    public Sprite GetSprite(string name)
    {
        Sprite sprite;
        if (!mSprites.TryGetValue(name, out sprite))
        {
            sprite = new Sprite();
            sprite.name = name;
            mSprites[name] = sprite;
        }
        return sprite;
    }
}
