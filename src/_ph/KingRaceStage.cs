public partial class KingRaceStage {}
