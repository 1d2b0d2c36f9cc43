// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt): an int kept
// in the clear, with the conversions and operators the game's scripts use. Nothing is hidden.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Keeps the int with no cheat detection; the package's version keeps a decoy copy and tells
    /// its detector when the two disagree.
    /// </summary>
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        [SerializeField]
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.hiddenValue;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.hiddenValue + 1);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredInt other)
                return hiddenValue == other.hiddenValue;
            if (obj is int plain)
                return hiddenValue == plain;
            return false;
        }

        public bool Equals(ObscuredInt other)
        {
            return hiddenValue == other.hiddenValue;
        }

        public override int GetHashCode()
        {
            return hiddenValue.GetHashCode();
        }

        public override string ToString()
        {
            return hiddenValue.ToString();
        }
    }
}
