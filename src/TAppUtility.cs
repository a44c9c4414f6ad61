using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds lists of views from a template and switches tab buttons.
/// </summary>
public class TAppUtility
{
    private static readonly TAppUtility mInstance = new TAppUtility();

    public static TAppUtility Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Makes the list hold count entries shown under parent: entries already made are reused and
    /// bound to their views again (not with ignoreViewInit), missing ones are cloned from template
    /// and bound, and those past count are hidden.
    /// </summary>
    public List<T> AddViewInstantiate<T>(List<T> list, GameObject template, Transform parent, int count, bool hideTemplate = false, bool ignoreViewInit = false) where T : SmallViewObj, new()
    {
        if (list == null)
        {
            list = new List<T>();
        }
        if (hideTemplate)
        {
            template.SetActive(false);
        }
        for (int i = 0; i < list.Count && i < count && !ignoreViewInit; i++)
        {
            list[i].Init(list[i].View);
        }
        while (list.Count < count)
        {
            GameObject go = Object.Instantiate(template, parent);
            go.name = template.name;
            T item = new T();
            item.Init(UIExtend.CheckAddComponent<UIViewBase>(go));
            list.Add(item);
        }
        for (int i = 0; i < list.Count; i++)
        {
            list[i].View.gameObject.SetActive(i < count);
        }
        return list;
    }

    public List<T> AddItemIndexInstantiate<T>(List<T> list, GameObject template, Transform parent, int count, bool hideTemplate = false) where T : ItemIndexObj, new()
    {
        list = AddViewInstantiate(list, template, parent, count, hideTemplate);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Index = i;
        }
        return list;
    }

    /// <summary>The chosen tab is shown selected and cannot be pressed again; the others can.</summary>
    public void SelectTabBtn(List<TextButton> buttons, int index)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].TextBtn.color = i == index ? TUtility.Color_Tab_Select : Color.white;
            buttons[i].enabled = i != index;
        }
    }
}
