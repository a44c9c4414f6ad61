public partial class Window_AvatarStageOne {}
