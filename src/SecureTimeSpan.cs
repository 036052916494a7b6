using System;

/// <summary>
/// Holds a TimeSpan along with a second copy scrambled with a per-write random seed; any read or
/// write whose copies disagree sets IsTampered, and it is never cleared.
/// </summary>
public class SecureTimeSpan
{
    public bool IsTampered
    {
        get { return _IsTampered; }
    }
    private bool _IsTampered;

    public TimeSpan Value
    {
        get
        {
            Check();
            return _Value;
        }
        // Check runs before the new seed is drawn so a mismatch in the old value is still caught.
        set
        {
            Check();
            RandomSeed = GetRandomULong();
            _Value = value;
            _Value2 = Obfuscate(value);
        }
    }
    private TimeSpan _Value;

    private ulong _Value2;

    private ulong RandomSeed;

    public SecureTimeSpan()
    {
        _IsTampered = false;
        RandomSeed = GetRandomULong();
        _Value = TimeSpan.Zero;
        _Value2 = Obfuscate(_Value);
    }
    
    private void Check()
    {
        ulong _Value3 = Obfuscate(_Value);
        
        if (_Value3 != _Value2)
        {
            _IsTampered = true;
        }
    }

    private const ulong k = 3423521391871652372;

    /// <summary>
    /// Rearranges the tick bytes, then XORs the constant and the current seed; the result must be
    /// recomputed with the same seed to compare.
    /// </summary>
    private ulong Obfuscate(TimeSpan Value)
    {
        ulong _Value3 = (ulong)Value.Ticks;
        ulong _Value4 = (_Value3 & 0x0000ff0000000000) << 16 | (_Value3 & 0x000000000000ff00) << 40 | (_Value3 & 0xff00000000000000) >> 16 | (_Value3 & 0x00000000000000ff) << 32 | (_Value3 & 0x00ff000000000000) >> 24 | (_Value3 & 0x00000000ff000000) >> 8 | (_Value3 & 0x000000ff00000000) >> 24 | (_Value3 & 0x0000000000ff0000) >> 16;

        _Value4 ^= k;
        _Value4 ^= RandomSeed;

        return _Value4;
    }

    System.Random rnd = new System.Random();

    /// <summary>
    /// Two 32-bit draws fill the upper and lower halves; masking drops the sign extension of
    /// negative ints.
    /// </summary>
    private ulong GetRandomULong()
    {
        ulong r1 = (ulong)rnd.Next(int.MinValue, int.MaxValue);
        ulong r2 = (ulong)rnd.Next(int.MinValue, int.MaxValue);

        return ((r1 & 0xffffffff) << 32) | (r2 & 0xffffffff);
    }
}
