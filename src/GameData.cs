/*
 * Keeps the record of which endings have been completed, a playthrough count and the current
 * GameState, and leaves the actual storage to subclasses through four abstract hooks. Construction
 * resets everything to a blank record, so a GameState exists before any load. Load asks the
 * subclass whether data exists, loads it, and falls back to the subclass's defaults on a missing,
 * failed or CRC-mismatched load, while still returning the original result so callers can tell
 * what happened. Save only turns its flag into a SaveMode and hands off to SaveGameData.
 */
using UnityEngine;

public abstract class GameData
{
    /// <summary>
    /// Created once in the constructor and kept for subclasses to use.
    /// </summary>
    protected Crc32  crc32;

    protected readonly byte[] XORBytes = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 };

    protected const int GAME_FILE_SIZE          = 128;
    protected const int GAME_DATA_VERSION       = 1;
    protected const int GAME_DATA_OFFSET        = 0x10;
    protected const int GAME_TOTAL_PLAYTHROUGHS_OFFSET  = 0x1C;
    protected const int GAME_STATE_OFFSET       = 0x20;

    protected byte[]    GameDataBytes;

    public  byte        Ending1;
    public  byte        Ending2;
    public  byte        Ending3;
    public  byte        Ending4;
    public  byte        Ending5;
    public  byte        Ending6;

    protected enum SaveMode { CreateNew, SaveWithoutGameState, SaveWithGameState }
    public enum LoadResult { Success, Error, SaveNotFound, CRCMismatch }
    public enum SaveResult { Success, Error }

    /// <summary>
    /// Used to number the next GameState, so it must be set before ResetGameState is called.
    /// </summary>
    public  uint        TotalPlaythroughs;
    private GameState   _GameState;

    protected abstract bool        CheckGameData();
    protected abstract void        CreateDefaultGameData();
    protected abstract LoadResult  LoadGameData();
    protected abstract SaveResult  SaveGameData(SaveMode Mode);

    //=========================================================================

    public GameData()
    {
        // Set before InitializeGameData so the checksum object already exists by the time any
        // subclass code runs.
        crc32 = new Crc32();

        InitializeGameData();
    }

    //=========================================================================

    public bool IsAnyEndingCompleted         { get { return (Ending1 == 1 || Ending2 == 1 || Ending3 == 1 || Ending4 == 1 || Ending5 == 1 || Ending6 == 1);  } }
    /// <summary>
    /// An ending counts as completed only when its byte is exactly 1; a value of 2 would not count.
    /// </summary>
    public bool IsAnyOfMainEndingsCompleted  { get { return (Ending1 == 1 || Ending2 == 1 || Ending3 == 1); } }
    public bool AreAllOfMainEndingsCompleted { get { return (Ending1 == 1 && Ending2 == 1 && Ending3 == 1); } }
    public bool AreAllEndingsCompleted       { get { return (Ending1 == 1 && Ending2 == 1 && Ending3 == 1 && Ending4 == 1 && Ending5 == 1 && Ending6 == 1); } }

    public GameState GameState { get { return _GameState; } }

    //=========================================================================

    protected void InitializeGameData()
    {
        Ending1 = 0;
        Ending2 = 0;
        Ending3 = 0;
        Ending4 = 0;
        Ending5 = 0;
        Ending6 = 0;
        TotalPlaythroughs = 0;
        // Runs after TotalPlaythroughs is zeroed, so a fresh object's GameState receives 1.
        ResetGameState();
    }

    public void ResetGameState()
    {
        // Builds a new GameState from the next playthrough number, for example 4 when
        // TotalPlaythroughs is 3; at uint.MaxValue the sum wraps to 0 in the default unchecked
        // context.
        _GameState = new GameState(TotalPlaythroughs + 1);
    }

    public GameData.LoadResult Load()
    {
        if (CheckGameData())
        {
            Debug.Log("Game data found. Loading it...");
            GameData.LoadResult LoadResult = LoadGameData();
            if (LoadResult == GameData.LoadResult.CRCMismatch)
            {
                Debug.Log("CRC Mismatch. Creating new game data...");
                CreateDefaultGameData();
            }
            else if (LoadResult == GameData.LoadResult.Error)
            {
                Debug.Log("Error loading save file. Creating new game data...");
                CreateDefaultGameData();
            }
            // Error and CRCMismatch are returned even though defaults have already replaced the
            // data, so the caller can report the failure.
            return LoadResult;
        }
        else
        {
            Debug.Log("Game data not found. Creating new one...");
            CreateDefaultGameData();
            return GameData.LoadResult.SaveNotFound;
        }
    }

    public SaveResult Save(bool SaveGameState)
    {
        Debug.Log("Saving game data...");
        // Save never passes SaveMode.CreateNew.
        return SaveGameData(SaveGameState ? SaveMode.SaveWithGameState : SaveMode.SaveWithoutGameState);
    }

    public void Delete()
    {
    }
}
