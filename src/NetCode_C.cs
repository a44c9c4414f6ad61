/// <summary>
/// The codes of the client's requests, as framed on the wire (Int16). A request and its reply
/// share their number.
/// </summary>
public enum NetCode_C : short
{
    CreateRole = NetCode_S.CreateRole,
    EnterGame = NetCode_S.EnterGame,
    HeroRebirthVerity = NetCode_S.HeroRebirthVerity,
    Login = NetCode_S.Login,
    LoginFormPassport = NetCode_S.LoginFormPassport,
    PassportLogin = NetCode_S.PassportLogin,
    PassportVerity = NetCode_S.PassportVerity,
    ReinCreatRole = NetCode_S.ReinCreatRole,
    RegisterPassport = NetCode_S.RegisterPassport,
}
