// Stand-in for Unity's UnityEngine.PlayerPrefs: keys and values kept in a file (PlayerPrefs.txt in
// the data folder), read at first use and written on Save and on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> sValues;
        private static readonly object sLock = new object();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                sValues[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return sValues;
            }
        }

        /// <summary>Drops what was read, so the next use reads the file of the current data folder.</summary>
        public static void Reload() { lock (sLock) { sValues = null; } }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (sLock)
            {
                string value;
                return Values.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int result;
            // Parses a string stored by SetString too, unlike Unity, which gives the default
            // there.
            return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>
        /// These write the file at once, unlike Unity, which writes only on Save or when the
        /// application quits.
        /// </summary>
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void DeleteKey(string key) { lock (sLock) { Values.Remove(key); Save(); } }

        private static void Set(string key, string value)
        {
            lock (sLock)
            {
                Values[key] = value;
                Save();
            }
        }

        public static void Save()
        {
            lock (sLock)
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in Values)
                {
                    sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
        }

        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
