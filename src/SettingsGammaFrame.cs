using UnityEngine;

/// <summary>
/// Gamma, 0..10, applied to the main camera's BrightnessGammaEffect (as 0..1) when it has one.
/// </summary>
public class SettingsGammaFrame : SettingsFrameBase
{
    public override void InitializeValue()
    {
        this.ShowValue(this.Data.Gamma.ToString());
    }

    protected override void ChangeValue(int Direction)
    {
        this.Data.Gamma = Step(this.Data.Gamma, Direction, 10);

        BrightnessGammaEffect Effect = GetCameraEffect<BrightnessGammaEffect>();
        if (Effect != null)
            Effect.Gamma = this.Data.Gamma * 0.1f;

        this.InitializeValue();
    }
}
