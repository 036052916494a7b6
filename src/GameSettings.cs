/*
 * Holds the player's settings as a GameSettingsData and keeps them in Settings.json under the
 * persistent data path. Construction loads at once, so Data is set as soon as the object exists. A
 * missing file, unparsable JSON or a null parse result all lead to fresh defaults that are written
 * back to disk immediately. Save writes the current Data over the file without any checks.
 */
using System.IO;
using UnityEngine;

public class GameSettings
{
    /// <summary>
    /// Resolved once, when the object is created.
    /// </summary>
    private readonly string SettingsDataPath = Path.Combine(Application.persistentDataPath, "Settings.json");

    //=========================================================================

    public GameSettingsData Data { get; private set; }

    //=========================================================================

    public GameSettings()
    {
        Load();
    }

    //=========================================================================

    public void Load()
    {
        if (!CheckSaveFile())
        {
            CreateDefaultSaveFile();
        }
        else
        {
            LoadSaveFile();
        }
    }

    public void Save()
    {
        SaveSettingsFile();
    }

    //=========================================================================

    private bool CheckSaveFile()
    {
        return File.Exists(SettingsDataPath);
    }

    private void CreateDefaultSaveFile()
    {
        Debug.Log("Settings.json not found or not valid. Creating a new one...");
        Data = new GameSettingsData();
        SaveSettingsFile();
    }

    private void LoadSaveFile()
    {
        Debug.Log("Settings.json has been found. Loading it...");
        try
        {
            // Only ArgumentException from the parse is caught; exceptions from reading the file
            // reach the caller.
            Data = JsonUtility.FromJson<GameSettingsData>(File.ReadAllText(SettingsDataPath));
        }
        catch (System.ArgumentException)
        {
            Data = null;
        }

        // A null result, or a file that is not valid JSON, is treated as an unusable file and
        // replaced with defaults, which are saved straight away.
        if (Data == null)
        {
            CreateDefaultSaveFile();
        }
    }

    private void SaveSettingsFile()
    {
        Debug.Log("Saving Settings.json...");
        // The second argument asks for indented, human-readable JSON.
        string JsonString = JsonUtility.ToJson(Data, true);
        // Replaces any existing file completely.
        File.WriteAllText(SettingsDataPath, JsonString);
    }
}
