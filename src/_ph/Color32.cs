public partial class Color32 {}
