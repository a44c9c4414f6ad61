public partial class GridLayoutGroup {}
