using UnityEngine;

/// <summary>
/// Brightness, 0..10, applied to the main camera's BrightnessGammaEffect (as 0..1) when it has one.
/// </summary>
public class SettingsBrightnessFrame : SettingsFrameBase
{
    public override void InitializeValue()
    {
        this.ShowValue(this.Data.Brightness.ToString());
    }

    protected override void ChangeValue(int Direction)
    {
        this.Data.Brightness = Step(this.Data.Brightness, Direction, 10);

        BrightnessGammaEffect Effect = GetCameraEffect<BrightnessGammaEffect>();
        if (Effect != null)
            Effect.Brightness = this.Data.Brightness * 0.1f;

        this.InitializeValue();
    }
}
