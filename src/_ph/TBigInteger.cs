public partial class TBigInteger {}
