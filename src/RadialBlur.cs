using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Camera image effect that blurs the screen outward from a center point; the scene transitions
/// raise it while the screen fades out.
/// </summary>
public class RadialBlur : ImageEffectBase
{
    /// <summary>
    /// Current blur amount (0 = no blur).
    /// </summary>
    private float Amount;

    /// <summary>
    /// Blur center in viewport coordinates (0..1).
    /// </summary>
    private Vector2 Center = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// Amount the running transition goes to.
    /// </summary>
    private float TargetAmount;

    /// <summary>
    /// Amount change per second of the running transition.
    /// </summary>
    private float AmountSpeed;

    private int AmountID;
    private int CenterID;

    private void Awake()
    {
        AmountID = Shader.PropertyToID("_Amount");
        CenterID = Shader.PropertyToID("_Center");
    }

    /// <summary>
    /// Raises (or lowers) the blur from its current amount to Amount over Seconds, centered on
    /// Center (viewport coordinates), and keeps it there.
    /// </summary>
    public void SetRadialBlurTransition(Vector2 Center, float Amount, float Seconds)
    {
        this.Center = Center;
        TargetAmount = Mathf.Max(0, Amount);

        if (Seconds <= 0)
        {
            this.Amount = TargetAmount;
            AmountSpeed = 0;
            return;
        }

        AmountSpeed = Mathf.Abs(TargetAmount - this.Amount) / Seconds;
    }

    /// <summary>
    /// Runs the transition.
    /// </summary>
    private void Update()
    {
        if (Amount != TargetAmount)
            Amount = Mathf.MoveTowards(Amount, TargetAmount, AmountSpeed * Time.deltaTime);
    }

    private void OnRenderImage(RenderTexture Source, RenderTexture Destination)
    {
        material.SetFloat(AmountID, Amount);
        material.SetVector(CenterID, Center);
        Graphics.Blit(Source, Destination, material);
    }
}
