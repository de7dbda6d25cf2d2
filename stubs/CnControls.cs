// Stand-in for CnControls' on-screen buttons: the host presses and releases a button by name, and
// Down and Up hold for the one frame of the change, as keys do.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        internal static readonly Edges<string> buttons = new Edges<string>();

        public static bool GetButton(string buttonName)
        {
            return buttons.Held(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttons.Down(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return buttons.Up(buttonName);
        }

        public static void Press(string buttonName)
        {
            buttons.Press(buttonName);
        }

        public static void Release(string buttonName)
        {
            buttons.Release(buttonName);
        }
    }
}
