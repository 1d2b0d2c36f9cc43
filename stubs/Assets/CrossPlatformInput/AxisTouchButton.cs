// Stand-in for Unity Standard Assets' CrossPlatformInput AxisTouchButton: an on-screen button
// bound to a named virtual axis. Pressed follows the pointer going down and up on it; the game's
// AxisUpdate turns Pressed into the axis value. The host calls OnPointerDown / OnPointerUp as the
// event system would.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class AxisTouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string axisName = "Horizontal";
        public float axisValue = 1f;

        /// <summary>
        /// The axis this button shares with the other buttons of the same name.
        /// </summary>
        public CrossPlatformInputManager.VirtualAxis m_Axis;

        public bool Pressed;

        private void OnEnable()
        {
            if (!CrossPlatformInputManager.AxisExists(axisName))
            {
                m_Axis = new CrossPlatformInputManager.VirtualAxis(axisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_Axis);
            }
            else
            {
                m_Axis = CrossPlatformInputManager.VirtualAxisReference(axisName);
            }
        }

        private void OnDisable()
        {
            Pressed = false;
        }

        public void OnPointerDown(PointerEventData data)
        {
            Pressed = true;
        }

        public void OnPointerUp(PointerEventData data)
        {
            Pressed = false;
        }
    }
}
