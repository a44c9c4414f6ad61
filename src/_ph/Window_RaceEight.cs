public partial class Window_RaceEight {}
