public partial class Window_SearchMap {}
