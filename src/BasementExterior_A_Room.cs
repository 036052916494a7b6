/*
 * An outdoor room that starts its music at full attenuation on entry. It offers four hotspots: the
 * door back to Basement2_A, pipes, the sky and a moving platform. Pipes and sky show a text until
 * dismissed. The platform asks a yes/no question: "no" returns to the overview, and "yes" loads
 * the MovingPlatform scene. RoomState picks the hotspot being handled, and the inherited SubState
 * steps through the platform dialogue, partly through the question window's callback.
 */
using UnityEngine.UI;
using UnityEngine;

public class BasementExterior_A_Room: Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image MovingPlatformBGImage;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject BasementDoorIO;
    [SerializeField]
    private InteractableObject PipesIO;
    [SerializeField]
    private InteractableObject SkyIO;
    [SerializeField]
    private InteractableObject MovingPlatformIO;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip DespairAudioClip;


    /// <summary>
    /// Defaults to None, so the room opens on its overview.
    /// </summary>
    private RoomStates RoomState;


    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Attenuation 1 undoes the 0 that both basement rooms set on entry.
        SoundManager.Instance.PlayMusic(DespairAudioClip);
        SoundManager.Instance.SetMusicAttenuation(1f);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            //None
            case RoomStates.None:

                SetLocalizedDescriptionText("basement_exterior_1");

                // BasementDoor
                if (CheckInteraction(BasementDoorIO))
                {
                    // Returns to Basement2_A with the Door transition.
                    LoadScene(Globals.Scenes.Basement2_A, TransitionType.Door);
                }

                // Pipes
                if (CheckInteraction(PipesIO))
                {
                    RoomState = RoomStates.Pipes;
                }

                // Sky
                if (CheckInteraction(SkyIO))
                {
                    RoomState = RoomStates.Sky;
                }

                // MovingPlatform
                if (CheckInteraction(MovingPlatformIO))
                {
                    RoomState = RoomStates.MovingPlatform;
                }

                break;

            //Pipes -------------------------------------
            case RoomStates.Pipes:

                SetLocalizedInteractionText("basement_exterior_2");

                // Pipes and Sky work the same way: the text stays until the player interacts, and
                // then the overview returns.
                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;

            //Sky -------------------------------------
            case RoomStates.Sky:

                SetLocalizedInteractionText("basement_exterior_3");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;

            //Moving platform -------------------------------------
            case RoomStates.MovingPlatform:

                // Sub-steps: 0 shows the platform and waits for a click, 1 waits for the question
                // answer, 2 loads the scene.
                switch(SubState)
                {
                    case 0:
                        SetLocalizedInteractionText("basement_exterior_4");

                        ShowImage(MovingPlatformBGImage);

                        if (Interact())
                        {
                            // The interaction text is cleared before the question window opens.
                            SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);

                            // The option order sets the callback's indices: 0 is "no" and 1 is
                            // "yes".
                            ShowQuestionWindow(GetText("basement_exterior_5"), new string[] { GetText("no"), GetText("yes") }, 0f, (SelectedOptionIndex) =>
                            {
                                switch (SelectedOptionIndex)
                                {
                                    case 0: // No
                                        // "No" hides the platform image and resets both state
                                        // variables, so the next visit starts at step 0.
                                        ShowImage(MovingPlatformBGImage, false);
                                        SubState = 0;
                                        RoomState = RoomStates.None;
                                        break;
                                    case 1: // Yes
                                        // "Yes" moves straight to step 2, and the next call loads
                                        // the scene.
                                        SubState = 2;
                                        break;
                                }
                            });

                            // SubState holds at 1 until the callback assigns a new value.
                            SubState = 1;
                        }

                        break;

                    case 1: // Waiting for question response

                        break;

                    case 2:
                        LoadScene(Globals.Scenes.MovingPlatform, TransitionType.AlternateTransition, new Vector2(0.5f, 0.75f));
                        break;

                    case 3: // Wait for transition

                        break;
                }

                break;
        }
    }

    private enum RoomStates { None, Pipes, Sky, MovingPlatform }
}
