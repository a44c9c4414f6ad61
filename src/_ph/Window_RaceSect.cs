public partial class Window_RaceSect {}
