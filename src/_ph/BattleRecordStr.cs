public partial class BattleRecordStr {}
