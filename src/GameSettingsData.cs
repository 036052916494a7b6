/*
 * Serializable settings record with public fields so that JsonUtility can read and write it. Its
 * constructor supplies the defaults: the system language, the current screen size and full-screen
 * state, a 1280 by 720 windowed size, and fixed starting levels for audio and image options.
 */
using UnityEngine;

[System.Serializable]
public class GameSettingsData
{
    public LocalizationManager.Languages Language;
    public int ResolutionWidth;
    public int ResolutionHeight;
    public int WindowedResolutionWidth;
    public int WindowedResolutionHeight;
    public bool FullScreen;
    public int MusicVolume;
    public int SoundVolume;
    public int Brightness;
    public int Gamma;
    public int FilmGrain;
    public bool EnableXInput;

    public GameSettingsData()
    {
        Language = LocalizationManager.GetSystemLanguage();

        // Taken from the screen when the object is built, so the defaults follow whatever
        // resolution is active then.
        ResolutionWidth             = Screen.width;
        ResolutionHeight            = Screen.height;
        WindowedResolutionWidth     = 1280;
        WindowedResolutionHeight    = 720;
        FullScreen                  = Screen.fullScreen;
        MusicVolume                 = 10;
        SoundVolume                 = 10;
        Brightness                  = 5;
        Gamma                       = 5;
        FilmGrain                   = 1;
        EnableXInput                = true;
    }
}
