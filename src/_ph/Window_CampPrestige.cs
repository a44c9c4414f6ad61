public partial class Window_CampPrestige {}
