// Stand-in for the game server: the config tables it shares with the game (src/Config), exported
// and loaded through the game's own loader, with GameConstUtils filled from them, unless this
// process has loaded them already (a test runs the game and the server in one process).
using System.IO;

namespace GameServer
{
    public static class ServerConfig
    {
        public static void Load(string configDir)
        {
            if (ConfigHelper.IsInited)
            {
                return;
            }
            foreach (string tsv in Directory.GetFiles(configDir, "*.tsv"))
            {
                string table = Path.GetFileNameWithoutExtension(tsv);
                ConfigHelper.Instance.Init(TUtils.MDEncode(table), new BinaryReader(new MemoryStream(ConfigExporter.Export(tsv))));
            }
            GameConstUtils.Init();
        }
    }
}
