public partial class WindowBig_Activity {}
