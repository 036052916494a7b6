/// <summary>
/// Gamepad (XInput) on or off; left and right both switch it.
/// </summary>
public class SettingsXInputFrame : SettingsFrameBase
{
    public override void InitializeValue()
    {
        this.ShowValue(GameManager.Instance.LocalizationManager.GetText(this.Data.EnableXInput ? "yes" : "no"));
    }

    protected override void ChangeValue(int Direction)
    {
        this.Data.EnableXInput = !this.Data.EnableXInput;
        InputManager.Instance.EnableXInput = this.Data.EnableXInput;
        this.InitializeValue();
    }
}
