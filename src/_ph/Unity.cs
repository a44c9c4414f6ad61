public partial class MindTreeNode {}
public partial class Window_DungeonMap { public partial class NodeItemObj {} }
