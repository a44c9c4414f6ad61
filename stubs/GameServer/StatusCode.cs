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
        public const int WrongSmsCode = 30010801;
        public const int GoldNotEnough = 30020001;
        public const int PotentialNotEnough = 30020002;
        public const int DiamondNotEnough = 30020003;
        public const int ExchangeGoldUsedUp = 930050019;
        public const int PayOrderInvalid = 30108801;
        public const int CreatorResourceShort = 30170001;
        public const int CreatorTileLocked = 30170002;
        public const int CountUsedUp = 30170003;
        public const int NoChallenge = 30170004;
        public const int NoReward = 30170005;
        public const int CrossGoldShort = 30170006;
        public const int ExpFull = 30020004;
        public const int ItemShort = 30020005;
    }
}
