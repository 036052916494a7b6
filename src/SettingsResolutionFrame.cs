using System.Collections.Generic;

/// <summary>
/// Full screen resolution (the windowed size stays as stored), stepping through a fixed list of
/// common sizes and the stored one, smallest first.
/// </summary>
public class SettingsResolutionFrame : SettingsFrameBase
{
    private static readonly int[][] Resolutions =
    {
        new[] { 1280, 720 }, new[] { 1366, 768 }, new[] { 1600, 900 }, new[] { 1920, 1080 }, new[] { 2560, 1440 }, new[] { 3840, 2160 }
    };

    public override void InitializeValue()
    {
        this.ShowValue(this.Data.ResolutionWidth + " x " + this.Data.ResolutionHeight);
    }

    protected override void ChangeValue(int Direction)
    {
        int Width = this.Data.ResolutionWidth;
        int Height = this.Data.ResolutionHeight;
        System.Predicate<int[]> IsStored = (Size) => Size[0] == Width && Size[1] == Height;

        List<int[]> Sizes = new List<int[]>(Resolutions);
        if (!Sizes.Exists(IsStored))
            Sizes.Add(new[] { Width, Height });
        Sizes.Sort((A, B) => (A[0] * A[1]).CompareTo(B[0] * B[1]));

        int[] Resolution = Sizes[Step(Sizes.FindIndex(IsStored), Direction, Sizes.Count - 1)];
        this.Data.ResolutionWidth = Resolution[0];
        this.Data.ResolutionHeight = Resolution[1];
        ApplyResolution(this.Data);
        this.InitializeValue();
    }
}
