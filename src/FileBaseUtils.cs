using UnityEngine;

/// <summary>
/// Paths of the files the game ships and keeps.
/// </summary>
public class FileBaseUtils
{
    /// <summary>A file shipped in streaming assets: folder ("/" for the top) and file name.</summary>
    public static string StreamingAssetsPathReadPath(string folder, string fileName)
    {
        return Application.streamingAssetsPath + folder + fileName;
    }
}
