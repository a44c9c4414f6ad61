public partial class Window_DungeonMap {}
