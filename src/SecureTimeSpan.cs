/*
 * Holds a TimeSpan alongside a scrambled copy of its ticks and flags tampering when the two stop
 * matching. Every get and set of Value first re-derives the scrambled form from the plain value
 * and compares; a set then draws a new seed and stores both forms. Once IsTampered is set, nothing
 * here clears it.
 */
using System;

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
        set
        {
            Check();
            // A new seed on every write means the stored scrambled value changes even when the
            // same time is written again.
            RandomSeed = GetRandomULong();
            _Value = value;
            _ObfuscatedValue = Obfuscate(value);
        }
    }
    private TimeSpan _Value;

    private ulong _ObfuscatedValue;

    private ulong RandomSeed;

    public SecureTimeSpan()
    {
        _IsTampered = false;
        RandomSeed = GetRandomULong();
        _Value = TimeSpan.Zero;
        _ObfuscatedValue = Obfuscate(_Value);
    }
    
    private void Check()
    {
        // Uses the same seed as when the value was stored, so an untouched pair always matches,
        // while changing _Value alone produces a mismatch.
        ulong Expected = Obfuscate(_Value);
        
        if (Expected != _ObfuscatedValue)
        {
            _IsTampered = true;
        }
    }

    private const ulong k = 3423521391871652372;

    private ulong Obfuscate(TimeSpan Value)
    {
        ulong Ticks = (ulong)Value.Ticks;
        // Moves each byte of the tick count to a different byte position, then XORs the result
        // with k and the per-value seed.
        ulong Result = (Ticks & 0x0000ff0000000000) << 16 | (Ticks & 0x000000000000ff00) << 40 | (Ticks & 0xff00000000000000) >> 16 | (Ticks & 0x00000000000000ff) << 32 | (Ticks & 0x00ff000000000000) >> 24 | (Ticks & 0x00000000ff000000) >> 8 | (Ticks & 0x000000ff00000000) >> 24 | (Ticks & 0x0000000000ff0000) >> 16;

        Result ^= k;
        Result ^= RandomSeed;

        return Result;
    }

    System.Random rnd = new System.Random();

    private ulong GetRandomULong()
    {
        // Negative results sign-extend when cast to ulong; the 0xffffffff masks below keep only
        // the low 32 bits of each draw, forming the upper and lower halves of the result.
        ulong r1 = (ulong)rnd.Next(int.MinValue, int.MaxValue);
        ulong r2 = (ulong)rnd.Next(int.MinValue, int.MaxValue);

        return ((r1 & 0xffffffff) << 32) | (r2 & 0xffffffff);
    }
}
