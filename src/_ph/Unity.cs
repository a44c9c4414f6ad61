namespace UnityEngine.EventSystems { public class UIBehaviour : UnityEngine.MonoBehaviour {} }
namespace UnityEngine.Purchasing { }
namespace UnityEngine.UI { public partial class RawImage {} }
public class AddComponentMenu : System.Attribute { public AddComponentMenu(string s){} }
public class RequireComponent : System.Attribute { public RequireComponent(System.Type t){} }
public class RangeAttribute : System.Attribute { public RangeAttribute(float a, float b){} }
public partial class BaseMeshEffect : UnityEngine.MonoBehaviour { public virtual void ModifyMesh(VertexHelper vh){} }
public partial class U3DTypeEvent {}
public partial class MindTreeNode {}

public partial class DungeonMapAccessor { public enum MapSaveType {A} }
namespace NetPacket { public partial class S2C_SnaphotPVPActivity{} public partial class S2C_SnapshotCareer{} public partial class S2C_SnapShotProduceBotting{} }
