// Stand-in for UnityEngine.Input, KeyCode and TouchScreenKeyboard (Unity engine), written from the game's calls: keys and clicks come from the start.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        static Input()
        {
            Engine.BeforeUpdate += () =>
            {
                down = pending;
                pending = new HashSet<KeyCode>();
            };
        }

        // No pointer here: the start's clicks reach their handlers directly.
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // Stand-in only: the key counts as pressed during the next frame only.
        public static void SetKeyDown(KeyCode key)
        {
            pending.Add(key);
        }

        // Engine.Reset, as a fresh start: no key is pending.
        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
        }
    }

    public class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard Open(string text)
        {
            return new TouchScreenKeyboard();
        }
    }
}
