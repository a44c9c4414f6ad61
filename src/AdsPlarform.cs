public enum AdsPlarform
{
    IOS_Poly = 1,           //IOS Vungle 广告平台
    Android_Poly = 2,       //Android Vungle 广告平台
    Android_OneWay = 4,     //Android OneWay 广告平台
    Android_Union    =5,    // Android Union 广告平台
    /// <summary>
    /// Value 3 is not assigned; Max is 6, one past the highest platform.
    /// </summary>
    Max = 6
}    
