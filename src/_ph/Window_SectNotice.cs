public partial class Window_SectNotice {}
