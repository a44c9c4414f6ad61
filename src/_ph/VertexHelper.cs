public partial class VertexHelper {}
