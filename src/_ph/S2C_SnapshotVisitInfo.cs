public partial class S2C_SnapshotVisitInfo {}
