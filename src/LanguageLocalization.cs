using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the player's language, from Resources/Localization: a tab-separated table, the
/// first row naming the languages, the first column the English text.
/// </summary>
public class LanguageLocalization : Singleton<LanguageLocalization>
{
    private Dictionary<string, string> texts = new Dictionary<string, string>();

    private void Awake()
    {
        string[] rows = Resources.Load<TextAsset>("Localization").text.Replace("\r", "").Split('\n');
        int column = Array.IndexOf(rows[0].Split('\t'), Application.systemLanguage.ToString());
        for (int i = 1; i < rows.Length && column > 0; i++)
        {
            string[] cells = rows[i].Split('\t');
            if (cells.Length > column)
            {
                texts[cells[0]] = cells[column];
            }
        }
    }

    /// <summary>
    /// The text in the player's language, or the text itself where there is none.
    /// </summary>
    public string ConvertText(string text)
    {
        string converted;
        return texts.TryGetValue(text, out converted) ? converted : text;
    }
}
