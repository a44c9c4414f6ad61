public partial class WindowBig_WorldChoose {}
