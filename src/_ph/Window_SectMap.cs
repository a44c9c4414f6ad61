public partial class Window_SectMap {}
