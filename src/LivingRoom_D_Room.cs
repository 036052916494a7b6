/*
 * Drives the dark-house version of the living room: noise timers kept on the shared game state are
 * initialised on entry and advanced on every call whatever the view, and a state machine maps
 * collider clicks to close-ups or scene loads. Close-ups return to idle on Interact, the newspaper
 * steps through three texts using the inherited SubState, and the phone leads anywhere only while
 * Note is not 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivingRoom_D_Room : Room
{
	[Header("Backgrounds")]

	[SerializeField]
	private Image ClockBGImage;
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
	private InteractableObject NewspaperIO;
	[SerializeField]
	private InteractableObject TVIO;
	[SerializeField]
	private InteractableObject TVRemoteIO;
	[SerializeField]
	private InteractableObject PhoneIO;

	[Header("Audio clips")]

	[SerializeField]
	private AudioClip Noise1AudioClip;
	[SerializeField]
	private AudioClip Noise2AudioClip;

	RoomStates RoomState;
	private enum RoomStates
	{
		None,
		Clock,
		TVRemote,
		TV,
		Entrance,
		Newspaper
	}

	//-------------------------------------------------------------------------------

	protected override void EnterRoom()
	{
		base.EnterRoom();

		GameManager.Instance.GameData.GameState.InitializeDarkHouseNoiseTimers();
	}

	protected override void ProcessRoomStates()
	{
		base.ProcessRoomStates();

		// This runs before the switch, so the noise timers advance in every view, not only in the
		// idle one.
		GameManager.Instance.GameData.GameState.ProcessDarkHouseNoiseTimers(Noise1AudioClip, Noise2AudioClip);

		switch (RoomState)
		{
			case RoomStates.None:

				SetLocalizedDescriptionText("sala_d_1");

				if (CheckInteraction(ClockIO))
				{
					RoomState = RoomStates.Clock;
				}

				if (CheckInteraction(TVRemoteIO))
				{
					RoomState = RoomStates.TVRemote;
				}

				// When Note is 3 a phone click does nothing and the idle view stays.
				if (CheckInteraction(PhoneIO))
				{
					if (GameManager.Instance.GameState.Note != 3)
					{
						LoadScene(Globals.Scenes.TelephoneExterior, TransitionType.None);
					}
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

				ShowImage(ClockBGImage, true);

				SetLocalizedInteractionText("sala_3");
				if (Interact())
				{
					ShowImage(ClockBGImage, false);

					RoomState = RoomStates.None;
					break;
				}
				break;
			case RoomStates.TVRemote:

				SetLocalizedInteractionText("sala_d_2");
				if (Interact())
				{
					RoomState = RoomStates.None;
					break;
				}
				break;
			case RoomStates.TV:

				SetLocalizedInteractionText("sala_d_3");

				ShowImage(TVBGImage, true);

				if (Interact())
				{
					ShowImage(TVBGImage, false);

					RoomState = RoomStates.None;
					break;
				}
				break;
			case RoomStates.Entrance:

				// Entrance has no view of its own: the idle check only sets the state, and the
				// scene load happens on the next call.
				LoadScene(Globals.Scenes.EntrancesB, TransitionType.None);
				break;
			case RoomStates.Newspaper:

				// SubState goes from 0 to 1 to 2 on successive Interacts, showing sala_16, sala_17
				// and sala_18, then resets to 0 so the next reading starts from the beginning.
				switch (SubState)
				{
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
							SubState = 0;

							RoomState = RoomStates.None;
						}
						break;
					default:

						SetLocalizedInteractionText("sala_16");
						if (Interact())
						{
							SubState = 1;
						}
						break;
				}

				break;
		}
	}
}
