/*
 * Holds a race guess: the picked player and whether its reward was taken, read as a flag, a uid
 * and a name.
 */
using System.IO;

public class RaceGuessInfo
{
    #region property
    
    public string GuessName = string.Empty;
    public int GuessUid;
    public bool IsRewarded;

    #endregion

    #region method
    
    public RaceGuessInfo()
    {
    }

    public RaceGuessInfo(int guessUid, string guessName)
    {
        GuessUid = guessUid;
        GuessName = guessName;
    }

    public void ReadFrom(BinaryReader ios)
    {
        IsRewarded = ios.ReadBoolean();
        GuessUid = ios.ReadInt32();
        GuessName = NetUtils.ReadUTF(ios);
        // A negative uid shows the configured default race hero's name in place of the name read
        // from the stream.
        if (GuessUid < 0)
        {
            Hero hero = Hero.HeroFetcher.GetHeroByCopy(GameConstUtils.id_sect_race_default_hero);
            GuessName = hero.Name;
        }
    }

    #endregion
}
