/*
 * Drives the living room through RoomState. On None, it first re-syncs the Level background and
 * the Level and Key colliders from GameState, then polls each InteractableObject. Most states show
 * an image and a localized line and return to None when Interact() returns true, while the phone
 * and the LivingRoom2 door load scenes straight from None. Taking the small key and taking the
 * level each set a GameState flag and call GetItem. Whichever of the two is taken first passes
 * through an extra SubState that shows the inventory help. Once both batteries are in the remote,
 * the Video state plays one of two clips chosen by AlternateTVVideo and loads the matching
 * dimension scene when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class LivingRoom_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image LivingRoomBGImage;

    [SerializeField]
    private Image LevelBGImage;

    [SerializeField]
    private Image ClockBGImage;

    [SerializeField]
    private Image TVRemoteBGImage;

    [SerializeField]
    private Image TVBGImage;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject LivingRoom2IO;

    [SerializeField]
    private InteractableObject EntranceIO;

    [SerializeField]
    private InteractableObject ClockIO;

    [SerializeField]
    private InteractableObject KeyIO;

    [SerializeField]
    private InteractableObject NewspaperIO;

    [SerializeField]
    private InteractableObject TVIO;

    [SerializeField]
    private InteractableObject TVRemoteIO;

    [SerializeField]
    private InteractableObject PhoneIO;

    [SerializeField]
    private InteractableObject LevelIO;

    [Header("Video clips")]
    [SerializeField]
    private VideoClip EnterDimensionVideoClip;
    
    [SerializeField]
    private VideoClip EnterDimension2VideoClip;

    private enum RoomStates
    {
        None = 0,
        Clock,
        Key,
        TVRemote,
        Level,
        TV,
        Entrance,
        Newspaper,
        Video
    }

    /// <summary>
    /// Starts at None. SubState, from Room, tracks the steps inside Key, Level, Newspaper and
    /// Video, and is reset to 0 when Key, Level and Newspaper return to None.
    /// </summary>
    private RoomStates RoomState;

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                // The Level background and LevelIO are both tied to Note == 3. After the Level
                // state sets Note to 4, the next None call hides the image and disables the
                // collider.
                if (GameManager.Instance.GameState.Note == 3)
                    ShowImage(LevelBGImage);
                else
                    ShowImage(LevelBGImage, false);

                SetLocalizedDescriptionText("sala_1");
                LevelIO.Enable(GameManager.Instance.GameState.Note == 3);
                // The key is offered only after the clock has been examined and while
                // Bedroom2DrawersKey is still 0, so it disappears once taken.
                KeyIO.Enable(GameManager.Instance.GameState.ClockExamined > 0 && GameManager.Instance.GameState.Bedroom2DrawersKey == 0);

                if (CheckInteraction(ClockIO))
                {
                    RoomState = RoomStates.Clock;
                }

                // This extra test requires ClockExamined to be exactly 1, which is the only value
                // the Clock state writes.
                if (CheckInteraction(KeyIO) && GameManager.Instance.GameState.ClockExamined == 1 && GameManager.Instance.GameState.Bedroom2DrawersKey == 0)
                {
                    RoomState = RoomStates.Key;
                }

                if (CheckInteraction(TVRemoteIO))
                {
                    RoomState = RoomStates.TVRemote;
                }

                if (CheckInteraction(LevelIO))
                {
                    RoomState = RoomStates.Level;
                }

                // The phone and the LivingRoom2 door load scenes directly from None instead of
                // going through a state.
                if (CheckInteraction(PhoneIO))
                {
                    LoadScene(Globals.Scenes.PhoneBox_A, TransitionType.None);
                }

                if (CheckInteraction(TVIO))
                {
                    RoomState = RoomStates.TV;
                }

                if (CheckInteraction(EntranceIO))
                {
                    RoomState = RoomStates.Entrance;
                }

                if (CheckInteraction(NewspaperIO))
                {
                    RoomState = RoomStates.Newspaper;
                }

                if (CheckInteraction(LivingRoom2IO))
                {
                    LoadScene(Globals.Scenes.LivingRoom2, TransitionType.None);
                }
                break;

            case RoomStates.Clock:
                // Written on every call while the clock is shown; this is what lets None enable
                // KeyIO afterwards.
                GameManager.Instance.GameState.ClockExamined = 1;

                ShowImage(ClockBGImage);

                // Bedroom2DrawersKey == 0 means the key is still in the room; any value of 1 or
                // more picks the line used after it has been taken.
                if (GameManager.Instance.GameState.Bedroom2DrawersKey == 0)
                {
                    SetLocalizedInteractionText("sala_2");
                }
                else if (GameManager.Instance.GameState.Bedroom2DrawersKey >= 1)
                {
                    SetLocalizedInteractionText("sala_3");
                }

                if (Interact())
                {
                    ShowImage(ClockBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Key:
                switch (SubState)
                {
                    case 0:
                        SetLocalizedInteractionText("sala_4");

                        if (Interact())
                        {
                            // Level == 0 means the level has not been taken yet, so this key is
                            // the first of the two items and SubState 4 shows the inventory help
                            // once. Otherwise the state returns straight to None.
                            if (GameManager.Instance.GameState.Level == 0)
                                SubState = 4;
                            else
                            {
                                SubState = 0;
                                RoomState = RoomStates.None;
                            }

                            // The flag and the item are granted in the same call whichever branch
                            // ran above, so the SubState 4 step runs with the key already held.
                            GameManager.Instance.GameState.Bedroom2DrawersKey = 1;
                            GetItem(ItemsData.ItemIDs.SmallKey);
                        }
                        break;

                    // ShowInventoryHelp runs once, then both state variables are reset so the next
                    // visit starts at step 0.
                    case 4:
                        ShowInventoryHelp();
                        SubState = 0;
                        RoomState = RoomStates.None;
                        break;
                }
                break;

            case RoomStates.TVRemote:
                ShowImage(TVRemoteBGImage);

                // Battery flags use 0 for not available and 2 for placed. The tests use >= 1, so a
                // placed battery still counts. For example, Battery1 = 2 with Battery2 = 1 reaches
                // the last branch and starts the video.
                if (GameManager.Instance.GameState.Battery1 == 0 && GameManager.Instance.GameState.Battery2 == 0)
                {
                    SetLocalizedInteractionText("sala_5");

                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                        ShowImage(TVRemoteBGImage, false);
                    }
                }
                else if (GameManager.Instance.GameState.Battery1 >= 1 && GameManager.Instance.GameState.Battery2 == 0)
                {
                    // With only one battery available, its flag is set to 2 and the room returns
                    // to None; the other battery is still needed before the video can start.
                    SetLocalizedInteractionText("sala_6");

                    if (Interact())
                    {
                        GameManager.Instance.GameState.Battery1 = 2; // Placed
                        RoomState = RoomStates.None;
                        ShowImage(TVRemoteBGImage, false);
                    }
                }
                else if (GameManager.Instance.GameState.Battery1 == 0 && GameManager.Instance.GameState.Battery2 >= 1)
                {
                    SetLocalizedInteractionText("sala_6");

                    if (Interact())
                    {
                        GameManager.Instance.GameState.Battery2 = 2; // Placed
                        RoomState = RoomStates.None;
                        ShowImage(TVRemoteBGImage, false);
                    }
                }
                else if (GameManager.Instance.GameState.Battery1 >= 1 && GameManager.Instance.GameState.Battery2 >= 1)
                {
                    SetLocalizedInteractionText("sala_7");

                    // Only when both batteries are available does Interact() lead to Video instead
                    // of None.
                    if (Interact())
                    {
                        GameManager.Instance.GameState.Battery1 = 2; // Placed
                        GameManager.Instance.GameState.Battery2 = 2; // Placed
                        RoomState = RoomStates.Video;
                    }
                }
                break;

            case RoomStates.Level:
                // This state is reachable only through LevelIO, which None enables on Note == 3.
                // If Note is no longer 3, it falls straight back to None.
                if (GameManager.Instance.GameState.Note == 3)
                {
                    switch (SubState)
                    {
                        case 0:
                            SetLocalizedInteractionText("sala_8");

                            if (Interact())
                            {
                                // Mirrors the Key state: Bedroom2DrawersKey == 0 means the level
                                // is the first of the two items, so SubState 5 shows the inventory
                                // help before Note becomes 4.
                                if (GameManager.Instance.GameState.Bedroom2DrawersKey == 0)
                                    SubState = 5;
                                else
                                {
                                    GameManager.Instance.GameState.Note = 4; // Hide the icon when exiting the room
                                    SubState = 0;
                                    RoomState = RoomStates.None;
                                }

                                // Level is set in the same call as either branch, which is what
                                // later tells the Key state that the help has already been shown.
                                GameManager.Instance.GameState.Level = 1;
                                GetItem(ItemsData.ItemIDs.Level);
                            }
                            break;

                        case 5:
                            ShowInventoryHelp();
                            GameManager.Instance.GameState.Note = 4; // Hide the icon when exiting the room
                            SubState = 0;
                            RoomState = RoomStates.None;
                            break;
                    }
                }
                else
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.TV:
                SetLocalizedInteractionText("sala_13");
                ShowImage(TVBGImage);

                if (Interact())
                {
                    ShowImage(TVBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Entrance:
                // Lighter == 1 loads the entrance scene. Otherwise both backgrounds are hidden
                // while sala_14 is shown, and afterwards they are restored, with the Level image
                // only if Note is still 3.
                if (GameManager.Instance.GameState.Lighter == 1)
                {
                    LoadScene(Globals.Scenes.Entrance, TransitionType.None);
                }
                else
                {
                    ShowImage(LivingRoomBGImage, false);
                    ShowImage(LevelBGImage, false);

                    SetLocalizedInteractionText("sala_14");

                    if (Interact())
                    {
                        if (GameManager.Instance.GameState.Note == 3)
                            ShowImage(LevelBGImage);

                        ShowImage(LivingRoomBGImage);
                        RoomState = RoomStates.None;
                    }
                }
                break;

            case RoomStates.Newspaper:
                switch (SubState)
                {
                    // default covers SubState 0, so the newspaper runs as three pages, sala_16,
                    // sala_17 and sala_18, each advanced by Interact().
                    default:
                        SetLocalizedInteractionText("sala_16");

                        if (Interact())
                        {
                            SubState = 1;
                        }
                        break;

                    case 1:
                        SetLocalizedInteractionText("sala_17");

                        if (Interact())
                        {
                            SubState = 2;
                        }
                        break;

                    case 2:
                        SetLocalizedInteractionText("sala_18");

                        if (Interact())
                        {
                            // The |= sets bit 0 of Document and leaves its other bits unchanged,
                            // so reading the newspaper again does no harm.
                            GameManager.Instance.GameState.Document |= 1; // Found LL's World

                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        break;
                }
                break;

            case RoomStates.Video:
                switch (SubState)
                {
                    // After the chosen clip starts, SubState 3 lands on this empty case, so later
                    // calls neither stop the music again nor replay the video. SubState is not
                    // reset here; the callback loads a new scene instead.
                    case 3:
                        break;

                    default: // Init
                        SoundManager.Instance.StopMusic();

                        SetDescriptionText(string.Empty);

                        // AlternateTVVideo == 1 picks the second clip and the Dimension2_C scene;
                        // any other value plays the first clip and loads Dimension.
                        if (GameManager.Instance.GameState.AlternateTVVideo == 1)
                        {
                            PlayVideo(EnterDimension2VideoClip, false, false, () =>
                            {
                                LoadScene(Globals.Scenes.Dimension2_C, TransitionType.None);
                            });
                        }
                        else
                        {
                            PlayVideo(EnterDimensionVideoClip, false, false, () =>
                            {
                                LoadScene(Globals.Scenes.Dimension, TransitionType.None);
                            });
                        }

                        SubState = 3;
                        break;
                }
                break;
        }
    }
}
