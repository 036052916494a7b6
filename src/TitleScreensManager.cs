/*
 * Plays the assigned music when the scene starts, and offers a method that loads the main menu
 * scene.
 */
using UnityEngine;

public class TitleScreensManager : MonoBehaviour
{
    [SerializeField] private AudioClip Music = null;

    private void Start ()
	{
        SoundManager.Instance.PlayMusic(Music);
	}

    public void LoadNextScene ()
    {
        Globals.LoadScene(Globals.Scenes.MainMenu);
    }
}
