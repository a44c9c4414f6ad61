public partial class Window_Retreat {}
