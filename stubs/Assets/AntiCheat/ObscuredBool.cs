// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes.ObscuredBool): a bool kept
// in the clear, with the conversions the game's scripts use. Nothing is hidden.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        [SerializeField]
        private bool hiddenValue;

        private ObscuredBool(bool value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.hiddenValue;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredBool other)
                return hiddenValue == other.hiddenValue;
            // Equals a plain bool here; the real ObscuredBool gives false for it.
            if (obj is bool plain)
                return hiddenValue == plain;
            return false;
        }

        public bool Equals(ObscuredBool other)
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
