public partial class S2C_SnapshotPlayerAttribute {}
