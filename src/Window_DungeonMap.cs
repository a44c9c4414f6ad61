using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dungeon map. Only its node view lies inside this slice, which the cross-server map shares.
/// </summary>
public class Window_DungeonMap : WindowBase
{
    /// <summary>A map node: its icon, which is the node's button, and its name.</summary>
    public class NodeItemObj : SmallViewObj
    {
        public Image IconImage;
        public Text NameText;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            IconImage = view.GetCommon<Image>("IconImage");
            UIExtend.CheckAddComponent<Button>(IconImage.gameObject);
            NameText = view.GetCommon<Text>("NameText");
        }
    }
}
