/// <summary>
/// Room of the TV in the A house. Only its TV states are used in this part of the program
/// (GameState.TV is compared with them); the room itself is not here.
/// </summary>
public class Tv_A_Room : Room
{
    /// <summary>
    /// Values of GameState.TV.
    /// </summary>
    public enum TvStates
    {
        TurnedOff = 0,
        TurnedOn = 1,
        /// <summary>
        /// The clocks' code has been entered in LivingRoom_A (the code counts only while the TV is
        /// on).
        /// </summary>
        ClocksCodeEntered = 2
    }
}
