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
}
