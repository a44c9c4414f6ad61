public partial class Eint {}
