using UnityEngine;

/// <summary>
/// Assets from the game's bundles; a bundle is a folder of the player's Resources.
/// </summary>
public class SharedAsset
{
    private static readonly SharedAsset mInstance = new SharedAsset();

    public static SharedAsset Instance
    {
        get { return mInstance; }
    }

    public Object LoadAssetSyncObj_ImmediateRelease(BundleType bundle, string name)
    {
        return Resources.Load<TextAsset>(bundle + "/" + name);
    }

    /// <summary>An atlas: an object holding its sprites (blank placeholders, art is not in the slice).</summary>
    public GameObject LoadSpritePrefabObj(string atlasName)
    {
        var go = new GameObject(atlasName);
        go.AddComponent<SpritePrefab>();
        return go;
    }

    /// <summary>An asset kept loaded for the game's lifetime, as a blank placeholder of its name.</summary>
    public T LoadObjNoRelease<T>(string name) where T : Object, new()
    {
        return LoadSpritePart<T>(name);
    }

    /// <summary>A single picture by name, as a blank placeholder.</summary>
    public T LoadSpritePart<T>(string name) where T : Object, new()
    {
        var asset = new T();
        asset.name = name;
        return asset;
    }
}
