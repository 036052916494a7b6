/*
 * Runs the alternate bathroom as a state machine over RoomState, the base SubState and flags in
 * GameManager.Instance.GameState. While Plank is 0 the plank is hidden and the organ and bathtub
 * colliders are disabled. On the first visit, while NotADream is 0, a timed intro runs and then
 * loads Bedroom2_A; after that, only the exit and the greasy pipe are checked. Once Plank is
 * nonzero it is forced to 2, and the organ and bathtub checks are made as well. The bathtub sets
 * bit 2 of BeakerContents, which Bathroom_Room later tests together with bit 1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for Bathroom_A room.
/// </summary>
public class Bathroom_A_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image OrganBGImage;
    [SerializeField]
    private Image BathtubBGImage;
    [SerializeField]
    private Image OrganImage;
    [SerializeField]
    private Image PlankImage;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject Bedroom2AIO;
    [SerializeField]
    private InteractableObject GreasyPipeIO;
    [SerializeField]
    private InteractableObject OrganIO;
    [SerializeField]
    private InteractableObject BathtubIO;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip SecondDimensionAudioClip;

    /// <summary>
    /// What the player is focused on; it starts at None, the enum's zero value, and every non-None
    /// state returns to None once Interact() returns true.
    /// </summary>
    private RoomStates RoomState;

    //------------------------------------------------------------------------
    // Room handling ---------------------------------------------------------
    //------------------------------------------------------------------------

    private enum RoomStates
    {
        None,
        GreasyPipe,
        Organ,
        Bathtub
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        // Plank == 0 selects the layout without the plank; any other value takes the else branch,
        // which also rewrites Plank to 2.
        if (GameManager.Instance.GameState.Plank == 0)
        {
            ShowImage(PlankImage, false);

            switch (RoomState)
            {
                //------------------------------------------------------------  
                case RoomStates.None:

                    // Disabled again on each call in None while the plank is absent, so the organ
                    // and bathtub cannot be picked in this layout.
                    OrganIO.Enable(false);
                    BathtubIO.Enable(false);

                    if (GameManager.Instance.GameState.NotADream == 0)
                    {
                        // Intro sequence: SubState 0 (or any unlisted value) sets up, 1 waits, 2
                        // restores pausing, 3 and 4 each wait for a confirm.
                        switch (SubState)
                        {
                            //------------------------------------------------------------  
                            default:

                                SoundManager.Instance.PlayMusic(SecondDimensionAudioClip);

                                SetLocalizedInteractionText("omg_wtf_1", CursorBehaviour.CursorModes.Disabled, false);
                                CanPause = false;

                                // The timer callback raises SubState from 1 to 2 after 2 seconds;
                                // the immediate increment below moves 0 to 1 first, so the setup
                                // runs only once.
                                GameManager.Instance.TimingManager.NewTimer(2.0f, delegate { SubState++; });

                                SubState++;

                                break;

                            //------------------------------------------------------------  
                            case 1:

                                // Waits for the timer.
                                break;

                            //------------------------------------------------------------  
                            case 2:

                                CanPause = true;

                                // Shown again with default arguments now that the disabled-cursor
                                // phase is over.
                                SetLocalizedInteractionText("omg_wtf_1");

                                SubState++;

                                break;

                            //------------------------------------------------------------  
                            case 3:

                                if (Interact())
                                {
                                    SubState++;
                                }

                                break;

                            //------------------------------------------------------------  
                            case 4:

                                SetLocalizedInteractionText("omg_wtf_2");

                                if (Interact())
                                {
                                    // SubState goes back to 0 before leaving, and NotADream = 1
                                    // makes later visits take the else branch instead of replaying
                                    // the intro.
                                    SubState = 0;
                                    GameManager.Instance.GameState.NotADream = 1;

                                    LoadScene(Globals.Scenes.Bedroom2_A, Room.TransitionType.None);
                                }

                                break;
                        }
                    }
                    else
                    {
                        SetLocalizedDescriptionText("banoa_1");

                        // Checks the interaction points.
                        if (CheckInteraction(Bedroom2AIO))
                        {
                            LoadScene(Globals.Scenes.Bedroom2_A, Room.TransitionType.None);
                        }
                        if (CheckInteraction(GreasyPipeIO))
                        {
                            RoomState = RoomStates.GreasyPipe;
                        }

                    }

                    break;

                //------------------------------------------------------------  
                case RoomStates.GreasyPipe:

                    // TestTube 1 is the only value that fills the tube here: it becomes 2 and
                    // TestTubeFilled is granted, so the fill happens once.
                    if (GameManager.Instance.GameState.TestTube == 1)
                    {
                        SetLocalizedInteractionText("banoa_2");

                        if (Interact())
                        {
                            GameManager.Instance.GameState.TestTube = 2;
                            GetItem(ItemsData.ItemIDs.TestTubeFilled);

                            RoomState = RoomStates.None;
                        }
                    }
                    else
                    {
                        // Other TestTube values only show text: banoa_9 when TestTube is 0 and
                        // Beaker is 1, otherwise banoa_3.
                        if (GameManager.Instance.GameState.TestTube == 0 && GameManager.Instance.GameState.Beaker == 1)
                        {
                            SetLocalizedInteractionText("banoa_9");
                        }
                        else
                        {
                            SetLocalizedInteractionText("banoa_3");
                        }

                        if (Interact())
                        {
                            RoomState = RoomStates.None;
                        }
                    }

                    break;
            }
        }
        else
        {
            ShowImage(PlankImage, true);

            // Forced to 2 on every call in this layout, so a value of 1 is rewritten on the first
            // pass.
            GameManager.Instance.GameState.Plank = 2;

            // The organ picture stays visible until Organ becomes 1 in the Organ state below.
            if (GameManager.Instance.GameState.Organ == 0)
            {
                ShowImage(OrganImage, true);
            }
            else
            {
                ShowImage(OrganImage, false);
            }

            switch (RoomState)
            {
                //------------------------------------------------------------  
                case RoomStates.None:

                    SetLocalizedDescriptionText("banoa_4");

                    // Checks the interaction points.
                    if (CheckInteraction(Bedroom2AIO))
                    {
                        LoadScene(Globals.Scenes.Bedroom2_A, Room.TransitionType.None);
                    }
                    if (CheckInteraction(GreasyPipeIO))
                    {
                        RoomState = RoomStates.GreasyPipe;
                    }
                    // Each hit assigns RoomState, so if several colliders report true on the same
                    // call, the later assignment wins.
                    if (CheckInteraction(OrganIO))
                    {
                        RoomState = RoomStates.Organ;
                    }
                    if (CheckInteraction(BathtubIO))
                    {
                        RoomState = RoomStates.Bathtub;
                    }

                    break;

                //------------------------------------------------------------  
                case RoomStates.GreasyPipe:

                    // In this layout the pipe only shows text; the test tube cannot be filled
                    // here.
                    SetLocalizedInteractionText("banoa_3");

                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }

                    break;

                //------------------------------------------------------------  
                case RoomStates.Organ:

                    if (GameManager.Instance.GameState.Organ == 0)
                    {
                        ShowImage(OrganBGImage, true);

                        SetLocalizedInteractionText("banoa_5");

                        if (Interact())
                        {
                            ShowImage(OrganBGImage, false);

                            // Organ = 1 both hides OrganImage on later calls and switches this
                            // state to the banoa_6 reply.
                            GameManager.Instance.GameState.Organ = 1;
                            GetItem(ItemsData.ItemIDs.Organ);

                            RoomState = RoomStates.None;
                        }
                    }
                    else
                    {
                        SetLocalizedInteractionText("banoa_6");

                        if (Interact())
                        {
                            RoomState = RoomStates.None;
                        }
                    }

                    break;

                //------------------------------------------------------------  
                case RoomStates.Bathtub:

                    ShowImage(BathtubBGImage, true);

                    // Offered only while the beaker is held (Beaker 1) and bit 2 of BeakerContents
                    // is clear. For example, contents 1 passes because 1 & 2 = 0, while contents 2
                    // or 3 fail.
                    if (GameManager.Instance.GameState.Beaker == 1 && (GameManager.Instance.GameState.BeakerContents & 2) == 0)
                    {
                        SetLocalizedInteractionText("banoa_8");

                        if (Interact())
                        {
                            // The item depends on bit 1. With contents 1 the player gets
                            // BeakerBloodAndResin and the contents become 1 | 2 = 3; with contents
                            // 0 the player gets BeakerBlood and the contents become 2.
                            if ((GameManager.Instance.GameState.BeakerContents & 1) == 1)
                            {
                                GetItem(ItemsData.ItemIDs.BeakerBloodAndResin);
                            }
                            else
                            {
                                GetItem(ItemsData.ItemIDs.BeakerBlood);
                            }

                            GameManager.Instance.GameState.BeakerContents |= 2;

                            ShowImage(BathtubBGImage, false);
                            RoomState = RoomStates.None;
                        }
                    }
                    else
                    {
                        SetLocalizedInteractionText("banoa_7");

                        if (Interact())
                        {
                            ShowImage(BathtubBGImage, false);
                            RoomState = RoomStates.None;
                        }
                    }

                    break;
            }
        }
    }
}
