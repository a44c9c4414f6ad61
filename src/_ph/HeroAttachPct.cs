public partial class HeroAttachPct {}
