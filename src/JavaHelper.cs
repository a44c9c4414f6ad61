using System.IO;
using UnityEngine;

/// <summary>
/// What the game asks of the platform under it: shipped files and the package name. Outside an
/// Android package the streaming assets are plain files and the package name is the player's id.
/// </summary>
public class JavaHelper
{
    private static readonly JavaHelper mInstance = new JavaHelper();

    public static JavaHelper Instance
    {
        get { return mInstance; }
    }

    public byte[] GetStreamAssets(string path)
    {
        return File.ReadAllBytes(path);
    }

    public string GetPackageName()
    {
        return Application.identifier;
    }
}
