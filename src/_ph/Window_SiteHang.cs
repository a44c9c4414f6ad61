public partial class Window_SiteHang {}
