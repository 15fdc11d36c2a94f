// Stand-in for the ControlFreak2 touch-input library: hands every call on to the engine's input.
using UnityEngine;

namespace ControlFreak2
{
    /// <summary>
    /// On-screen touch controls never register here, unlike ControlFreak2's CF2Input, which also
    /// reads them.
    /// </summary>
    public static class CF2Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Input.GetKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }

        public static bool GetButton(string buttonName)
        {
            return Input.GetButton(buttonName);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Input.GetMouseButtonDown(button);
        }
    }
}
