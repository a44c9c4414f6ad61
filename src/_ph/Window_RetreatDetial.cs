public partial class Window_RetreatDetial {}
