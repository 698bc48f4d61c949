// Stand-in for UnityEngine's Input (engine not available here): the mouse state is whatever the
// host sets with mousePosition and SetMouseButton (non-Unity), as its pointer commands happen.
namespace UnityEngine
{
    public static class Input
    {
        private static readonly bool[] buttons = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < buttons.Length && buttons[button];
        }

        /// <summary>Host API (not Unity): presses or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (button >= 0 && button < buttons.Length)
            {
                buttons[button] = down;
            }
        }
    }
}
