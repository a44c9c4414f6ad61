public partial class UnionSDK {}
