public partial class Window_NpcInteract {}
