// Stands in for CodeStage Anti-Cheat's ObscuredInt, ObscuredFloat and ObscuredBool: the value is kept
// masked with a random key; implicit conversions both ways.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// There is no ToString override here, so formatting gives the type name; the Anti-Cheat type
    /// formats its value.
    /// </summary>
    public struct ObscuredInt
    {
        private int _key;
        private int _masked;

        public static implicit operator ObscuredInt(int value)
        {
            ObscuredInt obscured;
            obscured._key = Random.Shared.Next(int.MinValue, int.MaxValue);
            obscured._masked = value ^ obscured._key;
            return obscured;
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value._masked ^ value._key;
        }
    }

    public struct ObscuredFloat
    {
        private int _key;
        private int _masked;

        public static implicit operator ObscuredFloat(float value)
        {
            ObscuredFloat obscured;
            obscured._key = Random.Shared.Next(int.MinValue, int.MaxValue);
            obscured._masked = BitConverter.SingleToInt32Bits(value) ^ obscured._key;
            return obscured;
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return BitConverter.Int32BitsToSingle(value._masked ^ value._key);
        }
    }

    public struct ObscuredBool
    {
        private int _key;
        private int _masked;

        public static implicit operator ObscuredBool(bool value)
        {
            ObscuredBool obscured;
            obscured._key = Random.Shared.Next(int.MinValue, int.MaxValue);
            obscured._masked = (value ? 1 : 0) ^ obscured._key;
            return obscured;
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return (value._masked ^ value._key) != 0;
        }
    }
}
