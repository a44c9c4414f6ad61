public partial class Window_Format {}
