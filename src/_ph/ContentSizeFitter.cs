public partial class ContentSizeFitter {}
