public partial class Window_Recipe {}
