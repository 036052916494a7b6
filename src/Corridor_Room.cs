/*
 * Runs the corridor scene as a state machine in the same way as the bedrooms. The None state polls
 * the doors, pictures and stairs. Door states check key flags in GameState before loading a scene,
 * and the symbol picture opens the save window. When Bedroom1Scare is 1, the None state is taken
 * over by a two-step scripted sequence driven by SubState and a 1.5 second timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Corridor_Room : Room
{
	private enum RoomStates {
        None = 0,
		Bedroom1,
		Picture,
		PictureSymbol,
		Office
	}

	[Header("Backgrounds")]
	[SerializeField] private Image PictureSymbolBGImage = null;

    [Header("Colliders")]
    [SerializeField] private InteractableObject Bedroom2DoorIO = null;
    [SerializeField] private InteractableObject Bedroom1DoorIO = null;
    [SerializeField] private InteractableObject OfficeDoorIO = null;
    [SerializeField] private InteractableObject PictureIO = null;
    [SerializeField] private InteractableObject PictureSymbolIO = null;
    [SerializeField] private InteractableObject StairsIO = null;

    [Header("Audio clips")]
    [SerializeField] private AudioClip FirstDimensionAudioClip = null;
    [SerializeField] private AudioClip FirstDimensionBAudioClip = null;
    [SerializeField] private AudioClip DoorHitsAudioClip = null;
    [SerializeField] private AudioClip DoorUnlockedAudioClip = null;
    [SerializeField] private AudioClip DoorClosedAudioClip = null;

    [Header("Demo")]
    [SerializeField] private DemoManager demoManager = null;

    RoomStates RoomState = RoomStates.None;

    /// <summary>
    /// One-shot guard for door sounds, shared by the Bedroom1 and Office states. It is cleared
    /// whenever a door state ends through Interact, so each visit plays its door sound once.
    /// </summary>
    bool SoundHasBeenPlayed = false;

    protected override void EnterRoom()
	{
		base.EnterRoom();
		// Unlike Bedroom2_Room, music is chosen on every entry regardless of MasterKey, and
		// attenuation is reset to full first.
		SoundManager.Instance.SetMusicAttenuation(1.0f);
		if (GameManager.Instance.GameState.Bedroom1Scare >= 1) {
			SoundManager.Instance.PlayMusic(FirstDimensionBAudioClip);
		} else {
			SoundManager.Instance.PlayMusic(FirstDimensionAudioClip);
		}
	}

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();
		switch(RoomState)
        {
            case RoomStates.None:
            	// Scare sequence. The default case (SubState 0) shows pasillo_1 and waits for
            	// Interact, then plays the door hits, blocks pausing and moves to 1. A 1.5 second
            	// timer then moves it to 2, where pasillo_2 re-enables pausing and waits for
            	// Interact, which sets Bedroom1Scare to 2 so the sequence ends.
            	if (GameManager.Instance.GameState.Bedroom1Scare == 1)
            	{
                    switch (SubState)
                    {
                        case 1:
		                    break;
                        case 2:
		                    SetLocalizedInteractionText("pasillo_2");
		                    CanPause = true;
							if (Interact())
							{
								GameManager.Instance.GameState.Bedroom1Scare = 2;
		                    	SubState = 0;
							}
                            break;
                        default:
		                    SetLocalizedInteractionText("pasillo_1");
							if (Interact())
							{
								SoundManager.Instance.PlaySound(DoorHitsAudioClip);
		                    	CanPause = false;
		                    	SubState++;
		                    	GameManager.Instance.TimingManager.NewTimer(1.5f, () => { SubState++; });
							}
                    		break;
                     }
            	}
            	else
            	{
	                SetLocalizedDescriptionText("pasillo_3");
	                // All of these checks run in the same call, so if several report an
	                // interaction the last RoomState assignment wins.
	                if (CheckInteraction(Bedroom2DoorIO))
	                {
						LoadScene(Globals.Scenes.Bedroom_2, Room.TransitionType.Door);
	                }
	                if (CheckInteraction(Bedroom1DoorIO))
	                {
						RoomState = RoomStates.Bedroom1;
	                }
	                if (CheckInteraction(PictureIO))
	                {
						RoomState = RoomStates.Picture;
	                }
	                if (CheckInteraction(PictureSymbolIO))
	                {
						RoomState = RoomStates.PictureSymbol;
	                }
	                if (CheckInteraction(OfficeDoorIO))
	                {
						RoomState = RoomStates.Office;
	                }
	                if (CheckInteraction(StairsIO))
	                {
						LoadScene(Globals.Scenes.StairsNoFade, Room.TransitionType.None);
	                }
            	}
                break;
            case RoomStates.Bedroom1:
            	// Key 1 plays the unlock sound once, and Interact stores 2 and enters. A key above
            	// 1 while Bedroom1Scare is below 2 enters at once. Otherwise the door stays shut:
            	// for example, key 0 with scare 0 shows pasillo_6, while key 2 with scare 2 shows
            	// puerta_c.
            	if (GameManager.Instance.GameState.Bedroom1Key == 1)
            	{
	                SetLocalizedInteractionText("puerta_a");
					if (!SoundHasBeenPlayed)
					{
						SoundManager.Instance.PlaySound(DoorUnlockedAudioClip);
						SoundHasBeenPlayed = true;
					}
					if (Interact())
					{
						// The guard is cleared before leaving so the next door visit plays its
						// sound again.
						SoundHasBeenPlayed = false;
						GameManager.Instance.GameState.Bedroom1Key = 2;
						LoadScene(Globals.Scenes.Bedroom_1, Room.TransitionType.Door);
					}
				}
				else if (GameManager.Instance.GameState.Bedroom1Key > 1 && GameManager.Instance.GameState.Bedroom1Scare < 2)
				{
					LoadScene(Globals.Scenes.Bedroom_1, Room.TransitionType.Door);
				}
				else
				{
					if (GameManager.Instance.GameState.Bedroom1Scare < 2) {
						SetLocalizedInteractionText("pasillo_6");
					} else {
                		SetLocalizedInteractionText("puerta_c");
                	}
					if (!SoundHasBeenPlayed)
					{
						SoundManager.Instance.PlaySound(DoorClosedAudioClip);
						SoundHasBeenPlayed = true;
					}
					if (Interact())
					{
						SoundHasBeenPlayed = false;
						RoomState = RoomStates.None;
					}
				}
                break;
            case RoomStates.Picture:
                SetLocalizedInteractionText("pasillo_4");
                if (Interact())
				{
					RoomState = RoomStates.None;
				}
                break;
            case RoomStates.PictureSymbol:
                // Save flow. The default case (SubState 0) shows the symbol and pasillo_5, and
                // Interact jumps to 3. Case 3 opens the save window and moves to 4 in the same
                // call, and case 4 idles until the callback runs.
                switch (SubState)                
                {
                    case 3:
	                    SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);
	                    // Cancel closes the view and resets SubState to 0. Success or error shows
	                    // a result text and moves SubState from 4 to 5, where Interact closes the
	                    // view.
	                    ShowSaveWindow(Globals.Scenes.Corridor, (Room.SaveResults Result) => {
	                        switch(Result)
	                        {
	                            case Room.SaveResults.SaveCanceled:
	                                RoomState = RoomStates.None;
	                                SubState = 0;
	    							ShowImage(PictureSymbolBGImage, false);
	                                break;
	                            case Room.SaveResults.SaveSuccess:
			                        SetLocalizedInteractionText("g_correcto");
	                                SubState++;
			                		break;
	                            case Room.SaveResults.SaveError:
			                        SetLocalizedInteractionText("g_error");
	                                SubState++;
	                                break;
	                        }
	                    });
	                    SubState++;
	                    break;
	                case 4:
	                    break;
	                case 5:
			    		if (Interact())
						{
							RoomState = RoomStates.None;
	                        SubState = 0;
				    		ShowImage(PictureSymbolBGImage, false);
						}
	                    break;
                    default:
						ShowImage(PictureSymbolBGImage, true);
	                    SetLocalizedInteractionText("pasillo_5");
						if (Interact())
						{
		                    SubState = 3;
						}
	                    break;
                }
                break;
            case RoomStates.Office:
            	// OfficeKey 0 plays the locked sound and shows puerta_c. OfficeKey 1 plays the
            	// unlock sound, and Interact stores 2 and enters. Any other value enters
            	// immediately.
            	if (GameManager.Instance.GameState.OfficeKey == 0)
            	{
	            	SetLocalizedInteractionText("puerta_c");
					if (!SoundHasBeenPlayed)
					{
						SoundManager.Instance.PlaySound(DoorClosedAudioClip);
						SoundHasBeenPlayed = true;
					}
					if (Interact())
					{
						SoundHasBeenPlayed = false;
						RoomState = RoomStates.None;
					}
            	}
            	else if (GameManager.Instance.GameState.OfficeKey == 1)
            	{
            		SetLocalizedInteractionText("puerta_a");
					if (!SoundHasBeenPlayed)
					{
						SoundManager.Instance.PlaySound(DoorUnlockedAudioClip);
						SoundHasBeenPlayed = true;
					}
					if (Interact())
					{
						GameManager.Instance.GameState.OfficeKey = 2;
						SoundHasBeenPlayed = false;
						LoadScene(Globals.Scenes.Office, Room.TransitionType.Door);
					}
            	}
            	else
            	{
					LoadScene(Globals.Scenes.Office, Room.TransitionType.Door);
            	}
				break;
        }
	}
}
