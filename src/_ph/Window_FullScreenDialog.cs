public partial class Window_FullScreenDialog {}
