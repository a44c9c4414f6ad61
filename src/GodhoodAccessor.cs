/*
 * Holds godhood challenge state: per-god player lists and challenge counts, chosen prepare spells,
 * the player's challenge count, the next count fetch time and a challenge flag. It also builds the
 * slot list shown for one god. GetGodChallengePlayers fills NPC names and level names from that
 * god's NpcId config. GodhoodPlayer.ReadFrom decodes one player entry from a binary stream.
 */
using System.Collections.Generic;
using System.IO;


public class GodhoodAccessor : DescObject
{        
    public bool IsGodhoodInit;       
    public Dictionary<int, List<GodhoodPlayer>> GodhoodInfos = new Dictionary<int, List<GodhoodPlayer>>();
    public Dictionary<int, int> GodhoodNums = new Dictionary<int, int> ();            //神体符咒id 挑战数
    public int[] GodhoodPrepareSpells = new int[0];        //符咒选择
    public int GodChallengeNum;
    public long NextGetNumsTime;
    public bool IsGodChallenge;

    /// <summary>
    /// A god with no stored count reports 0 rather than failing.
    /// </summary>
    public int GetGodhoodPlayerNum(int godIdx)
    {
        if (!GodhoodNums.ContainsKey (godIdx))
        {
            return 0;
        }
        return GodhoodNums[godIdx];
    }
    /// <summary>
    /// When info is stored for this god, the stored list itself is updated in place and returned.
    /// Otherwise the method builds god.TotalNum NPC slots with uid -1, and that list is not kept in
    /// GodhoodInfos.
    /// </summary>
    public List<GodhoodPlayer> GetGodChallengePlayers(int godIdx)
    {
        God god = God.GodFetcher.GetGodByCopy(godIdx);
        List<GodhoodPlayer> playerList = new List<GodhoodPlayer>();

        if (GodhoodInfos.ContainsKey(godIdx))
        {
            playerList = GodhoodInfos[godIdx];
            for (int i = 0; i < playerList.Count; i++)
            {
                // A negative uid marks an NPC slot. Slot i takes its NPC from NpcId[i], and slots
                // past the end of NpcId get the placeholder text.
                if (playerList[i].uid < 0)    //NPC
                {
                    if (i < god.NpcId.Length)
                    {
                        Hero hero = Hero.HeroFetcher.GetHeroByCopy(god.NpcId[i]);
                        playerList[i].name = hero != null ? hero.Name : "获取失败";
                        playerList[i].levelName = hero != null ? HeroLevelUp.GetStateName(hero.Level) : "获取失败";
                    }
                    else
                    {
                        playerList[i].name = "获取失败";
                        playerList[i].levelName = "获取失败";
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < god.TotalNum; i++)
            {
                GodhoodPlayer player = new GodhoodPlayer();
                if (i < god.NpcId.Length)
                {
                    Hero hero = Hero.HeroFetcher.GetHeroByCopy(god.NpcId[i]);
                    player.name = hero != null ? hero.Name : "获取失败";
                    player.levelName = hero != null ? HeroLevelUp.GetStateName(hero.Level) : "获取失败";
                }
                else
                {
                    player.name = "获取失败";
                    player.levelName = "获取失败";
                }
                player.uid = -1;
                playerList.Add(player);
            }
        }
        return playerList;
    }
}

public class GodhoodPlayer
{
    public int uid;
    public string name;
    public string levelName;

    /// <summary>
    /// Reads an int16 level-up id, an int32 uid and then a UTF name, in that order. A level id of 0
    /// or less, or one missing from config, leaves the placeholder text as the level name.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        int levelup = ios.ReadInt16();
        HeroLevelUp level = null;
        if (levelup > 0)
        {
            level = HeroLevelUp.LevelUpFetcher.GetLevelUpByNoCopy(levelup);
        }
        uid = ios.ReadInt32();
        levelName = level != null ? level.Name : "获取失败";
        name = NetUtils.ReadUTF(ios);
    }
}
