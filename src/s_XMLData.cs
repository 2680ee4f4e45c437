using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's text table: gameTextObj[index]["text"]. Read from Resources/gametext.txt beside the
/// program, one "index TAB text" line per entry.
/// </summary>
public static class s_XMLData {
    public static Dictionary<int, Dictionary<string, string>> gameTextObj = LoadText();

    static Dictionary<int, Dictionary<string, string>> LoadText() {
        Dictionary<int, Dictionary<string, string>> table = new Dictionary<int, Dictionary<string, string>>();
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "gametext.txt"))) {
            string[] parts = line.Split('\t', 2);
            if (parts.Length == 2) table[int.Parse(parts[0])] = new Dictionary<string, string> { { "text", parts[1] } };
        }
        return table;
    }
}
