using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the game data in a GAME_FILE_SIZE-byte file in the persistent data folder. Layout before
/// the XOR: CRC32 of bytes 4..127 at 0, GAME_DATA_VERSION at 4, the six endings at
/// GAME_DATA_OFFSET, TotalPlaythroughs at GAME_TOTAL_PLAYTHROUGHS_OFFSET and the game state block
/// at GAME_STATE_OFFSET (to the end); numbers in the machine's byte order. Every byte is XORed with
/// XORBytes, repeated.
/// </summary>
public class FileGameData : GameData
{
    private const string FILE_NAME = "Game.sav";

    private const int CRC_OFFSET = 0x00;
    private const int VERSION_OFFSET = 0x04;

    /// <summary>
    /// The file's path is fixed per instance from the persistent data folder.
    /// </summary>
    private readonly string GameDataPath = Path.Combine(Application.persistentDataPath, FILE_NAME);

    //=========================================================================

    protected override bool CheckGameData()
    {
        return File.Exists(GameDataPath);
    }

    /// <summary>
    /// Resets to the data of a first start (no endings, no playthroughs, a new game state) and
    /// writes it.
    /// </summary>
    protected override void CreateDefaultGameData()
    {
        InitializeGameData();

        // What the file held is dropped, so nothing of it is kept even if this write fails.
        GameDataBytes = null;
        SaveGameData(SaveMode.CreateNew);
    }

    /// <summary>
    /// Reads the file: Error when it can't be read or its size or version is wrong, CRCMismatch
    /// when its contents don't match the stored CRC; on Success the data (and the game state, in
    /// place) take the file's values.
    /// </summary>
    protected override LoadResult LoadGameData()
    {
        byte[] Bytes;
        LoadResult Result = ReadGameDataFile(out Bytes);

        if (Result != LoadResult.Success)
        {
            return Result;
        }

        Ending1 = Bytes[GAME_DATA_OFFSET + 0];
        Ending2 = Bytes[GAME_DATA_OFFSET + 1];
        Ending3 = Bytes[GAME_DATA_OFFSET + 2];
        Ending4 = Bytes[GAME_DATA_OFFSET + 3];
        Ending5 = Bytes[GAME_DATA_OFFSET + 4];
        Ending6 = Bytes[GAME_DATA_OFFSET + 5];
        TotalPlaythroughs = BitConverter.ToUInt32(Bytes, GAME_TOTAL_PLAYTHROUGHS_OFFSET);
        GameState.Read(Bytes, GAME_STATE_OFFSET);

        GameDataBytes = Bytes;

        return LoadResult.Success;
    }

    /// <summary>
    /// Writes the file. SaveWithoutGameState keeps the game state block stored in the file (as
    /// last read or written); the other modes write the current game state.
    /// </summary>
    protected override SaveResult SaveGameData(SaveMode Mode)
    {
        byte[] Bytes = new byte[GAME_FILE_SIZE];

        if (Mode == SaveMode.SaveWithoutGameState && GameDataBytes != null)
        {
            Array.Copy(GameDataBytes, GAME_STATE_OFFSET, Bytes, GAME_STATE_OFFSET, GAME_FILE_SIZE - GAME_STATE_OFFSET);
        }
        else
        {
            GameState.Write(Bytes, GAME_STATE_OFFSET);
        }

        Array.Copy(BitConverter.GetBytes(GAME_DATA_VERSION), 0, Bytes, VERSION_OFFSET, 4);

        Bytes[GAME_DATA_OFFSET + 0] = Ending1;
        Bytes[GAME_DATA_OFFSET + 1] = Ending2;
        Bytes[GAME_DATA_OFFSET + 2] = Ending3;
        Bytes[GAME_DATA_OFFSET + 3] = Ending4;
        Bytes[GAME_DATA_OFFSET + 4] = Ending5;
        Bytes[GAME_DATA_OFFSET + 5] = Ending6;
        Array.Copy(BitConverter.GetBytes(TotalPlaythroughs), 0, Bytes, GAME_TOTAL_PLAYTHROUGHS_OFFSET, 4);

        Array.Copy(BitConverter.GetBytes(ComputeCRC(Bytes)), 0, Bytes, CRC_OFFSET, 4);

        byte[] FileBytes = (byte[])Bytes.Clone();
        ApplyXOR(FileBytes);

        try
        {
            File.WriteAllBytes(GameDataPath, FileBytes);
        }
        catch (Exception E)
        {
            Debug.LogError("Can't write the save file: " + E.Message);
            return SaveResult.Error;
        }

        GameDataBytes = Bytes;

        return SaveResult.Success;
    }

    //=========================================================================

    /// <summary>
    /// Reads and checks the file; Bytes holds its decoded contents only on Success.
    /// </summary>
    private LoadResult ReadGameDataFile(out byte[] Bytes)
    {
        Bytes = null;
        byte[] FileBytes;

        try
        {
            FileBytes = File.ReadAllBytes(GameDataPath);
        }
        catch (Exception E)
        {
            Debug.LogError("Can't read the save file: " + E.Message);
            return LoadResult.Error;
        }

        if (FileBytes.Length != GAME_FILE_SIZE)
        {
            return LoadResult.Error;
        }

        ApplyXOR(FileBytes);

        if (BitConverter.ToInt32(FileBytes, VERSION_OFFSET) != GAME_DATA_VERSION)
        {
            return LoadResult.Error;
        }

        if (BitConverter.ToUInt32(FileBytes, CRC_OFFSET) != ComputeCRC(FileBytes))
        {
            return LoadResult.CRCMismatch;
        }

        Bytes = FileBytes;

        return LoadResult.Success;
    }

    /// <summary>
    /// CRC32 of everything after the CRC field.
    /// </summary>
    private uint ComputeCRC(byte[] Bytes)
    {
        return crc32.ComputeChecksum(Bytes, VERSION_OFFSET, GAME_FILE_SIZE - VERSION_OFFSET);
    }

    /// <summary>
    /// XORs the bytes with XORBytes, repeated; applying it twice gives the bytes back.
    /// </summary>
    private void ApplyXOR(byte[] Bytes)
    {
        for (int i = 0; i < Bytes.Length; i++)
        {
            Bytes[i] ^= XORBytes[i % XORBytes.Length];
        }
    }
}
