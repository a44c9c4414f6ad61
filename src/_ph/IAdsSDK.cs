public partial interface IAdsSDK {}
