/*
 * Runs a living room that ends the game if the player idles too long: a death timer advances only
 * in the idle view, is reset on entering the room and whenever a close-up returns to idle, and
 * after 60 seconds switches to the HeatDeath sequence. The idle backgrounds, the altar and the
 * clocks all read the same GameState progression of Organ, TV, Speaker, AlarmClock and MasterKey.
 * Solving the clock codes sets TV, or Speaker and AlarmClock, to 2, which opens the next altar
 * branch, and the last altar branch grants the master key. Close-ups with several steps keep their
 * position in the inherited SubState.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivingRoom_A_Room : Room
{
	[Header("Backgrounds")]

	[SerializeField]
	private Image EyeBGImage;
	[SerializeField]
	private Image EarBGImage;
	[SerializeField]
	private Image HeartBGImage;

	[Space]

	[SerializeField]
	private Image AltarBGImage;
	[SerializeField]
	private Image AltarEyeBGImage;
	[SerializeField]
	private Image AltarEarBGImage;
	[SerializeField]
	private Image AltarHeartBGImage;
	[SerializeField]
	private Image ClocksBGImage;
	[SerializeField]
	private Image AltarMasterKeyBGImage;
	[SerializeField]
	private Image MasterKeyBGImage;

	[Header("Colliders")]

	[SerializeField]
	private InteractableObject ClocksIO;
	[SerializeField]
	private InteractableObject LivingRoom2AIO;
	[SerializeField]
	private InteractableObject EntranceAIO;
	[SerializeField]
	private InteractableObject BigPipeIO;
	[SerializeField]
	private InteractableObject AltarIO;

	[Header("Audio clips")]

	[SerializeField]
	private AudioClip MechanismAudioClip;

	/// <summary>
	/// Current view; HeatDeath is set only by ProcessDeath.
	/// </summary>
	RoomStates RoomState;
	private enum RoomStates
	{
		None,
		BigPipe,
		Altar,
		Clocks,
		HeatDeath
	}

	//-------------------------------------------------------------------------------

	float DeathTimer;

	//-------------------------------------------------------------------------------

	protected override void EnterRoom()
	{
		base.EnterRoom();

		// Starting each visit at zero means idle time from an earlier visit does not count toward
		// the 60-second limit.
		ResetDeathTimer();
	}

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		switch (RoomState)
		{
			case RoomStates.None:
				// The timer only advances here, so time spent in a close-up never counts; once it
				// expires, the rest of the idle handling is skipped for this call.
				if (ProcessDeath())
				{
					break;
				}// Temporizador de muerte. Después de 1 minuto

				// The branches are tried in order and follow the altar's progress. Example: Organ
				// 2, TV 2, Speaker 2, AlarmClock 1 fails the second test on Speaker and the third
				// on AlarmClock, so the fallback with no organ images and text salaa_14 is shown.
				if (GameManager.Instance.GameState.Organ == 2 && GameManager.Instance.GameState.TV < 2)
				{
					ShowImage(EyeBGImage, true);
					ShowImage(EarBGImage, false);
					ShowImage(HeartBGImage, true);

					ShowImage(MasterKeyBGImage, false);

					SetLocalizedDescriptionText("salaa_1");
				}
				else if (GameManager.Instance.GameState.TV >= 2 && GameManager.Instance.GameState.Speaker != 2 && GameManager.Instance.GameState.AlarmClock != 2)
				{
					ShowImage(EyeBGImage, false);
					ShowImage(EarBGImage, true);
					ShowImage(HeartBGImage, true);

					ShowImage(MasterKeyBGImage, false);

					SetLocalizedDescriptionText("salaa_9");
				}
				else if (GameManager.Instance.GameState.Speaker == 2 && GameManager.Instance.GameState.AlarmClock == 2)
				{
					ShowImage(EyeBGImage, false);
					ShowImage(EarBGImage, true);
					ShowImage(HeartBGImage, false);

					// The key image stays visible until the altar sets MasterKey above 0.
					ShowImage(MasterKeyBGImage, GameManager.Instance.GameState.MasterKey == 0);

					SetLocalizedDescriptionText("salaa_12");
				}
				else
				{
					ShowImage(EyeBGImage, false);
					ShowImage(EarBGImage, false);
					ShowImage(HeartBGImage, false);

					ShowImage(MasterKeyBGImage, false);

					SetLocalizedDescriptionText("salaa_14");
				}

				if (CheckInteraction(LivingRoom2AIO))
				{
					LoadScene(Globals.Scenes.LivingRoom2A, TransitionType.None);
				}

				if (CheckInteraction(EntranceAIO))
				{
					LoadScene(Globals.Scenes.EntrancesA, TransitionType.None);
				}

				if (CheckInteraction(BigPipeIO))
				{
					RoomState = RoomStates.BigPipe;
				}

				if (CheckInteraction(AltarIO))
				{
					RoomState = RoomStates.Altar;
				}

				if (CheckInteraction(ClocksIO))
				{
					RoomState = RoomStates.Clocks;
				}

				break;
			case RoomStates.BigPipe:

				SetLocalizedInteractionText("salaa_4");
				if (Interact())
				{
					ResetDeathTimer();
					RoomState = RoomStates.None;
					break;
				}
				break;
			case RoomStates.Altar:

				// Branch order matters: the first four branches all require MasterKey below 1, so
				// once the key is taken only the last branch can match.
				ShowImage(AltarBGImage, true);

				if (GameManager.Instance.GameState.Organ == 0 && GameManager.Instance.GameState.MasterKey < 1)
				{
					ShowImage(AltarEyeBGImage, false);
					ShowImage(AltarEarBGImage, false);
					ShowImage(AltarHeartBGImage, false);

					ShowImage(AltarMasterKeyBGImage, false);

					SetLocalizedInteractionText("salaa_5");
					if (Interact())
					{
						ShowImage(AltarBGImage, false);

						ResetDeathTimer();
						RoomState = RoomStates.None;
						break;
					}
				}
				else if (GameManager.Instance.GameState.Organ >= 1 && GameManager.Instance.GameState.TV < 2 && GameManager.Instance.GameState.MasterKey < 1)
				{
					ShowImage(AltarEyeBGImage, true);
					ShowImage(AltarEarBGImage, false);
					ShowImage(AltarHeartBGImage, true);

					ShowImage(AltarMasterKeyBGImage, false);

					SetLocalizedInteractionText("salaa_6");
					if (Interact())
					{
						// Interacting here is what moves Organ to 2, which the idle view's first
						// branch and the altar's third branch check for.
						GameManager.Instance.GameState.Organ = 2;

						ShowImage(AltarBGImage, false);
						ShowImage(AltarEyeBGImage, false);
						ShowImage(AltarHeartBGImage, false);

						ResetDeathTimer();
						RoomState = RoomStates.None;
						break;
					}
				}
				else if (GameManager.Instance.GameState.Organ >= 2 && GameManager.Instance.GameState.TV >= 2 && GameManager.Instance.GameState.Speaker != 2 && GameManager.Instance.GameState.AlarmClock != 2 && GameManager.Instance.GameState.MasterKey < 1)
				{
					ShowImage(AltarEyeBGImage, false);
					ShowImage(AltarEarBGImage, true);
					ShowImage(AltarHeartBGImage, true);

					ShowImage(AltarMasterKeyBGImage, false);

					SetLocalizedInteractionText("salaa_15");
					if (Interact())
					{
						ShowImage(AltarBGImage, false);
						ShowImage(AltarEarBGImage, false);
						ShowImage(AltarHeartBGImage, false);

						ResetDeathTimer();
						RoomState = RoomStates.None;
						break;
					}
				}
				else if (GameManager.Instance.GameState.Speaker == 2 && GameManager.Instance.GameState.AlarmClock == 2 && GameManager.Instance.GameState.MasterKey < 1)
				{
					ShowImage(AltarEyeBGImage, false);
					ShowImage(AltarEarBGImage, true);
					ShowImage(AltarHeartBGImage, false);

					ShowImage(AltarMasterKeyBGImage, true);

					SetLocalizedInteractionText("salaa_11");
					if (Interact())
					{
						// MasterKey is set before GetItem, so from the next call on the idle and
						// altar checks treat the key as taken.
						GameManager.Instance.GameState.MasterKey = 1;
						GetItem(ItemsData.ItemIDs.MasterKey);

						ShowImage(AltarBGImage, false);
						ShowImage(AltarEarBGImage, false);
						ShowImage(AltarMasterKeyBGImage, false);

						ResetDeathTimer();
						RoomState = RoomStates.None;
						break;
					}
				}
				else if (GameManager.Instance.GameState.MasterKey >= 1)
				{
					ShowImage(AltarEyeBGImage, false);
					ShowImage(AltarEarBGImage, true);
					ShowImage(AltarHeartBGImage, false);

					ShowImage(AltarMasterKeyBGImage, false);

					SetLocalizedInteractionText("salaa_13");
					if (Interact())
					{
						ShowImage(AltarBGImage, false);
						ShowImage(AltarEarBGImage, false);

						ResetDeathTimer();
						RoomState = RoomStates.None;
						break;
					}
				}

				break;
			case RoomStates.Clocks:

				// SubState flow: 0 shows the clocks and on Interact goes to 1 when TV is still 0,
				// adding one more text step, or straight to 2; 2 opens the numeric input, whose
				// callback picks 3 or 4 on success and 5 on failure; 3, 4 and 5 close on Interact
				// and reset to 0.
				switch (SubState)
				{
					case 1:

						if (Interact())
						{
							SetLocalizedInteractionText("salaa_3", CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse);
							SubState = 2;
						}

						break;
					case 2:
						// While TV is below 2 the first code is asked for; once that code has been
						// solved, the second code is asked for instead.
						if (GameManager.Instance.GameState.TV < 2)
						{
							// Only one code is supplied, so the callback treats a CorrectCodeIndex
							// of 0 as success and any other value as failure; the CodeInfo flag is
							// computed from TV at the moment this line runs.
							NumericInputManager.CodeInfo[] Codes = { new NumericInputManager.CodeInfo(new sbyte[] { 0, 4, 3, 5 }, GameManager.Instance.GameState.TV == 1) };

							ShowNumericInput(NumericInputManager.InputModes.Time, Codes, 4, new sbyte[] { 1, 2, 0, 0 }, delegate (int CorrectCodeIndex, sbyte[] EnteredCode)
							{
								if (CorrectCodeIndex == 0)
								{
									SoundManager.Instance.PlaySound(MechanismAudioClip);
									SetLocalizedInteractionText("salaa_7");
									SubState = 3;
								}
								else
								{
									SetLocalizedInteractionText("salaa_8");
									SubState = 5;
								}
							});
						}
						else
						{
							// The flag for the second code needs both AlarmClock and Speaker at 1.
							NumericInputManager.CodeInfo[] Codes = { new NumericInputManager.CodeInfo(new sbyte[] { 0, 7, 4, 5 }, GameManager.Instance.GameState.AlarmClock == 1 && GameManager.Instance.GameState.Speaker == 1) };

							ShowNumericInput(NumericInputManager.InputModes.Time, Codes, 4, new sbyte[] { 1, 2, 0, 0 }, delegate (int CorrectCodeIndex, sbyte[] EnteredCode)
							{
								if (CorrectCodeIndex == 0)
								{
									SetLocalizedInteractionText("salaa_10");
									SubState = 4;
								}
								else
								{
									SetLocalizedInteractionText("salaa_8");
									SubState = 5;
								}
							});
						}
						break;
					case 3:

						if (Interact())
						{
							// With TV at 2 the idle view moves to its second set of images and the
							// altar to its third branch.
							GameManager.Instance.GameState.TV = 2;

							ShowImage(ClocksBGImage, false);

							SubState = 0;
							ResetDeathTimer();
							RoomState = RoomStates.None;
						}
						break;
					case 4:

						if (Interact())
						{
							// Setting both to 2 is what the altar's key-granting branch and the
							// idle view's third branch check for.
							GameManager.Instance.GameState.AlarmClock = 2;
							GameManager.Instance.GameState.Speaker = 2;

							ShowImage(ClocksBGImage, false);

							SubState = 0;
							ResetDeathTimer();
							RoomState = RoomStates.None;
						}
						break;
					case 5:

						if (Interact())
						{
							ShowImage(ClocksBGImage, false);

							SubState = 0;
							ResetDeathTimer();
							RoomState = RoomStates.None;
						}
						break;
					default:
						ShowImage(ClocksBGImage, true);

						SetLocalizedInteractionText("salaa_2");
						if (Interact())
						{
							if (GameManager.Instance.GameState.TV == 0)
							{
								SetLocalizedInteractionText("salaa_3");
								SubState = 1;
							}
							else
							{
								SetLocalizedInteractionText("salaa_2", CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse);
								SubState = 2;
							}
						}
						break;
				}

				break;
			case RoomStates.HeatDeath: // Fin del juego 4. Fin del temporizador de 1 minuto

				// Sequence: any SubState other than 6 or 7 shows a text and on Interact starts a
				// fade to black; 6 holds until the fade callback adds 1; 7 shows red text with the
				// game canvas disabled and finishes the game with Ending4 on Interact.
				switch (SubState)
				{
					case 6:
						break;
					case 7:

						SetInteractionTextColor(new Color(0.86f, 0f, 0f));
						SetLocalizedInteractionText("sala2a_4");
						GameManager.Instance.GameCanvas.enabled = false;
						UIManager.Instance.FadeManager.SetFade(0f, Color.black, 0f);

						if (Interact())
						{
							FinishGame(Endings.Ending4);
						}
						break;
					default:

						SetLocalizedInteractionText("sala2a_3");
						if (Interact())
						{
							SubState = 6;
							// SubState is set to 6 before the fade starts, so later calls wait in
							// case 6 instead of starting the fade again.
							UIManager.Instance.FadeManager.SetFade(1f, Color.black, 1f, delegate { SubState += 1; });
						}
						break;
				}

				break;
		}
	}

	bool ProcessDeath()
	{
		// Adds Time.deltaTime, the seconds since the previous frame, so if this runs each frame
		// DeathTimer reaches 60 after a minute of idling, about 3600 calls at 60 frames per
		// second.
		DeathTimer += 1 * Time.deltaTime;

		if (DeathTimer >= 60)
		{
			// The inventory is forced closed as the ending sequence begins.
			UIManager.Instance.InventoryManager.ForceHide();
			RoomState = RoomStates.HeatDeath;
			return true;
		}

		return false;
	}

	void ResetDeathTimer()
	{
		// Called on entering the room and on every return from a close-up to idle.
		DeathTimer = 0;
	}
}
