public partial class BaseMeshEffect {}
