public partial class Window_ChildTravel {}
