public partial class Window_SectList {}
