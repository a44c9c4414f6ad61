public partial class Window_ChildWorldBoss {}
