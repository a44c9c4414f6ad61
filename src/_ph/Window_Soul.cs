public partial class Window_Soul {}
