/*
 * Computes the reflected CRC-32 with a 256-entry lookup table built once per instance from the
 * polynomial 0xEDB88320. Each input byte costs one table step.
 */
using System;

public class Crc32
{
    private uint[] table;

    public Crc32()
    {
        uint poly = 0xedb88320;
        table = new uint[256];
        uint temp = 0;
        for (uint i = 0; i < table.Length; ++i)
        {
            temp = i;
            for (int j = 8; j > 0; --j)
            {
                if ((temp & 1) == 1)
                {
                    temp = (temp >> 1) ^ poly;
                }
                else
                {
                    temp >>= 1;
                }
            }
            table[i] = temp;
        }
    }

    public uint ComputeChecksum(byte[] bytes)
    {
        return this.ComputeChecksum(bytes, 0, bytes.Length);
    }

    public uint ComputeChecksum(byte[] bytes, int offset, int length)
    {
        // The register starts as all ones and is inverted on return, so an empty range returns 0.
        uint crc = 0xffffffff;
        for (int i = offset; i < offset + length; ++i)
        {
            byte index = (byte)(((crc) & 0xff) ^ bytes[i]);
            crc = (crc >> 8) ^ table[index];
        }
        return ~crc;
    }

    public byte[] ComputeChecksumBytes(byte[] bytes)
    {
        return BitConverter.GetBytes(this.ComputeChecksum(bytes));
    }
}
