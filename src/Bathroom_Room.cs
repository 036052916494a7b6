/*
 * Runs the bathroom as a state machine. From None, collider hits move RoomState to a focus state,
 * and most focus states show a localized text and return to None on Interact(). The WC trades
 * Sweater 1 for the small key. The sink has three modes, chosen by MasterKey and Pliers: a dry
 * sink, running water that yields the lockpick once, and a SubState sequence that checks
 * BeakerContents, the temperature and the medal pieces. WaterAudioSource holds the looped tap
 * sound while water runs, and every sink exit stops it and clears it. GetWaterText turns
 * CurrentTemperature into the water description.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for Bathroom room.
/// </summary>
public class Bathroom_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image SinkBGImage;
    [SerializeField]
    private Image SinkWaterBGImage;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject Bedroom2IO;
    [SerializeField]
    private InteractableObject SwitchIO;
    [SerializeField]
    private InteractableObject WCIO;
    [SerializeField]
    private InteractableObject SinkIO;
    [SerializeField]
    private InteractableObject MirrorIO;
    [SerializeField]
    private InteractableObject TowelIO;
    [SerializeField]
    private InteractableObject CupboardIO;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip SwitchAudioClip;
    [SerializeField]
    private AudioClip TapWaterAudioClip;

    private RoomStates RoomState;

    /// <summary>
    /// Non-null only while the tap loop plays; the null checks before PlaySoundLooped keep repeated
    /// calls in Sink from stacking loops.
    /// </summary>
    private AudioSource WaterAudioSource;

    //------------------------------------------------------------------------
    // Room handling ---------------------------------------------------------
    //------------------------------------------------------------------------

    private enum RoomStates
    {
        None,
        Towel,
        Cupboard,
        Mirror,
        WC,
        Sink,
        Switch
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            //------------------------------------------------------------  
            case RoomStates.None:

                // Default text
                SetLocalizedDescriptionText("bano_1");

                // Checks the interaction points.
                if (CheckInteraction(Bedroom2IO))
                {
                    LoadScene(Globals.Scenes.Bedroom2, Room.TransitionType.None);
                }
                if (CheckInteraction(TowelIO))
                {
                    RoomState = RoomStates.Towel;
                }
                if (CheckInteraction(CupboardIO))
                {
                    RoomState = RoomStates.Cupboard;
                }
                if (CheckInteraction(MirrorIO))
                {
                    RoomState = RoomStates.Mirror;
                }
                if (CheckInteraction(WCIO))
                {
                    RoomState = RoomStates.WC;
                }
                if (CheckInteraction(SinkIO))
                {
                    RoomState = RoomStates.Sink;
                }
                if (CheckInteraction(SwitchIO))
                {
                    // Played at the moment of the hit rather than in the Switch state, so it
                    // sounds once per activation, not on each call while the text is up.
                    SoundManager.Instance.PlaySound(SwitchAudioClip, 0.4f, 0.5f);
                    RoomState = RoomStates.Switch;
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.Towel:

                SetLocalizedInteractionText("bano_2");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.Cupboard:

                SetLocalizedInteractionText("bano_4");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.Mirror:

                SetLocalizedInteractionText("bano_9");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.WC:

                // Sweater 0 gives one reply, 1 hands over the key, and any other value (2 after
                // the trade) gives a third reply.
                if (GameManager.Instance.GameState.Sweater == 0)
                {
                    SetLocalizedInteractionText("bano_10");

                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                else if (GameManager.Instance.GameState.Sweater == 1)
                {
                    SetLocalizedInteractionText("bano_11");

                    if (Interact())
                    {
                        // Sweater = 2 makes the trade a one-off, and WaterValveKey = 1 is recorded
                        // alongside the SmallKey item.
                        GameManager.Instance.GameState.Sweater = 2;
                        GameManager.Instance.GameState.WaterValveKey = 1;
                        GetItem(ItemsData.ItemIDs.SmallKey);

                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    SetLocalizedInteractionText("bano_12");

                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.Sink:

                // MasterKey 0 selects the water and dry modes below; a nonzero MasterKey selects
                // the SubState sequence.
                if (GameManager.Instance.GameState.MasterKey == 0)
                {
                    // Water runs only when Pliers is 2; any other value shows the dry sink image
                    // and bano_13.
                    if (GameManager.Instance.GameState.Pliers == 2)
                    {
                        ShowImage(SinkWaterBGImage, true);

                        if (WaterAudioSource == null)
                        {
                            WaterAudioSource = SoundManager.Instance.PlaySoundLooped(TapWaterAudioClip, 0.6f, -0.5f);
                        }
                        
                        if (GameManager.Instance.GameState.Lockpick == 0)
                        {
                            SetLocalizedInteractionText("bano_14");

                            if (Interact())
                            {
                                GameManager.Instance.GameState.Lockpick = 1;
                                GetItem(ItemsData.ItemIDs.Lockpick);

                                WaterAudioSource.Stop();
                                WaterAudioSource = null;

                                ShowImage(SinkWaterBGImage, false);
                                RoomState = RoomStates.None;
                            }
                        }
                        else
                        {
                            // Once the lockpick has been taken, only the temperature description
                            // is shown.
                            SetInteractionText(GetWaterText());

                            if (Interact())
                            {
                                WaterAudioSource.Stop();
                                WaterAudioSource = null;

                                ShowImage(SinkWaterBGImage, false);
                                RoomState = RoomStates.None;
                            }
                        }
                    }
                    else
                    {
                        ShowImage(SinkBGImage, true);

                        SetLocalizedInteractionText("bano_13");

                        if (Interact())
                        {
                            ShowImage(SinkBGImage, false);
                            RoomState = RoomStates.None;
                        }                        
                    }
                }
                else
                {
                    // Sequence: 0 (default) starts water and text, 1 waits for a confirm, 2
                    // chooses the outcome without waiting, and 3, 4 and 5 wait for a confirm, then
                    // stop the loop and reset.
                    switch (SubState)
                    {
                        //------------------------------------------------------------  
                        default:

                            if (WaterAudioSource == null)
                            {
                                WaterAudioSource = SoundManager.Instance.PlaySoundLooped(TapWaterAudioClip, 0.8f, 0.0f);
                            }
                            
                            ShowImage(SinkWaterBGImage, true);

                            SetInteractionText(GetWaterText());

                            // Set straight to 1 so the setup runs once per visit; every exit below
                            // sets SubState back to 0 for the next visit.
                            SubState = 1;
                            break;

                        //------------------------------------------------------------  
                        case 1:

                            if (Interact())
                            {
                                // Goes on to the outcome check only while the beaker is held and
                                // not already Solution_RC_RH; otherwise the water is shut off and
                                // the state closes.
                                if (GameManager.Instance.GameState.Beaker == 1 && GameManager.Instance.GameState.BeakerContents != (byte) Globals.BeakerContentsStates.Solution_RC_RH)
                                {
                                    SubState = 2;
                                }
                                else
                                {
                                    WaterAudioSource.Stop();
                                    WaterAudioSource = null;

                                    ShowImage(SinkWaterBGImage, false);
                                    SubState = 0;
                                    RoomState = RoomStates.None;
                                }
                            }

                            break;

                        //------------------------------------------------------------  
                        case 2:

                            // 3 means both bits set by Bathroom_A_Room (1 | 2). Contents 2 alone
                            // give bano_21; contents 3 at the wrong temperature give bano_20. Both
                            // end in SubState 3, which just closes.
                            if (GameManager.Instance.GameState.BeakerContents == 3)
                            {
                                // Requires CurrentTemperature to equal CorrectTemperature exactly.
                                // With both medal pieces at 1 the player gets bano_22 and SubState
                                // 5; otherwise bano_19 and SubState 4.
                                if (GameManager.Instance.GameState.CurrentTemperature == GameManager.Instance.GameState.CorrectTemperature)
                                {
                                    if (GameManager.Instance.GameState.MedalPiece1 == 1 && GameManager.Instance.GameState.MedalPiece2 == 1)
                                    {
                                        SetLocalizedInteractionText("bano_22");
                                        SubState = 5;
                                    }
                                    else
                                    {
                                        SetLocalizedInteractionText("bano_19");
                                        SubState = 4;
                                    }
                                }
                                else
                                {
                                    SetLocalizedInteractionText("bano_20");
                                    SubState = 3;
                                }
                            }
                            else
                            {
                                SetLocalizedInteractionText("bano_21");
                                SubState = 3;
                            }

                            break;

                        //------------------------------------------------------------  
                        case 3:

                            if (Interact())
                            {
                                WaterAudioSource.Stop();
                                WaterAudioSource = null;

                                ShowImage(SinkWaterBGImage, false);
                                SubState = 0;
                                RoomState = RoomStates.None;
                            }

                            break;

                        //------------------------------------------------------------  
                        case 4:

                            if (Interact())
                            {
                                GetItem(ItemsData.ItemIDs.BeakerAdhesive);
                                // Writing Solution_RC_RH makes the test at the top of the sequence
                                // close the sink on later visits instead of granting the adhesive
                                // again.
                                GameManager.Instance.GameState.BeakerContents = (byte) Globals.BeakerContentsStates.Solution_RC_RH;

                                WaterAudioSource.Stop();
                                WaterAudioSource = null;

                                ShowImage(SinkWaterBGImage, false);
                                SubState = 0;
                                RoomState = RoomStates.None;
                            }

                            break;

                        //------------------------------------------------------------  
                        case 5:

                            if (Interact())
                            {
                                // Both pieces move to 2 and Beaker to 2, so the Beaker == 1 test
                                // above fails from now on and the medal is granted only once.
                                GameManager.Instance.GameState.MedalPiece1 = 2;
                                GameManager.Instance.GameState.MedalPiece2 = 2;
                                GameManager.Instance.GameState.Medal = 1;
                                GameManager.Instance.GameState.BeakerContents = (byte) Globals.BeakerContentsStates.Empty;
                                GameManager.Instance.GameState.Beaker = 2;

                                GetItem(ItemsData.ItemIDs.Medal);

                                WaterAudioSource.Stop();
                                WaterAudioSource = null;

                                ShowImage(SinkWaterBGImage, false);
                                SubState = 0;
                                RoomState = RoomStates.None;
                            }

                            break;
                    }
                }
                
                break;

            //------------------------------------------------------------  
            case RoomStates.Switch:

                SetLocalizedInteractionText("bano_3");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;
        }
    }

    /// <summary>
    /// Returns water text.
    /// </summary>
    /// <returns>Water text.</returns>
    private string GetWaterText()
    {
        // Builds the bano_15 text plus one band text: 40 ≤ t < 60 gives bano_17, 60 ≤ t < 81 gives
        // bano_18, and anything else gives bano_16. For example, 50 gives bano_17, 60 gives
        // bano_18, and 81 or 30 give bano_16.
        string text = GetText("bano_15") + " ";

        float temperature = GameManager.Instance.GameState.CurrentTemperature;

        if (temperature >= 40.0f && temperature < 60.0f)
        {
            text += GetText("bano_17");
        }
        else if (temperature >= 60.0f && temperature < 81.0f)
        {
            text += GetText("bano_18");
        }
        else
        {
            text += GetText("bano_16");
        }

        return text;
    }
}
