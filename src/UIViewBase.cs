using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of a view (a window, a panel or a list item): finds its named parts. A part the view
/// lacks is made as a blank child of that name, the placeholder for the prefab's object; a
/// container part gets the CanvasGroup that the prefabs' panels carry.
/// </summary>
public class UIViewBase : MonoBehaviour
{
    public T GetCommon<T>(string name) where T : class
    {
        GameObject go = FindPart(name);
        if (go == null)
        {
            go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(transform, false);
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Transform))
            {
                go.AddComponent<CanvasGroup>();
                go.AddComponent<UIViewBase>();
            }
        }
        if (typeof(T) == typeof(GameObject))
        {
            return go as T;
        }
        T component = go.GetComponent<T>();
        if (component == null && typeof(Component).IsAssignableFrom(typeof(T)))
        {
            component = go.AddComponent(typeof(T)) as T;
            // A prefab's button carries its picture.
            if (component is UnityEngine.UI.Button && go.GetComponent<UnityEngine.UI.Image>() == null)
            {
                go.AddComponent<UnityEngine.UI.Image>();
            }
        }
        return component;
    }

    /// <summary>Breadth first, inactive parts too, without looking inside nested views.</summary>
    private GameObject FindPart(string name)
    {
        var queue = new Queue<Transform>();
        queue.Enqueue(transform);
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();
            for (int i = 0; i < current.childCount; i++)
            {
                Transform child = current.GetChild(i);
                if (child.name == name)
                {
                    return child.gameObject;
                }
                if (child.GetComponent<UIViewBase>() == null)
                {
                    queue.Enqueue(child);
                }
            }
        }
        return null;
    }
}
