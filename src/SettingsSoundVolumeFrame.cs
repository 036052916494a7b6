/// <summary>
/// Sound volume, 0..10, applied to the playing sounds at once.
/// </summary>
public class SettingsSoundVolumeFrame : SettingsFrameBase
{
    public override void InitializeValue()
    {
        this.ShowValue(this.Data.SoundVolume.ToString());
    }

    protected override void ChangeValue(int Direction)
    {
        this.Data.SoundVolume = Step(this.Data.SoundVolume, Direction, 10);
        SoundManager.Instance.SoundVolume = this.Data.SoundVolume;
        this.InitializeValue();
    }
}
