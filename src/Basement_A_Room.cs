/*
 * A basement room whose look depends on GameState.Medal. Below 3, it starts the looping fans sound
 * if none is playing and runs the animated background. From 3 up, it shows the static background
 * and a different description. Its single hotspot leads to Basement2_A.
 */
using UnityEngine.UI;
using UnityEngine;

public class Basement_A_Room: Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image BasementABGImage;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject Basement2_AIO;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip FansAudioClip;


    protected override void EnterRoom()
    {
        base.EnterRoom();

        SoundManager.Instance.SetMusicAttenuation(0f);

        // Medal below 3 is the complement of Basement2_A's Medal > 2 test: the computer has not
        // been switched on yet.
        if (GameManager.Instance.GameState.Medal < 3)
        {
            // Playback only starts when no source is already playing the clip, so moving between
            // the basement rooms never stacks a second loop.
            if (SoundManager.Instance.FindPlayingClipInSoundAudioSources(FansAudioClip) == null)
            {
                SoundManager.Instance.PlaySoundLooped(FansAudioClip);
            }

            BasementABGImage.GetComponent<AnimatedBgPlayer>().Play();
        }
        else
        {
            ShowImage(BasementABGImage);
        }
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        if (GameManager.Instance.GameState.Medal < 3)
        {
            // The description is chosen again on each call, so it follows Medal.
            SetLocalizedDescriptionText("sotano_1");
        }
        else
        {
            SetLocalizedDescriptionText("sotano_6");
        }

        // Basement2_A -------------------------------------
        if (CheckInteraction(Basement2_AIO))
        {
            LoadScene(Globals.Scenes.Basement2_A, TransitionType.None);
        }
    }
}
