using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list of rows built by a callback. Rows from an earlier Init wait in _unUsedQueue for reuse.
/// Nothing is drawn here, so every row is in view and built at once.
/// </summary>
public class UIScroller : MonoBehaviour
{
    public Queue<ItemIndexObj> _unUsedQueue = new Queue<ItemIndexObj>();
    public List<ItemIndexObj> _itemList = new List<ItemIndexObj>();
    public int viewCount;

    private Action<int> mFreshItem;

    public ScrollRect ScrollView
    {
        get { return UIExtend.CheckAddComponent<ScrollRect>(gameObject); }
    }

    public Transform _content
    {
        get { return transform; }
    }

    /// <summary>Builds count rows; resetPosition false keeps the list where it was scrolled.</summary>
    public void Init(Action<int> freshItem, int count, bool resetPosition = true)
    {
        mFreshItem = freshItem;
        foreach (ItemIndexObj item in _itemList)
        {
            item.View.gameObject.SetActive(false);
            _unUsedQueue.Enqueue(item);
        }
        _itemList.Clear();
        viewCount = count;
        for (int i = 0; i < count; i++)
        {
            int before = _itemList.Count;
            mFreshItem(i);
            for (int k = before; k < _itemList.Count; k++)
            {
                // A reused row takes the place of its index, whatever it held before.
                _itemList[k].View.gameObject.SetActive(true);
                _itemList[k].View.transform.SetSiblingIndex(i);
            }
        }
        if (resetPosition)
        {
            ResetPostion();
        }
    }

    public UIViewBase GetNewObj(Transform root, GameObject template)
    {
        GameObject go = Instantiate(template, root);
        go.name = template.name;
        go.SetActive(true);
        return UIExtend.CheckAddComponent<UIViewBase>(go);
    }

    public void OnValueChange(Vector2 value)
    {
    }

    public void ResetPostion()
    {
    }
}
