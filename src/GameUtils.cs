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

    /// <summary>
    /// A companion's value of one attribute: the base value times its aptitude and its level's
    /// bonus, both in ten-thousandths (200 at 1.5 and level bonus 1.2 gives 360).
    /// </summary>
    public static int companionPromValue(int attValue, int aptitude, int levelAddition)
    {
        return (int)((long)attValue * aptitude / 10000 * levelAddition / 10000);
    }

    /// <summary>
    /// The diamonds to hear the champion's insight: num_buyexp_diamond for each level the player
    /// is below the champion (levelOffset is the player's level minus the champion's).
    /// </summary>
    public static int getBuyExpCostDiamond(int levelOffset)
    {
        return -levelOffset * GameConstUtils.num_buyexp_diamond;
    }

    /// <summary>
    /// A meditation's income bonus in hundredths of a percent: the cave's and the pill's bonus,
    /// one percent for each point of luck, and percent_vip_income_addition for a VIP.
    /// </summary>
    public static int GetPercentZazenAddition(int cavePercent, int luck, int itemPercent, bool isVip)
    {
        return cavePercent + itemPercent + luck * 100 + (isVip ? GameConstUtils.percent_vip_income_addition : 0);
    }

    /// <summary>
    /// An ally expedition's income per minute: the base raised by one percent for each point of
    /// luck, percent_child_travel_diamond at the paid site and percent_vip_income_addition for a
    /// VIP.
    /// </summary>
    public static int GetChildTravelIncome(int baseIncome, int luck, bool isDiamond, bool isVip)
    {
        int percent = 10000 + luck * 100 + (isDiamond ? GameConstUtils.percent_child_travel_diamond : 0) + (isVip ? GameConstUtils.percent_vip_income_addition : 0);
        return (int)((long)baseIncome * percent / 10000);
    }
}
