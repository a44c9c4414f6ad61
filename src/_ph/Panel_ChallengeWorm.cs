public partial class Panel_ChallengeWorm {}
