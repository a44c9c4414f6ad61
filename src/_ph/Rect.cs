public partial class Rect {}
