public partial class AndroidJavaClass {}
