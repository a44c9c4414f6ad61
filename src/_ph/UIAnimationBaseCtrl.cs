public partial class UIAnimationBaseCtrl {}
