public partial class Mail {}
