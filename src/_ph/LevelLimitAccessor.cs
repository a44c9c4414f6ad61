public partial class LevelLimitAccessor {}
