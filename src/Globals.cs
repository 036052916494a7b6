using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Names and helpers shared by every part of the game: the scene list, scene loading, quitting and
/// the time format of the leaderboards.
/// </summary>
public static class Globals
{
    /// <summary>
    /// Every scene a room or menu can load. Each name is the scene's own name, so near-duplicates
    /// (Bedroom2 and Bedroom_2, LivingRoom2_A and LivingRoom2A...) are separate scenes.
    /// </summary>
    public enum Scenes
    {
        MainMenu,
        Intro,
        Intro_A,
        Intro_B,
        Intro_C,
        Intro_E,
        Entrance,
        EntrancesA,
        EntrancesB,
        Entrance_A,
        Entrance_A_02,
        Entrance2_A,
        LivingRoom,
        LivingRoom_B,
        LivingRoom_D,
        LivingRoom_A,
        Living_Room_A,
        LivingRoom_0_A,
        LivingRoom2,
        LivingRoom2_D,
        Living_Room_2D,
        LivingRoom2_A,
        LivingRoom2A,
        Living_Room_2A,
        PhoneBox_A,
        TelephoneExterior,
        Bedroom_1,
        Bedroom2,
        Bedroom_2,
        Bedroom2_A,
        Bathroom,
        Bathroom_A,
        Corridor,
        Corridor_A,
        Corridor_D,
        Corridor_DA,
        Office,
        Office_A,
        Office_D,
        Kitchen,
        Kitchen_A,
        Kitchen_D,
        AlarmKitchen,
        Laundry,
        Basement,
        Basement_A,
        Basement_D,
        Basement2_A,
        BasementExterior,
        BasementExterior_A,
        Island_A,
        IslandComputer_A,
        FinalBasement,
        OldSchool,
        Dimension,
        Dimension2_C,
        AlternateDimension,
        Stairs,
        StairsNoFade,
        MovingPlatform,
        FINALCALIFICACION
    }

    /// <summary>
    /// Contents of the beaker (GameState.BeakerContents). The values are flags: the resin adds 1
    /// (Entrance2_A), the blood adds 2 (Bathroom_A), and the hot water of the bathroom sink turns
    /// the blood and resin mix into the adhesive solution, 7.
    /// </summary>
    public enum BeakerContentsStates : byte
    {
        Empty = 0,
        Solution_RC_RH = 7
    }

    /// <summary>
    /// Loads the scene by its name; the load itself happens when the engine processes it.
    /// </summary>
    public static void LoadScene(Scenes Scene)
    {
        SceneManager.LoadScene(Scene.ToString());
    }

    /// <summary>
    /// Closes the game.
    /// </summary>
    public static void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Formats a play time as hours:minutes:seconds.milliseconds, e.g. 01:05:09.250. The hours are
    /// the total hours, so a time over a day keeps counting (25:00:00.000).
    /// </summary>
    public static string GetFormattedTime(TimeSpan Time)
    {
        return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (int)Time.TotalHours, Time.Minutes, Time.Seconds, Time.Milliseconds);
    }
}
