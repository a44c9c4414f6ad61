/// <summary>
/// Unity IAP's receipt of a purchase (its JSON wrapper): the store, the store's transaction id and
/// the store's own receipt.
/// </summary>
public class PurcharseReceipt
{
    public string Store;
    public string TransactionID;
    public string Payload;
}
