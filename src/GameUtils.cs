using System.Text.RegularExpressions;

/// <summary>
/// Rules shared by several screens.
/// </summary>
public class GameUtils
{
    /// <summary>An account is 4 to 16 letters or digits.</summary>
    public static bool validateUserName(string userName)
    {
        return userName != null && Regex.IsMatch(userName, "^[a-zA-Z0-9]{4,16}$");
    }

    /// <summary>
    /// The soul points an ally's fate outcome is measured against: one point per hundred of its
    /// battle value.
    /// </summary>
    public static int getChildSoulBase(int battleValue)
    {
        return battleValue / 100;
    }

    /// <summary>A password is 6 to 16 letters or digits.</summary>
    public static bool validatePassword(string password)
    {
        return password != null && Regex.IsMatch(password, "^[a-zA-Z0-9]{6,16}$");
    }
}
