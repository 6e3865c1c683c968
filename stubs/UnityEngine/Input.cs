// Stand-in for UnityEngine.Input (Unity engine): the mouse and keys, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        /// <summary>
        /// The host can set this here, while Unity's mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return buttons.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp.Contains(button);
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        // The host's mouse: a button pressed or released, seen by the next frame.
        public static void SetMouseButton(int button, bool down)
        {
            Set(buttons, buttonsDown, buttonsUp, button, down);
        }

        // The host's keyboard: a key pressed or released, seen by the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            Set(keys, keysDown, keysUp, key, down);
        }

        static void Set<T>(HashSet<T> held, HashSet<T> pressed, HashSet<T> released, T item, bool down)
        {
            if (down && held.Add(item))
            {
                pressed.Add(item);
            }
            else if (!down && held.Remove(item))
            {
                released.Add(item);
            }
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            buttons.Clear();
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// There are only three keys, numbered from 0, unlike Unity's KeyCode, where Tab is 9,
    /// RightShift 303 and LeftShift 304.
    /// </summary>
    public enum KeyCode
    {
        Tab,
        LeftShift,
        RightShift
    }
}
