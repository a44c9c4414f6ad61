public partial class Window_Mail {}
