public partial class Window_GetDistributeDiamond {}
