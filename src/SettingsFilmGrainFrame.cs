using UnityEngine;

/// <summary>
/// Film grain percentage, 0..2 (Grain clamps its intensity to 0.02), applied to the main camera's
/// Grain when it has one.
/// </summary>
public class SettingsFilmGrainFrame : SettingsFrameBase
{
    public override void InitializeValue()
    {
        this.ShowValue(this.Data.FilmGrain.ToString());
    }

    protected override void ChangeValue(int Direction)
    {
        this.Data.FilmGrain = Step(this.Data.FilmGrain, Direction, 2);

        Grain Effect = GetCameraEffect<Grain>();
        if (Effect != null)
            Effect.GrainIntensity = this.Data.FilmGrain * 0.01f;

        this.InitializeValue();
    }
}
