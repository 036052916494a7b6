/// <summary>
/// Room of the TV in the A house. Only its TV states are used in this part of the program
/// (GameState.TV is compared with them); the room itself is not here.
/// </summary>
public class Tv_A_Room : Room
{
    /// <summary>
    /// Values of GameState.TV that the code names (0: off).
    /// </summary>
    public enum TvStates
    {
        TurnedOn = 1
    }
}
