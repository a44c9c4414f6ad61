public partial class AchievementAccessor {}
