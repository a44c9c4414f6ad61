namespace UnityEngine.Purchasing { public class Product{} public class PurchaseEventArgs{} } public class PurcharseReceipt{}
