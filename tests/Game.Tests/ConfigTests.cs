using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped tables, exported and loaded through AssetsLoader and ConfigHelper as the start does.
/// </summary>
public class ConfigTests
{
    private static void LoadShippedTables()
    {
        // Both data paths point into the temp folder, so the export, the load and PlayerPrefs all
        // read and write there.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-config-tests");
        Application.dataPath = Path.Combine(Application.persistentDataPath, "Data");
        PlayerPrefs.Reload();
        ConfigExporter.ExportAll(Path.Combine(System.AppContext.BaseDirectory, "Config"), Application.dataPath);
        AssetsLoader.Instance.LoadConfig();
        // The load finishes asynchronously; this polls every 10 ms until the helper reports it is
        // done.
        while (!ConfigHelper.Instance.IsInitOver())
        {
            System.Threading.Thread.Sleep(10);
        }
        Assert.Null(AssetsLoader.Instance.ConfigError);
    }

    [Fact]
    public void EveryShippedTableLoadsAndReadsBackThroughTheFetchers()
    {
        LoadShippedTables();
        int tables = Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Config"), "*.tsv").Length;
        // Adding or removing a shipped table has to change this count.
        Assert.Equal(81, tables);

        Assert.Equal(20, HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(20).Level);
        Assert.Contains("{0}", LobbyDialogue.LobbyDialogueFetcher.GetLobbyDialogStrNoCopy("desc_login_wait"));
        Assert.Equal("账号或密码错误", ErrorStatus.ErrorStatusFetcher.GetErrorStatusByCopy(30010003).Name);
        Assert.NotEmpty(Cave.CaveFetcher.GetCaveListNoCopy());
        // Init runs after the load so the constants are read from the tables just loaded.
        GameConstUtils.Init();
        Assert.True(GameConstUtils.passport_find_account);
        Assert.Equal(100000000, GameConstUtils.max_gold);
        Assert.Equal("服务器排队中，您前面还有7人，请耐心等待。", LobbyDialogue.GetDescStr("desc_login_wait", "7"));
    }

    [Fact]
    public void LoadingTheAchievementTableAgainKeepsItsCounts()
    {
        LoadShippedTables();
        // Cloned because the array is checked after a second load, which must not add to the
        // counts.
        int[] first = (int[])Achievement.AchieveCout.Clone();
        LoadShippedTables();
        Assert.True(first[0] > 0);
        Assert.Equal(first, Achievement.AchieveCout);
    }

    /// <summary>Two rows with one Idx: the first is kept and the stream stays aligned for the rest.</summary>
    [Fact]
    public void ADuplicateIdxKeepsTheFirstRow()
    {
        string tsv = Path.Combine(Path.GetTempPath(), "ErrorStatus.tsv");
        // A header row, a type row, then data rows; the id 5 appears twice.
        File.WriteAllText(tsv, "Idx\tName\nint\tstring\n5\tfirst\n5\tsecond\n6\tthird\n");
        var reader = new BinaryReader(new MemoryStream(ConfigExporter.Export(tsv)));
        ConfigHelper.Instance.Init(TUtils.MDEncode("ErrorStatus"), reader);

        Assert.Equal("first", ErrorStatus.ErrorStatusFetcher.GetErrorStatusByCopy(5).Name);
        Assert.Equal("third", ErrorStatus.ErrorStatusFetcher.GetErrorStatusByCopy(6).Name);
        // The shipped tables are loaded back so the overwritten ErrorStatus table does not reach
        // other tests.
        LoadShippedTables();
    }

    [Fact]
    public void ALookupInAnEmptyTableMarksTheLocalDataForReloading()
    {
        LoadShippedTables();
        PlayerPrefs.DeleteKey("ResetGameData");
        Assert.Null(Title.TitleFetcher.GetTitleByCopy(-1));
        // A miss in a table that loaded rows leaves the reload flag unset.
        Assert.Equal(0, PlayerPrefs.GetInt("ResetGameData"));

        var empty = new MemoryStream();
        // A stream that holds only a zero short leaves the table with no rows.
        new BinaryWriter(empty).Write((short)0);
        empty.Position = 0;
        ConfigHelper.Instance.Init(TUtils.MDEncode("Title"), new BinaryReader(empty));
        Assert.Null(Title.TitleFetcher.GetTitleByCopy(1));
        // A lookup in the empty table sets the flag that marks local data for reloading.
        Assert.Equal(1, PlayerPrefs.GetInt("ResetGameData"));
        LoadShippedTables();
    }
}
