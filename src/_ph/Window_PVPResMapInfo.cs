public partial class Window_PVPResMapInfo {}
