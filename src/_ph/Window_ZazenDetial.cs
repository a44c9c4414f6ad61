public partial class Window_ZazenDetial {}
