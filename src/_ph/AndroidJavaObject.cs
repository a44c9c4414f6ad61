public partial class AndroidJavaObject {}
