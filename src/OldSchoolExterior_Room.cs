using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------
//  Old School Exterior Room class                                        |
//-------------------------------------------------------------------------
// The Room class manages the states of each game room.                   |
// It processes the interactions with each scene element, runs the        |
// puzzles and finally decides which room is to be changed next.          |
//-------------------------------------------------------------------------
public class OldSchoolExterior_Room : Room
{
    #region Constants and Readonly
    #endregion Constants and Readonly

    #region Variable declarations
    #endregion Variable declarations

    #region Methods

    #region Event-driven methods

    //-------------------------------------------------------------------------
    //  EnterRoom()                                                           |
    //-------------------------------------------------------------------------
    // Initialization code.                                                   |
    //-------------------------------------------------------------------------
    protected override void EnterRoom()
    {
        base.EnterRoom();

        // This room only runs the ending, so the inventory stays hidden the whole time.
        UIManager.Instance.InventoryManager.ForceHide(true);
    }

    #endregion Event-driven methods

    #region Other methods

    //-------------------------------------------------------------------------
    //  ProcessRoomStates()                                                   |
    //-------------------------------------------------------------------------
    // Deals with the room states.                                            |
    //-------------------------------------------------------------------------
    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        // The room has no objects; it runs a fixed sequence where timers and fade callbacks move
        // it on.
        switch (SubState)
        {
            // Show the waiting text and start the timer
            case 0:
                SetInteractionText("...", CursorBehaviour.CursorModes.Disabled, false);
                // SubState is raised here and again by the timer callback about 2 seconds later,
                // which lands on 2; case 1 only waits.
                GameManager.Instance.TimingManager.NewTimer(2, () => { SubState++; });
                SubState++;
                break;

            // This state indicates that it's waiting for time to pass
            case 1:
                break;

            // Wait for more input
            case 2:
                SetLocalizedInteractionText("oldschool_exterior_1");
                if (Interact() == true)
                {
                    UIManager.Instance.FadeManager.SetFade(1f, Color.black, 1f, () => { SubState++; });
                    // As with the timer, one increment goes to 3 now and the fade callback moves
                    // it to 4 when the fade ends.
                    SubState++;
                }
                break;

            // Wait for the fade to finish
            case 3:
                break;

            // Show the ending text
            case 4:
                SetInteractionTextColor(new Color(0.86f, 0, 0, 1));
                SetLocalizedInteractionText("oldschool_exterior_2");
                GameManager.Instance.GameCanvas.enabled = false;
                // The fade is cleared at once and the game canvas disabled, so only the red ending
                // text stays on screen.
                UIManager.Instance.FadeManager.SetFade(0, Color.black, 0);
                if (Interact() == true)
                {
                    FinishGame(Endings.Ending6);
                }
                break;
        }
    }

    #endregion Other methods

    #endregion Methods
}
