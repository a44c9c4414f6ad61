// Stand-in for the game server: the error statuses it answers with (rows of the game's ErrorStatus table).
namespace GameServer
{
    public static class StatusCode
    {
        public const int Ok = 0;
        public const int WrongPassword = 30010003;
        public const int AccountExists = 30010004;
        public const int TokenInvalid = 30010005;
        public const int NoAccount = 30010006;
        public const int NoRole = 30010009;
        public const int NotOpen = 30010010;
        public const int DiamondShort = 30020003;
    }
}
