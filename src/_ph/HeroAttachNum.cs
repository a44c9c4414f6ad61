public partial class HeroAttachNum {}
