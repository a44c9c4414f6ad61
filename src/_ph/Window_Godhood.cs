public partial class Window_Godhood {}
