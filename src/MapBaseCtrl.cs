using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a map's node buttons from a template: one a node, named after it, placed on the map's
/// grid (node i in column i % Columns, row i / Columns).
/// </summary>
public static class MapBaseCtrl
{
    private const float NodeSpaceX = 200f;
    private const float NodeSpaceY = 160f;

    /// <summary>Returns whether the map has any node.</summary>
    public static bool Init(bool hideTemplate, DungeonMapData mapData, List<Window_DungeonMap.NodeItemObj> nodeList, GameObject template, Transform root)
    {
        TAppUtility.Instance.AddViewInstantiate(nodeList, template, root, mapData.NodeNames.Count, hideTemplate);
        nodeList.RemoveRange(mapData.NodeNames.Count, nodeList.Count - mapData.NodeNames.Count);
        for (int i = 0; i < nodeList.Count; i++)
        {
            nodeList[i].NameText.text = mapData.NodeNames[i];
            nodeList[i].View.transform.localPosition = new Vector3(i % mapData.Columns * NodeSpaceX, -(i / mapData.Columns) * NodeSpaceY, 0);
        }
        return nodeList.Count > 0;
    }
}
