public partial class MindTreeNode {}
public partial class Window_DungeonMap { public partial class NodeItemObj {} }
public partial class DungeonMapAccessor { public enum MapSaveType {A} }
namespace NetPacket { public partial class S2C_SnaphotPVPActivity{} public partial class S2C_SnapshotCareer{} public partial class S2C_SnapShotProduceBotting{} }
