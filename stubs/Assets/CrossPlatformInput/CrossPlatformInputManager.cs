// Stand-in for Unity Standard Assets' CrossPlatformInput (CrossPlatformInputManager and its
// VirtualAxis): named virtual axes the on-screen controls and tilt write, read back by name. An
// axis with no virtual entry, or one at rest, falls back to the engine's Input axis, so keys work
// beside the touch controls.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public static bool AxisExists(string name)
        {
            return axes.ContainsKey(name);
        }

        /// <summary>
        /// Adds the axis under its name; a second axis with a name already taken is refused, as the
        /// package refuses it.
        /// </summary>
        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name))
            {
                Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            axes.Add(axis.name, axis);
        }

        /// <summary>
        /// The registered axis of that name, or null.
        /// </summary>
        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis : null;
        }

        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            if (axes.TryGetValue(name, out axis) && axis.GetValue != 0f)
            {
                return axis.GetValue;
            }
            return Input.GetAxis(name);
        }

        public class VirtualAxis
        {
            public string name { get; private set; }

            private float m_Value;

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public void Update(float value)
            {
                m_Value = value;
            }

            public float GetValue
            {
                get { return m_Value; }
            }
        }
    }
}
