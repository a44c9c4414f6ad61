public partial class Window_ResourceMap {}
