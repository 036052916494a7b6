using System;

/// <summary>
/// Language, stepping through LocalizationManager.Languages and wrapping at both ends; shown by its
/// name.
/// </summary>
public class SettingsLanguageFrame : SettingsFrameBase
{
    public override void InitializeValue()
    {
        this.ShowValue(this.Data.Language.ToString());
    }

    protected override void ChangeValue(int Direction)
    {
        int Count = Enum.GetValues(typeof(LocalizationManager.Languages)).Length;
        this.Data.Language = (LocalizationManager.Languages)(((int)this.Data.Language + Direction + Count) % Count);

        GameManager.Instance.LocalizationManager.Language = this.Data.Language;
        this.InitializeValue();
    }
}
