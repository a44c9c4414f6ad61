public partial class Window_RaceBreakout {}
