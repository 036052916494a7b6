/*
 * Cycles an Image through a sprite array at a fixed frame rate. Playback runs only between Play
 * and Stop, because those methods toggle the component's enabled flag, and that flag gates Update.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AnimatedBgPlayer : MonoBehaviour
{
    [SerializeField] private Sprite[] AnimationSprites = null;
    [SerializeField] private float PlaybackSpeed = 30.0f;

    private Image ImageComponent;
    private float PlaybackTimer;
    private int CurrentFrame;

    private void Awake()
    {
        ImageComponent = GetComponent<Image>();
        // Starts disabled, so no frames advance until Play is called.
        this.enabled = false;
    }

    private void Update()
    {
        this.PlaybackTimer += Time.deltaTime;

        // At the default 30 frames per second each frame lasts about 0.033 s. The timer is reset
        // to zero rather than reduced, so any time left over is dropped.
        if (this.PlaybackTimer >= 1.0f / this.PlaybackSpeed)
        {
            this.PlaybackTimer = 0.0f;

            this.CurrentFrame++;
            if (this.CurrentFrame >= this.AnimationSprites.Length)
                this.CurrentFrame = 0;

            this.ImageComponent.sprite = this.AnimationSprites[this.CurrentFrame];
        }
    }

    public void Play()
    {
        if (this.enabled)
            return;

        this.PlaybackTimer = 0.0f;
        this.CurrentFrame = 0;
        this.enabled = true;
    }

    public void Stop()
    {
        if (!this.enabled)
            return;

        this.enabled = false;
    }
}
