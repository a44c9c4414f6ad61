public partial class U3DTypeBaseData {}
