public partial class Window_Child {}
