public partial class Purchaser {}
