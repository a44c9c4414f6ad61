public partial class Slider {}
