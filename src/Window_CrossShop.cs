using UnityEngine.UI;

/// <summary>
/// The shop tab of the cross-server store: the shop it is handed, by its name.
/// </summary>
public class Window_CrossShop : WindowBase
{
    private Text mTextShopName;

    public void OpenWindow(int shopId, Shop.ShopType shopType)
    {
        if (mTextShopName == null)
        {
            mTextShopName = mViewBase.GetCommon<Text>("TextShopName");
        }
        OpenWin();
        Shop shop = Shop.ShopFetcher.GetShopByCopy(shopId);
        mTextShopName.text = shop != null ? shop.Name : string.Empty;
    }
}
