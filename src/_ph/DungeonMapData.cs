public partial class DungeonMapData {}
