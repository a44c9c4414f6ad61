// Stand-in for Unity's UnityEngine.Resources: assets are files under Resources/ in the player's
// data path; a TextAsset is a file's bytes, named after the file without its extension.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            // Any type but TextAsset gives null, unlike Unity, which loads other assets too.
            if (typeof(T) == typeof(TextAsset) && Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                {
                    return (T)(Object)Read(file);
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (typeof(T) == typeof(TextAsset) && Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                System.Array.Sort(files, System.StringComparer.Ordinal);
                foreach (string file in files)
                {
                    list.Add((T)(Object)Read(file));
                }
            }
            return list.ToArray();
        }

        private static TextAsset Read(string file)
        {
            var asset = new TextAsset(File.ReadAllBytes(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }
}
