public partial class BattleSaveItem {}
