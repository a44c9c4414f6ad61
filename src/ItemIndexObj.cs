/// <summary>
/// A row of a UIScroller: its index in the data and the scroller that owns it.
/// </summary>
public class ItemIndexObj : SmallViewObj
{
    public int Index;
    public UIScroller Scroller;
}
