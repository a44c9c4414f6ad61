public partial class DungeonMapAccessor {}
