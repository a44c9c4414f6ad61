// Stand-in for the Unity player: sets up the player's data (the exported tables, the shipped
// resources, the server list), loads the first scene (a GameObject with GameLauncher), runs frames,
// and acts as the player's screen and pointer: it lists what the open windows show and clicks and
// types into them. The device's Java side has the channel SDK's sign-in (ChannelSignIn); the app's
// natives have the GDT ads' (GDTAds). The package's AppSetting.cfg (streaming assets) names its channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    /// <summary>Real time a command lets the game run before the screen is shown.</summary>
    public float StepSeconds = 0.5f;

    /// <summary>The last call of a callback that `open` handed a window.</summary>
    private string mCallback;

    /// <summary>Exports the tables, copies the resources and the server list, and starts the game.</summary>
    public void Start(string contentDir)
    {
        string resources = Path.Combine(Application.dataPath, "Resources");
        ConfigExporter.ExportAll(Path.Combine(contentDir, "Config"), Application.dataPath);
        File.Copy(Path.Combine(contentDir, "Config", "ServerList.json"), Path.Combine(resources, "ServerList.json"), true);
        foreach (string file in Directory.GetFiles(Path.Combine(contentDir, "Resources"), "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(resources, Path.GetRelativePath(Path.Combine(contentDir, "Resources"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
        ChannelSignIn.Install();
        GDTAds.Install();
        Directory.CreateDirectory(Application.streamingAssetsPath);
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "AppSetting.cfg"), "{\"Channel\":\"" + AppSetting.ChannelGroup + "\"}");
        new GameObject("GameLauncher").AddComponent<GameLauncher>();
    }

    public void Wait(float seconds)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        do
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(15);
        }
        while (DateTime.UtcNow < end);
    }

    /// <summary>
    /// Each active Text as "path: text", each input as "path [input]: text", each button as
    /// "[path]"; then each lobby callback that ran since the last time.
    /// </summary>
    public string Show()
    {
        var sb = new StringBuilder();
        foreach (KeyValuePair<string, GameObject> item in Objects(true))
        {
            GameObject go = item.Value;
            InputField input = go.GetComponent<InputField>();
            Button button = go.GetComponent<Button>();
            Text text = go.GetComponent<Text>();
            if (input != null && input.enabled)
            {
                sb.AppendFormat("{0} [input]: {1}\n", item.Key, input.text);
            }
            else if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                sb.AppendFormat("{0}: {1}\n", item.Key, text.text.Replace("\n", "\n    "));
            }
            if (button != null)
            {
                sb.AppendFormat("[{0}]{1}\n", item.Key, button.enabled && button.IsInteractable() ? string.Empty : " (disabled)");
            }
        }
        if (mCallback != null)
        {
            sb.AppendLine(mCallback);
        }
        return sb.ToString();
    }

    public string Click(string path)
    {
        string error;
        GameObject go = Find(path, out error);
        if (go == null)
        {
            return error;
        }
        Button button = go.GetComponent<Button>();
        if (button == null)
        {
            return "not a button: " + path;
        }
        return button.Press() ? null : "refused: the button is disabled";
    }

    public string Type(string path, string value)
    {
        string error;
        GameObject go = Find(path, out error);
        if (go == null)
        {
            return error;
        }
        InputField input = go.GetComponent<InputField>();
        if (input == null)
        {
            return "not an input field: " + path;
        }
        return input.Type(value) ? null : "refused: the input field is disabled";
    }

    /// <summary>
    /// What a lobby button outside this slice does: UIRootMgr.OpenWindow, then the window's
    /// OpenWindow(args); an Action parameter takes no argument but gets a callback that the
    /// screen lists once when it has run.
    /// </summary>
    public string Open(string winName, string[] args)
    {
        Type windowType = typeof(UIRootMgr).Assembly.GetType(winName);
        WinName name;
        if (windowType == null || !Enum.TryParse(winName, out name))
        {
            return "no window " + winName;
        }
        object window = typeof(UIRootMgr).GetMethod("OpenWindow").MakeGenericMethod(windowType)
            .Invoke(UIRootMgr.Instance, new object[] { name, CloseUIEvent.None });
        MethodInfo open = windowType.GetMethods().FirstOrDefault(m => m.Name == "OpenWindow" && m.GetParameters().Length == args.Length);
        if (open == null)
        {
            return "no OpenWindow with " + args.Length + " arguments";
        }
        ParameterInfo[] parameters = open.GetParameters();
        var values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            values[i] = type.IsEnum ? Enum.Parse(type, args[i])
                : typeof(DescObject).IsAssignableFrom(type) ? Record(type, int.Parse(args[i]))
                : typeof(Delegate).IsAssignableFrom(type) ? Recorder(type)
                : Convert.ChangeType(args[i], type);
        }
        mCallback = null;
        open.Invoke(window, values);
        return null;
    }

    /// <summary>A config record argument, given by its id: the record's fetcher's Get{Record}ByCopy(id).</summary>
    private static object Record(Type type, int id)
    {
        PropertyInfo fetcherProperty = type.GetProperties(BindingFlags.Public | BindingFlags.Static).First(p => p.PropertyType.IsInterface);
        MethodInfo get = fetcherProperty.PropertyType.GetMethod("Get" + type.Name + "ByCopy", new[] { typeof(int) });
        return get.Invoke(fetcherProperty.GetValue(null), new object[] { id });
    }

    /// <summary>A callback argument (any word): when the window calls it, the screen shows "callback(args)".</summary>
    private Delegate Recorder(Type type)
    {
        ParameterExpression[] parameters = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
        Expression args = Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object))));
        MethodInfo called = typeof(Host).GetMethod("Called", BindingFlags.NonPublic | BindingFlags.Instance);
        return Expression.Lambda(type, Expression.Call(Expression.Constant(this), called, args), parameters).Compile();
    }

    private void Called(object[] args)
    {
        mCallback = "callback(" + string.Join(", ", args) + ")";
    }

    /// <summary>
    /// The object whose path ends with the given one: among active objects when one matches, so a
    /// short path works while it is unique; an inactive match is refused.
    /// </summary>
    private GameObject Find(string path, out string error)
    {
        error = null;
        List<KeyValuePair<string, GameObject>> matches = Objects(false).Where(o => Matches(o.Key, path)).ToList();
        List<KeyValuePair<string, GameObject>> active = matches.Where(o => o.Value.activeInHierarchy).ToList();
        if (active.Count == 1)
        {
            return active[0].Value;
        }
        if (active.Count > 1)
        {
            error = "ambiguous, one of:\n  " + string.Join("\n  ", active.Select(o => o.Key));
            return null;
        }
        error = matches.Count > 0 ? "refused: not active: " + matches[0].Key : "not found: " + path;
        return null;
    }

    private static bool Matches(string fullPath, string path)
    {
        return fullPath == path || fullPath.EndsWith("/" + path, StringComparison.Ordinal);
    }

    /// <summary>Every object under the scene's roots, by its path below its root.</summary>
    private static List<KeyValuePair<string, GameObject>> Objects(bool activeOnly)
    {
        var list = new List<KeyValuePair<string, GameObject>>();
        foreach (GameObject root in SceneRoots())
        {
            if (!activeOnly || root.activeInHierarchy)
            {
                Collect(root.transform, null, activeOnly, list);
            }
        }
        return list;
    }

    /// <summary>Siblings of one name, such as the rows of a list, are told apart as name#1, name#2…</summary>
    private static void Collect(Transform parent, string prefix, bool activeOnly, List<KeyValuePair<string, GameObject>> list)
    {
        var seen = new Dictionary<string, int>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            int index;
            seen[child.name] = index = seen.TryGetValue(child.name, out index) ? index + 1 : 1;
            if (activeOnly && !child.gameObject.activeSelf)
            {
                continue;
            }
            string name = child.name;
            if (index > 1 || (i + 1 < parent.childCount && HasLaterSibling(parent, i, name)))
            {
                name += "#" + index;
            }
            string path = prefix == null ? name : prefix + "/" + name;
            list.Add(new KeyValuePair<string, GameObject>(path, child.gameObject));
            Collect(child, path, activeOnly, list);
        }
    }

    private static bool HasLaterSibling(Transform parent, int index, string name)
    {
        for (int k = index + 1; k < parent.childCount; k++)
        {
            if (parent.GetChild(k).name == name)
            {
                return true;
            }
        }
        return false;
    }

    private static IEnumerable<GameObject> SceneRoots()
    {
        if (UIRootMgr.Instance != null)
        {
            yield return UIRootMgr.Instance.gameObject;
        }
    }
}
