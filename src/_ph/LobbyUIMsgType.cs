public partial class LobbyUIMsgType {}
