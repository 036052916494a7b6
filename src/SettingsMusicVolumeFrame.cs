/// <summary>
/// Music volume, 0..10, applied to the playing music at once.
/// </summary>
public class SettingsMusicVolumeFrame : SettingsFrameBase
{
    public override void InitializeValue()
    {
        this.ShowValue(this.Data.MusicVolume.ToString());
    }

    protected override void ChangeValue(int Direction)
    {
        this.Data.MusicVolume = Step(this.Data.MusicVolume, Direction, 10);
        SoundManager.Instance.MusicVolume = this.Data.MusicVolume;
        this.InitializeValue();
    }
}
