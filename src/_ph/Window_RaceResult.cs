public partial class Window_RaceResult {}
