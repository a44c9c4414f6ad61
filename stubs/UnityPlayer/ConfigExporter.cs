// Stand-in for the game's table exporter: turns each src/Config/<Table>.tsv into the binary table
// asset that the build ships, named TUtils.MDEncode(<Table>).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

public static class ConfigExporter
{
    /// <summary>
    /// Row 1 holds the column names, row 2 each column's type, then one row per record. The asset is
    /// the Int16 row count and then each row's columns in order.
    /// </summary>
    public static byte[] Export(string tsvPath)
    {
        string[] lines = File.ReadAllLines(tsvPath, Encoding.UTF8);
        if (lines.Length < 2)
        {
            throw new InvalidDataException(tsvPath + ": needs a name row and a type row");
        }
        string[] types = lines[1].Split('\t');
        var rows = new List<string[]>();
        for (int i = 2; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = lines[i].Split('\t');
            if (cells.Length != types.Length)
            {
                throw new InvalidDataException(string.Format("{0}:{1}: {2} cells for {3} columns", tsvPath, i + 1, cells.Length, types.Length));
            }
            rows.Add(cells);
        }
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        writer.Write((short)rows.Count);
        foreach (string[] cells in rows)
        {
            for (int c = 0; c < types.Length; c++)
            {
                try
                {
                    WriteCell(writer, types[c].Trim(), cells[c]);
                }
                catch (FormatException e)
                {
                    throw new InvalidDataException(string.Format("{0}: column {1} value '{2}': {3}", tsvPath, c + 1, cells[c], e.Message));
                }
            }
        }
        return stream.ToArray();
    }

    /// <summary>Writes every table of the folder as Resources/Config/&lt;key&gt;.bytes under dataPath.</summary>
    public static void ExportAll(string configDir, string dataPath)
    {
        string outDir = Path.Combine(dataPath, "Resources", "Config");
        if (Directory.Exists(outDir))
        {
            Directory.Delete(outDir, true);
        }
        Directory.CreateDirectory(outDir);
        foreach (string tsv in Directory.GetFiles(configDir, "*.tsv"))
        {
            string table = Path.GetFileNameWithoutExtension(tsv);
            File.WriteAllBytes(Path.Combine(outDir, TUtils.MDEncode(table) + ".bytes"), Export(tsv));
        }
    }

    private static void WriteCell(BinaryWriter writer, string type, string cell)
    {
        if (type.EndsWith("[]"))
        {
            string[] items = cell.Length == 0 ? new string[0] : cell.Split('|');
            writer.Write((byte)items.Length);
            foreach (string item in items)
            {
                WriteCell(writer, type.Substring(0, type.Length - 2), item);
            }
            return;
        }
        switch (type)
        {
            case "byte": writer.Write(byte.Parse(cell, CultureInfo.InvariantCulture)); break;
            case "short": writer.Write(short.Parse(cell, CultureInfo.InvariantCulture)); break;
            case "int": writer.Write(int.Parse(cell, CultureInfo.InvariantCulture)); break;
            case "long": writer.Write(long.Parse(cell, CultureInfo.InvariantCulture)); break;
            case "bool": writer.Write(cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase)); break;
            case "float": writer.Write(float.Parse(cell, CultureInfo.InvariantCulture)); break;
            case "string": NetUtils.WriteUTF(writer, cell); break;
            default: throw new InvalidDataException("unknown column type " + type);
        }
    }
}
