// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat): a float kept
// in the clear, with the conversions and operators the game's scripts use. Nothing is hidden.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Keeps the float with no cheat detection; the package's version keeps a decoy copy and tells
    /// its detector when the two disagree.
    /// </summary>
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        [SerializeField]
        private float hiddenValue;

        private ObscuredFloat(float value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.hiddenValue;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat other)
                return hiddenValue.Equals(other.hiddenValue);
            if (obj is float plain)
                return hiddenValue.Equals(plain);
            return false;
        }

        public bool Equals(ObscuredFloat other)
        {
            return hiddenValue.Equals(other.hiddenValue);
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
