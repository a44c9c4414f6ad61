public partial class Part_NpcTex {}
