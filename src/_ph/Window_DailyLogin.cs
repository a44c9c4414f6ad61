public partial class Window_DailyLogin {}
