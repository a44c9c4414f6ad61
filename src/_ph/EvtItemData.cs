public partial class EvtItemData {}
