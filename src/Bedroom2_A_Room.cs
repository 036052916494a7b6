/*
 * Drives one bedroom scene as a small state machine. Each time ProcessRoomStates runs, the None
 * state sets a description and polls the clickable objects, then either moves to a per-object
 * state or loads another scene. Each object state shows its text and any image until Interact
 * returns true, then returns to None. Text choices read GameState flags such as NotADream, TV,
 * AlarmClock and Speaker, and only the alarm clock writes back to GameState. The alarm clock also
 * uses the base class's SubState to split a looped sound into a start step and a wait step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bedroom2_A_Room : Room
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
    [SerializeField] private AudioClip AlarmClockAudioClip = null;
    [SerializeField] private AudioClip DrawerOpeningAudioClip = null;
    [SerializeField] private AudioClip SwitchAudioClip = null;

    /// <summary>
    /// Current sub-view; None means the player is free to click objects. It keeps its value across
    /// calls until an object state's Interact returns true.
    /// </summary>
    RoomStates RoomState = RoomStates.None;
    /// <summary>
    /// Handle returned by PlaySoundLooped, kept so the alarm clock's dismiss step can stop the same
    /// loop it started.
    /// </summary>
    AudioSource AlarmClockAudioSource = null;

	/// <summary>
	/// Lets the drawer sound play once per visit to the Drawers state instead of on every call; it
	/// is cleared when that state is left.
	/// </summary>
	bool SoundEffectPlayed = false;

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();
		switch(RoomState)
        {
            case RoomStates.None:
				if (GameManager.Instance.GameState.NotADream == 0) {
					SetLocalizedDescriptionText("dorm2a_1");
				} else {
					SetLocalizedDescriptionText("dorm2a_2");
				}
                // All of these checks run in the same call, so if more than one reports an
                // interaction the last assignment to RoomState wins; for example, Wardrobe
                // followed by Slippers leaves Slippers.
                if (CheckInteraction(CorridorDoorIO))
                {
					LoadScene(Globals.Scenes.Corridor_A, Room.TransitionType.Door);
                }
                if (CheckInteraction(BathroomIO))
                {
					LoadScene(Globals.Scenes.Bathroom_A, Room.TransitionType.None);
                }
                if (CheckInteraction(WardrobeIO))
                {
                	RoomState = RoomStates.Wardrobe;
                }   
                if (CheckInteraction(AlarmClockIO))
                {
                	RoomState = RoomStates.AlarmClock;
                }   
                if (CheckInteraction(NoteIO))
                {
                	RoomState = RoomStates.Note;
                }
                if (CheckInteraction(DrawersIO))
                {
                	RoomState = RoomStates.Drawers;
                }
                if (CheckInteraction(PictureIO))
                {
                	RoomState = RoomStates.Picture;
                }
                // The switch sound plays here on entry and again when Switch is left, so each
                // visit gives two clicks.
                if (CheckInteraction(SwitchIO))
                {
                	PlaySwitchSound();
                	RoomState = RoomStates.Switch;
                }
                if (CheckInteraction(SlippersIO))
                {
                	RoomState = RoomStates.Slippers;
                }
                break;
            case RoomStates.Wardrobe:
            	SetLocalizedInteractionText("dorm2_13");
				if (Interact())
				{
					RoomState = RoomStates.None;
				}
            	break;
            case RoomStates.AlarmClock:
            	ShowImage(AlarmClockBGImage, true);
            	// There are three branches. NotADream 0 shows dorm2a_3. NotADream 1 with TV still
            	// below TurnedOn shows dorm2a_4. Any other combination, such as NotADream 1 with
            	// the TV on, rings the clock.
            	if (GameManager.Instance.GameState.NotADream == 0) {
					SetLocalizedInteractionText("dorm2a_3");
					if (Interact())
					{
						ShowImage(AlarmClockBGImage, false);
						RoomState = RoomStates.None;
					}
            	} else if (GameManager.Instance.GameState.NotADream == 1 && GameManager.Instance.GameState.TV < (byte) Tv_A_Room.TvStates.TurnedOn) {
					SetLocalizedInteractionText("dorm2a_4");
					if (Interact())
					{
						ShowImage(AlarmClockBGImage, false);
						RoomState = RoomStates.None;
					}
            	} else {
	                // SubState 0 (or any value but 1) starts the loop and moves to 1 in the same
	                // call, so the sound starts once per ringing visit; case 1 then waits for
	                // Interact.
	                switch(SubState)                
					{
						default:
					    	AlarmClockAudioSource = SoundManager.Instance.PlaySoundLooped(AlarmClockAudioClip);
							SubState = 1;
					    	break;
						case 1:
							// On a first dismissal with AlarmClock still 0 this shows dorm2a_9,
							// because AlarmClock is only raised to 1 below; dorm2a_10 needs both
							// AlarmClock and Speaker at 1 or more.
							if (GameManager.Instance.GameState.AlarmClock >= 1 && GameManager.Instance.GameState.Speaker >= 1) {
								SetLocalizedInteractionText("dorm2a_10");
							} else {
								SetLocalizedInteractionText("dorm2a_9");
							}
							if (Interact())
							{
								if (GameManager.Instance.GameState.AlarmClock == 0) {
									GameManager.Instance.GameState.AlarmClock = 1;
								}
								AlarmClockAudioSource.Stop();
								ShowImage(AlarmClockBGImage, false);
								// Resetting SubState lets the next visit restart the loop through
								// the default case; otherwise it would come back straight into
								// case 1 with no sound playing.
								SubState = 0;
								RoomState = RoomStates.None;
							}
							break;
	                }
            	}
            	break;
            case RoomStates.Note:
            	ShowImage(NoteBGImage, true);
            	if (GameManager.Instance.GameState.NotADream == 0)
            	{
            		SetLocalizedInteractionText("dorm2a_5");
				}
				else
				{
            		SetLocalizedInteractionText("dorm2a_6");
            	}
				if (Interact())
				{
					ShowImage(NoteBGImage, false);
					RoomState = RoomStates.None;
				}
            	break;
            case RoomStates.Drawers:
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
            case RoomStates.Picture:
            	ShowImage(PictureBGImage, true);
            	if (GameManager.Instance.GameState.NotADream == 0)
            	{
					SetLocalizedInteractionText("dorm2a_7");
				}
				else
				{
					SetLocalizedInteractionText("dorm2a_8");
				}
				if (Interact())
				{
					ShowImage(PictureBGImage, false);
					RoomState = RoomStates.None;
				}
            	break;
            case RoomStates.Switch:
            	// The room background stays hidden for as long as the Switch state lasts and is
            	// restored when Interact ends it.
            	ShowImage(Dorm2BGImage, false);
				SetLocalizedInteractionText("intro_6");
				if (Interact())
				{
					PlaySwitchSound();
					ShowImage(Dorm2BGImage, true);
					RoomState = RoomStates.None;
				}
            	break;
            case RoomStates.Slippers:
				SetLocalizedInteractionText("dorm2_17");
				if (Interact())
				{
					RoomState = RoomStates.None;
				}
                break;
        }
	}

	/// <summary>
	/// There is no guard here, so every call plays the clip.
	/// </summary>
	void PlaySwitchSound()
	{
		SoundManager.Instance.PlaySound(SwitchAudioClip, 0.3f, 0.0f);
	}
}
