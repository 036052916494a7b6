/*
 * Drives the second living room as a small state machine: the idle state picks a description from
 * the MasterKey flag and turns clicks on its colliders into either a scene load or a close-up
 * state, and each close-up shows its text and background until Interact returns true, then goes
 * back to idle. Progress lives in GameManager.Instance.GameState, which is read for the doors and
 * pipes and written for Lockpick, WaterValveKey, Pliers and ExitToLivingRoom2A. SoundHasBeenPlayed
 * is shared by the close-ups so each plays its sound once per visit, and the pliers sequence also
 * steps through the inherited SubState with a timer callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivingRoom2_Room : Room
{
	[Header("Backgrounds")]

	[SerializeField]
	private Image PipesBGImage;
	[SerializeField]
	private Image VaseBGImage;

	[Header("Colliders")]

	[SerializeField]
	private InteractableObject StairsIO;
	[SerializeField]
	private InteractableObject AlternateDimensionIO;
	[SerializeField]
	private InteractableObject PipesIO;
	[SerializeField]
	private InteractableObject DrawersIO;
	[SerializeField]
	private InteractableObject VaseIO;
	[SerializeField]
	private InteractableObject KitchenIO;
	[SerializeField]
	private InteractableObject LaundryRoomIO;
	[SerializeField]
	private InteractableObject LivingRoomIO;

	[Header("Audio clips")]

	[SerializeField]
	private AudioClip SmallDoorAudioClip;
	[SerializeField]
	private AudioClip ScreechAudioClip;
	[SerializeField]
	private AudioClip DoorUnlockedAudioClip;
	[SerializeField]
	private AudioClip DoorClosedAudioClip;

	/// <summary>
	/// Current close-up; None is the idle view, the only state where the colliders are checked.
	/// </summary>
	RoomStates RoomState;
	private enum RoomStates
	{
		None,
		AlternateDimension,
		Vase,
		Drawers,
		Kitchen,
		Pipes
	}

	//-------------------------------------------------------------------------------

	bool SoundHasBeenPlayed;

	//-------------------------------------------------------------------------------

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		switch (RoomState)
		{
			case RoomStates.None:

				if (GameManager.Instance.GameState.MasterKey == 0)
				{
					SetLocalizedDescriptionText("sala2_1");
				}
				else
				{
					SetLocalizedDescriptionText("sala2_6");
				}

				// The checks run one after another with no early exit, so if several report true
				// in one call the last state assignment wins, and a LoadScene call does not stop
				// the checks that follow it.
				if (CheckInteraction(AlternateDimensionIO))
				{
					RoomState = RoomStates.AlternateDimension;
				}

				if (CheckInteraction(VaseIO))
				{
					RoomState = RoomStates.Vase;
				}

				if (CheckInteraction(DrawersIO))
				{
					RoomState = RoomStates.Drawers;
				}

				if (CheckInteraction(LaundryRoomIO))
				{
					LoadScene(Globals.Scenes.Laundry, TransitionType.Door);
				}

				if (CheckInteraction(KitchenIO))
				{
					RoomState = RoomStates.Kitchen;
				}

				if (CheckInteraction(PipesIO))
				{
					RoomState = RoomStates.Pipes;
				}

				if (CheckInteraction(LivingRoomIO))
				{
					LoadScene(Globals.Scenes.LivingRoom_D, TransitionType.None);
				}

				if (CheckInteraction(StairsIO))
				{
					LoadScene(Globals.Scenes.AlternateDimension, TransitionType.None);
				}

				break;
			case RoomStates.AlternateDimension:

				SetLocalizedInteractionText("sala2_2");

				// The flag makes the closed-door sound play once on entering this view rather than
				// on every call; it is cleared on leaving so the next visit plays it again.
				if (!SoundHasBeenPlayed)
				{
					SoundManager.Instance.PlaySound(DoorClosedAudioClip);
					SoundHasBeenPlayed = true;
				}

				if (Interact())
				{
					SoundHasBeenPlayed = false;

					RoomState = RoomStates.None;
					break;
				}

				break;
			case RoomStates.Vase:

				ShowImage(VaseBGImage, true);

				SetLocalizedInteractionText("sala2_3");
				if (Interact())
				{
					ShowImage(VaseBGImage, false);

					RoomState = RoomStates.None;
					break;
				}

				break;
			case RoomStates.Drawers:

				SetLocalizedInteractionText("sala2_4");
				if (Interact())
				{
					RoomState = RoomStates.None;
					break;
				}

				break;
			case RoomStates.Kitchen:

				// Once IslandSeen is nonzero the lockpick is ignored: ExitToLivingRoom2A is
				// cleared and the door always leads to AlarmKitchen.
				if (GameManager.Instance.GameState.IslandSeen == 0)
				{
					// Lockpick acts as a three-step flag: 0 keeps the door locked, 1 plays the
					// unlock sound and on Interact moves to 2 and loads the kitchen, and any other
					// value loads the kitchen straight away.
					if (GameManager.Instance.GameState.Lockpick == 0)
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
							break;
						}
					}
					else if (GameManager.Instance.GameState.Lockpick == 1)
					{
						SetLocalizedInteractionText("puerta_a_g");

						if (!SoundHasBeenPlayed)
						{
							SoundManager.Instance.PlaySound(DoorUnlockedAudioClip);
							SoundHasBeenPlayed = true;
						}

						if (Interact())
						{
							GameManager.Instance.GameState.Lockpick = 2;
							SoundHasBeenPlayed = false;

							LoadScene(Globals.Scenes.Kitchen, TransitionType.Door);
							break;
						}
					}
					else
					{
						LoadScene(Globals.Scenes.Kitchen, TransitionType.Door);
						break;
					}
				}
				else
				{
					GameManager.Instance.GameState.ExitToLivingRoom2A = false;

					LoadScene(Globals.Scenes.AlarmKitchen, TransitionType.Door);
					break;
				}

				break;
			case RoomStates.Pipes:

				if (GameManager.Instance.GameState.WaterValveKey == 0)
				{
					SetLocalizedInteractionText("sala2_9");
					if (Interact())
					{
						RoomState = RoomStates.None;
						break;
					}
				}
				else
				{
					ShowImage(PipesBGImage, true);
					// Any nonzero WaterValveKey opens the pipe panel, and the key is set to 2 on
					// every call while this view is shown.
					GameManager.Instance.GameState.WaterValveKey = 2;

					if (!SoundHasBeenPlayed)
					{
						SoundManager.Instance.PlaySound(SmallDoorAudioClip);
						SoundHasBeenPlayed = true;
					}

					// With Pliers at 0 the panel only shows a text and closes; at 1 the
					// sub-sequence below runs; any other value shows the finished text.
					if (GameManager.Instance.GameState.Pliers == 0)
					{
						SetLocalizedInteractionText("sala2_10");
						if (Interact())
						{
							SoundHasBeenPlayed = false;

							ShowImage(PipesBGImage, false);

							RoomState = RoomStates.None;
							break;
						}
					}
					else if (GameManager.Instance.GameState.Pliers == 1)
					{
						// Example run: SubState starts at 0, so the default branch waits for
						// Interact and sets 1; case 1 plays the screech, schedules a timer for the
						// clip's length and moves to 2 in the same call; case 2 waits until the
						// timer callback adds 1, giving 3, where Interact sets Pliers to 2 and
						// resets SubState to 0.
						switch (SubState)
						{
							case 1:

								SoundManager.Instance.PlaySound(ScreechAudioClip, 0.6f, 0f);

								// The callback adds 1 rather than assigning 3, so it depends on
								// SubState still being 2 when the timer fires.
								GameManager.Instance.TimingManager.NewTimer(ScreechAudioClip.length, delegate { SubState += 1; });

								SubState += 1;
								break;
							case 2:

								break;
							case 3:

								SetLocalizedInteractionText("sala2_11");
								if (Interact())
								{
									SoundHasBeenPlayed = false;

									GameManager.Instance.GameState.Pliers = 2;

									ShowImage(PipesBGImage, false);

									SubState = 0;
									RoomState = RoomStates.None;
									break;
								}
								break;
							default:

								SetLocalizedInteractionText("sala2_13");
								if (Interact())
								{
									SubState = 1;
									break;
								}
								break;
						}
					}
					else
					{
						SetLocalizedInteractionText("sala2_12");
						if (Interact())
						{
							SoundHasBeenPlayed = false;

							ShowImage(PipesBGImage, false);

							RoomState = RoomStates.None;
							break;
						}
					}
				}

				break;
		}
	}
}
