/// <summary>
/// Full screen on or off; left and right both switch it.
/// </summary>
public class SettingsFullScreenFrame : SettingsFrameBase
{
    public override void InitializeValue()
    {
        this.ShowValue(GameManager.Instance.LocalizationManager.GetText(this.Data.FullScreen ? "yes" : "no"));
    }

    protected override void ChangeValue(int Direction)
    {
        this.Data.FullScreen = !this.Data.FullScreen;
        ApplyResolution(this.Data);
        this.InitializeValue();
    }
}
