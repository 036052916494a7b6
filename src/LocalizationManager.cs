using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Gives the text of each text ID in the current language. Each language has a text table in
/// Resources/Localization/(language name), one "ID=text" line per text ("\n" in a text is a line
/// break; blank lines are skipped).
/// </summary>
public class LocalizationManager
{
    /// <summary>
    /// Languages of the game; each name is also the name of its text table.
    /// </summary>
    public enum Languages
    {
        English,
        Spanish
    }

    /// <summary>
    /// Raised when the language changes, so the texts on screen can be refreshed.
    /// </summary>
    public delegate void LanguageChangedHandler(Languages Language);

    /// <summary>
    /// Raised when the language changes, so the texts on screen can be refreshed.
    /// </summary>
    public event LanguageChangedHandler LanguageChanged;

    /// <summary>
    /// Texts of the current language by ID; null until a table is loaded.
    /// </summary>
    private Dictionary<string, string> Texts;

    private Languages _Language;

    /// <summary>
    /// Starts in the system language; its table loads on the first text asked for.
    /// </summary>
    public LocalizationManager()
    {
        _Language = GetSystemLanguage();
    }

    /// <summary>
    /// Current language. Setting another language loads its table and raises LanguageChanged.
    /// </summary>
    public Languages Language
    {
        get { return _Language; }
        set
        {
            if (Texts != null && value == _Language)
                return;

            bool Changed = value != _Language;

            _Language = value;
            LoadTexts();

            if (Changed && LanguageChanged != null)
                LanguageChanged(_Language);
        }
    }

    /// <summary>
    /// Spanish when the system's UI language is Spanish, else English.
    /// </summary>
    public static Languages GetSystemLanguage()
    {
        if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es")
            return Languages.Spanish;

        return Languages.English;
    }

    /// <summary>
    /// Text of the ID in the current language. An ID missing from the table gives "#ID" (and a
    /// warning), so it shows on screen; no ID gives an empty text.
    /// </summary>
    public string GetText(string ID)
    {
        if (string.IsNullOrEmpty(ID))
            return string.Empty;

        if (Texts == null)
            LoadTexts();

        string Text;

        if (Texts.TryGetValue(ID, out Text))
            return Text;

        Debug.LogWarning("Text ID '" + ID + "' is not in the " + _Language + " text table.");
        return "#" + ID;
    }

    /// <summary>
    /// Loads the table of the current language.
    /// </summary>
    private void LoadTexts()
    {
        Texts = new Dictionary<string, string>();

        TextAsset Table = Resources.Load<TextAsset>("Localization/" + _Language.ToString());

        if (Table == null)
        {
            Debug.LogWarning("Text table Localization/" + _Language + " not found.");
            return;
        }

        string[] Lines = Table.text.Split('\n');

        for (int i = 0; i < Lines.Length; i++)
        {
            string Line = Lines[i].TrimEnd('\r');
            int Separator = Line.IndexOf('=');

            if (Separator <= 0)
                continue;

            Texts[Line.Substring(0, Separator)] = Line.Substring(Separator + 1).Replace("\\n", "\n");
        }
    }
}
