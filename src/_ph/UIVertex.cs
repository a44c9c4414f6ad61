public partial class UIVertex {}
