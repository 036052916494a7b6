using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Plays the in-game videos full screen, with their sound, and tells the caller when a video ends.
/// It lives across scene loads, so the last frame of a video can stay up while the next scene
/// loads.
/// </summary>
public class VideoPlayerManager : MonoBehaviour
{
    /// <summary>
    /// Only set by the Instance getter; a copy placed in a scene by hand is never picked up here.
    /// </summary>
    private static VideoPlayerManager _Instance;
    private VideoPlayerManager() { }

    private VideoPlayer Player;
    private AudioSource VideoAudioSource;

    /// <summary>
    /// Called once when the video playing now ends.
    /// </summary>
    private System.Action OnFinishedCallback;

    /// <summary>
    /// Stop the player when the video playing now ends?
    /// </summary>
    private bool StopOnFinish;

    /// <summary>
    /// Lazily creates the manager on its own object on first access, kept across scene loads.
    /// </summary>
    public static VideoPlayerManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("Video Player Manager").AddComponent<VideoPlayerManager>();

                DontDestroyOnLoad(_Instance.gameObject);
            }

            return _Instance;
        }
    }

    /// <summary>
    /// Creates the player and the source of the video's sound.
    /// </summary>
    private void Awake()
    {
        Player = gameObject.AddComponent<VideoPlayer>();
        VideoAudioSource = gameObject.AddComponent<AudioSource>();
        Player.SetTargetAudioSource(0, VideoAudioSource);
        Player.loopPointReached += OnLoopPointReached;
    }

    private void OnDestroy()
    {
        Player.loopPointReached -= OnLoopPointReached;
    }

    /// <summary>
    /// Plays a video full screen and calls OnFinished when it ends. With StopOnFinish false the
    /// player is not stopped at the end, so its last frame stays on screen.
    /// </summary>
    public void PlayVideo(VideoClip Clip, bool StopOnFinish, System.Action OnFinished)
    {
        this.StopOnFinish = StopOnFinish;
        OnFinishedCallback = OnFinished;

        // A new clip replaces whatever the player shows, a held last frame included.
        Player.clip = Clip;
        Player.Play();
    }

    /// <summary>
    /// End of the video: stops the player if asked, then calls the callback once.
    /// </summary>
    private void OnLoopPointReached(VideoPlayer Source)
    {
        if (StopOnFinish)
            Player.Stop();

        System.Action Callback = OnFinishedCallback;
        OnFinishedCallback = null;

        if (Callback != null)
            Callback();
    }
}
