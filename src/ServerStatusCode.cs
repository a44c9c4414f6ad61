/// <summary>
/// Status codes the client shows itself; their texts are rows of the ErrorStatus table.
/// </summary>
public class ServerStatusCode
{
    public const int LOGIN_WARN_ZHANG_HAO_ZHANG_HAO_FEI_FA = 30010001;
    public const int LOGIN_WARN_ZHANG_HAO_MI_MA_FEI_FA = 30010002;
    public const int GLOBAL_WARN_CODE_JIN_BI_BU_ZU = 30020001;
    public const int GLOBAL_WARN_CODE_QIAN_NENG_BU_ZU = 30020002;
    public const int GLOBAL_WARN_CODE_ZHUAN_SHI_BU_ZU = 30020003;
}
