/*
 * Runs the main bedroom scene as a state machine in the same way as Bedroom2_A_Room, but with
 * puzzle progress. When GameState.Note is 2, the None state plays a scripted ring sequence;
 * otherwise it polls the clickable objects. Object states read and write GameState flags to hand
 * out the battery, lighter, medal pieces and medal through GetItem. Most object states set
 * Bedroom2LightOn to 1 and the Switch state sets it to 0, and the None state's description and
 * switch sound read that flag back. SoundEffectPlayed and SwitchSoundEffectPlayed stop one-shot
 * sounds from repeating on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bedroom2_Room : Room
{
	private enum RoomStates {
        None = 0,
		AlarmClock,
		Wardrobe,
		Note,
		Drawers,
		Switch,
		Picture,
		Bathroom,
		Slippers
	}

	[Header("Backgrounds")]
	[SerializeField] private Image Dorm2BGImage = null;
    [SerializeField] private Image NoteBGImage = null;
    [SerializeField] private Image AlarmClockBGImage = null;
    [SerializeField] private Image PictureBGImage = null;

    [Header("Colliders")]
    [SerializeField] private InteractableObject CorridorDoorIO = null;
    [SerializeField] private InteractableObject AlarmClockIO = null;
    [SerializeField] private InteractableObject WardrobeIO = null;
    [SerializeField] private InteractableObject NoteIO = null;
    [SerializeField] private InteractableObject DrawersIO = null;
    [SerializeField] private InteractableObject SwitchIO = null;
    [SerializeField] private InteractableObject PictureIO = null;
    [SerializeField] private InteractableObject BathroomIO = null;
    [SerializeField] private InteractableObject SlippersIO = null;

    [Header("Audio clips")]
    [SerializeField] private AudioClip FirstDimensionAudioClip = null;
    [SerializeField] private AudioClip FirstDimensionBAudioClip = null;
    [SerializeField] private AudioClip RingAudioClip = null;
    [SerializeField] private AudioClip DrawerOpeningAudioClip = null;
    [SerializeField] private AudioClip WardrobeOpeningAudioClip = null;
    [SerializeField] private AudioClip LighterDropAudioClip = null;
    [SerializeField] private AudioClip SwitchAudioClip = null;

    RoomStates RoomState = RoomStates.None;

	/// <summary>
	/// Shared one-shot guard for the wardrobe, drawer and lighter-drop sounds. Each branch that
	/// plays one of them clears the guard when it leaves, so the next visit plays its sound again.
	/// </summary>
	bool SoundEffectPlayed = false;
	/// <summary>
	/// Guard for PlaySwitchSound. It is cleared when the switch is clicked and when the Switch
	/// state is left, so each of those moments produces one click.
	/// </summary>
	bool SwitchSoundEffectPlayed = false;

	protected override void EnterRoom()
	{
		base.EnterRoom();
		// Music changes only while MasterKey is 0; with MasterKey at 1 or more, EnterRoom touches
		// neither the music nor its attenuation.
		if (GameManager.Instance.GameState.MasterKey == 0) {
			if (GameManager.Instance.GameState.Bedroom1Scare >= 1) {
				SoundManager.Instance.PlayMusic(FirstDimensionBAudioClip);
			} else {
				SoundManager.Instance.PlayMusic(FirstDimensionAudioClip);
			}
			SoundManager.Instance.SetMusicAttenuation(1.0f);
		}
	}

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();
		switch(RoomState)
        {
            case RoomStates.None:
				// The description is skipped while the Note == 2 sequence below owns the
				// interaction line.
				if (GameManager.Instance.GameState.Note != 2) {
					// With the light off, the switch click plays here once. Leaving the Switch
					// state clears its guard, so the first None call afterwards clicks again and
					// re-arms the guard. Example: clicking the switch makes Switch play a click
					// and set LightOn to 0; after Interact, None plays a second click.
					if (GameManager.Instance.GameState.Bedroom2LightOn == 0) {
						SetLocalizedDescriptionText("dorm2_1");
	                	PlaySwitchSound();
					} else {
						SetLocalizedDescriptionText("dorm2_2");
					}
				}
                if (GameManager.Instance.GameState.Note == 2)
                {
                    // Timed ring sequence. The default case (SubState 0) disables the cursor text
                    // and pausing, lowers the music to 0.5, plays RingAudioClip and starts a
                    // timer. Case 1 idles until the timer fires. Case 2 restores the music and
                    // pausing and waits for Interact, which sets Note to 3 so this branch is not
                    // taken again.
                    switch (SubState)                
                    {
                        default:
	                        SetInteractionText("...", CursorBehaviour.CursorModes.Disabled, false);
		                    SoundManager.Instance.SetMusicAttenuation(0.5f);
		                    SoundManager.Instance.PlaySound(RingAudioClip, 0.8f, -0.6f);
		                    CanPause = false;
		                    SubState++;
		                    // The SubState++ above and the timer callback each add one: SubState
		                    // goes from 0 to 1 now and from 1 to 2 after RingAudioClip.length
		                    // seconds.
		                    GameManager.Instance.TimingManager.NewTimer(RingAudioClip.length, () => { SubState++; });
                    		break;
                        case 1:
                            break;
                        case 2:
		                    SoundManager.Instance.SetMusicAttenuation(1.0f);
		                    CanPause = true;
		                    SetLocalizedInteractionText("dorm2_3");
							if (Interact())
							{
								GameManager.Instance.GameState.Note = 3;
								RoomState = RoomStates.None;
								SubState = 0;
							}
                        	break;
                     }
                }
                else
                {
	                // All of these checks run in the same call, so if several objects report an
	                // interaction the last RoomState assignment wins.
	                if (CheckInteraction(CorridorDoorIO))
	                {
						// The light flag is set before leaving, so on return the None state shows
						// dorm2_2 without a switch click.
						GameManager.Instance.GameState.Bedroom2LightOn = 1;
	                	// MasterKey of 1 or more sends the player to Corridor_D instead of
	                	// Corridor.
	                	LoadScene((GameManager.Instance.GameState.MasterKey >= 1) ? Globals.Scenes.Corridor_D : Globals.Scenes.Corridor, Room.TransitionType.Door);
	                }   
	                if (CheckInteraction(AlarmClockIO))
	                {
	                	RoomState = RoomStates.AlarmClock;
	                }   
	                if (CheckInteraction(WardrobeIO))
	                {
	                	RoomState = RoomStates.Wardrobe;
	                }
	                if (CheckInteraction(NoteIO))
	                {
	                	RoomState = RoomStates.Note;
	                }
	                if (CheckInteraction(DrawersIO))
	                {
	                	RoomState = RoomStates.Drawers;
	                }
	                if (CheckInteraction(SwitchIO))
	                {
						// Clearing the guard here makes the Switch state's first call play the
						// click.
						SwitchSoundEffectPlayed = false;
                    	RoomState = RoomStates.Switch;
					}
	                if (CheckInteraction(PictureIO))
	                {
	                	RoomState = RoomStates.Picture;
	                }
	                if (CheckInteraction(BathroomIO))
	                {
	                	RoomState = RoomStates.Bathroom;
	                }
	                if (CheckInteraction(SlippersIO))
	                {
	                	RoomState = RoomStates.Slippers;
	                }
	            }
                break;
            case RoomStates.AlarmClock:
            	ShowImage(AlarmClockBGImage, true);
            	SetLocalizedInteractionText("dorm2_4");
				// As in most states here, visiting the object marks the light as on.
				GameManager.Instance.GameState.Bedroom2LightOn = 1;
				if (Interact())
				{
					ShowImage(AlarmClockBGImage, false);
					RoomState = RoomStates.None;
				}
            	break;
            case RoomStates.Wardrobe:
				GameManager.Instance.GameState.Bedroom2LightOn = 1;
            	// While MasterKey is 0 the wardrobe stays shut. With a MasterKey, the opening
            	// sound plays once and the order of the branches below decides the reward.
            	if (GameManager.Instance.GameState.MasterKey == 0) {
            		SetLocalizedInteractionText("dorm2_13");
					if (Interact())
					{
						RoomState = RoomStates.None;
					}            		
            	} else {
	            	if (!SoundEffectPlayed)
					{
						SoundManager.Instance.PlaySound(WardrobeOpeningAudioClip, 0.8f, -0.3f);
						SoundEffectPlayed = true;
					}
					// This is checked first, so once piece 2 is held (1) or used up (2), the
					// wardrobe only shows sala2_d_3.
					if(GameManager.Instance.GameState.MedalPiece2 >= 1)
	                {
						SetLocalizedInteractionText("sala2_d_3");
						if (Interact())
						{
							SoundEffectPlayed = false;
							RoomState = RoomStates.None;
						}
	            	}
					else if(GameManager.Instance.GameState.MedalPiece1 == 1)
	                {
	                	// If piece 1 is held (1) and the beaker holds Solution_RC_RH, both pieces
	                	// become the medal: both piece flags go to 2, Medal to 1, the beaker is
	                	// emptied and Beaker is set to 2. Otherwise only piece 2 is given.
	                	if (GameManager.Instance.GameState.BeakerContents == (byte) Globals.BeakerContentsStates.Solution_RC_RH) {
							SetLocalizedInteractionText("dorm2_16");
							if (Interact())
							{
								GameManager.Instance.GameState.MedalPiece1 = 2;
								GameManager.Instance.GameState.MedalPiece2 = 2;
								GameManager.Instance.GameState.Medal = 1;
								GameManager.Instance.GameState.BeakerContents = (byte) Globals.BeakerContentsStates.Empty;
								GameManager.Instance.GameState.Beaker = 2;
								GetItem(ItemsData.ItemIDs.Medal);
								SoundEffectPlayed = false;
								RoomState = RoomStates.None;
							}						
	                	} else {
							SetLocalizedInteractionText("dorm2_15");
							if (Interact())
							{
								GameManager.Instance.GameState.MedalPiece2 = 1;
								GetItem(ItemsData.ItemIDs.MedalPiece2);
								SoundEffectPlayed = false;
								RoomState = RoomStates.None;
							}
	                	}
	            	}
					else
	                {
						// Reached when MedalPiece1 is anything but 1, such as 0 or 2; it gives
						// piece 2 the same way as the dorm2_15 branch.
						SetLocalizedInteractionText("dorm2_14");
						if (Interact())
						{
							GameManager.Instance.GameState.MedalPiece2 = 1;
							GetItem(ItemsData.ItemIDs.MedalPiece2);
							SoundEffectPlayed = false;
							RoomState = RoomStates.None;
						}
	            	}
	            }
            	break;
            case RoomStates.Note:
            	// Reading the note raises Note from 0 to 1 but no further; values of 1 and above
            	// are left alone here.
            	if (GameManager.Instance.GameState.Note == 0) {
            		GameManager.Instance.GameState.Note = 1;
            	}
            	ShowImage(NoteBGImage, true);
				GameManager.Instance.GameState.Bedroom2LightOn = 1;
            	// This state is only entered from the None branch taken while Note != 2, so Note
            	// >= 2 here means 3 or more.
            	if (GameManager.Instance.GameState.Note >= 2)
            	{
            		SetLocalizedInteractionText("dorm2_5");
				}
				else
				{
            		SetLocalizedInteractionText("dorm2_6");
            	}
				if (Interact())
				{
					ShowImage(NoteBGImage, false);
					RoomState = RoomStates.None;
				}
            	break;
            case RoomStates.Drawers:
            	// With Battery1 at 0, the drawers are locked while Bedroom2DrawersKey is 0. When
            	// the key flag is 1 they give the battery and move the flag to 2. With Battery1 at
            	// 1 or more they only open, with the sound.
            	if (GameManager.Instance.GameState.Battery1 == 0)
            	{
					if (GameManager.Instance.GameState.Bedroom2DrawersKey == 0)
	                {
						SetLocalizedInteractionText("dorm2_7");
						if (Interact())
						{
	                		RoomState = RoomStates.None;
						}
						break;
                	}
					else if (GameManager.Instance.GameState.Bedroom2DrawersKey == 1)
	                {
	                	SetLocalizedInteractionText("dorm2_8");
						if (!SoundEffectPlayed)
						{
							SoundManager.Instance.PlaySound(DrawerOpeningAudioClip, 0.8f, 0.3f);
							SoundEffectPlayed = true;
						}
						if (Interact())
						{
							GameManager.Instance.GameState.Bedroom2DrawersKey = 2;
							GameManager.Instance.GameState.Battery1 = 1;
							GetItem(ItemsData.ItemIDs.Battery);
							SoundEffectPlayed = false;
							RoomState = RoomStates.None;
						}
						break;
                	}
            	}
				else if (GameManager.Instance.GameState.Battery1 >= 1)
                {
                	SetLocalizedInteractionText("dorm2_9");
					if (!SoundEffectPlayed)
					{
						SoundManager.Instance.PlaySound(DrawerOpeningAudioClip, 0.8f, 0.3f);
						SoundEffectPlayed = true;
					}
					if (Interact())
					{
						SoundEffectPlayed = false;
						RoomState = RoomStates.None;
					}
					break;
            	}
				// Reached only when Battery1 is 0 and Bedroom2DrawersKey is neither 0 nor 1,
				// because every branch above breaks before this line.
				GameManager.Instance.GameState.Bedroom2LightOn = 1;
            	break;
            case RoomStates.Switch:
            	// Called on every Switch-state call, but the guard lets only the first one click;
            	// LightOn is rewritten to 0 on each call.
            	PlaySwitchSound();
            	ShowImage(Dorm2BGImage, false);
				SetLocalizedInteractionText("intro_6");
				GameManager.Instance.GameState.Bedroom2LightOn = 0;
				if (Interact())
				{
					SwitchSoundEffectPlayed = false;
					ShowImage(Dorm2BGImage, true);
					RoomState = RoomStates.None;
				}
            	break;
            case RoomStates.Picture:
            	ShowImage(PictureBGImage, true);
				// Level 1 gives the lighter once, with a one-shot drop sound, and moves Level to
				// 2; any other Level only shows dorm2_11.
				if (GameManager.Instance.GameState.Level == 1)
                {
                	SetLocalizedInteractionText("dorm2_10");
					if (!SoundEffectPlayed)
					{
						SoundManager.Instance.PlaySound(LighterDropAudioClip, 1.5f, 0.0f);
						SoundEffectPlayed = true;
					}
					if (Interact())
					{
						GameManager.Instance.GameState.Level = 2;
						GameManager.Instance.GameState.Lighter = 1;
						GetItem(ItemsData.ItemIDs.Lighter);
						ShowImage(PictureBGImage, false);
						SoundEffectPlayed = false;
						RoomState = RoomStates.None;
					}
            	}
				else
                {
					SetLocalizedInteractionText("dorm2_11");
					if (Interact())
					{
						ShowImage(PictureBGImage, false);
						RoomState = RoomStates.None;
					}
            	}
				GameManager.Instance.GameState.Bedroom2LightOn = 1;
            	break;
            case RoomStates.Bathroom:
            	GameManager.Instance.GameState.Bedroom2LightOn = 1;
				// With Lighter at 1 the bathroom loads at once. Otherwise the room background is
				// hidden and dorm2_12 is shown until Interact.
				if (GameManager.Instance.GameState.Lighter == 1) { 
					LoadScene(Globals.Scenes.Bathroom, Room.TransitionType.None);
				} else {
            		ShowImage(Dorm2BGImage, false);
	            	SetLocalizedInteractionText("dorm2_12");
					if (Interact())
					{
						ShowImage(Dorm2BGImage, true);
						RoomState = RoomStates.None;
					}
				}
            	break;
            case RoomStates.Slippers:
				SetLocalizedInteractionText("dorm2_17");
				GameManager.Instance.GameState.Bedroom2LightOn = 1;
				if (Interact())
				{
					RoomState = RoomStates.None;
				}
                break;
        }
	}

	/// <summary>
	/// Plays SwitchAudioClip at most once between resets of SwitchSoundEffectPlayed; callers clear
	/// the flag to allow the next click.
	/// </summary>
	void PlaySwitchSound()
	{
		if (!SwitchSoundEffectPlayed)
		{
			SoundManager.Instance.PlaySound(SwitchAudioClip, 0.3f, 0.0f);
			SwitchSoundEffectPlayed = true;
		}
	}
}
