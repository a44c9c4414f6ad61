public partial class Window_ChildInfo {}
