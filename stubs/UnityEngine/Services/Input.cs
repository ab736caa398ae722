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
        static bool mouseDown;

        static Input()
        {
            Engine.BeforeUpdate += () =>
            {
                down = pending;
                pending = new HashSet<KeyCode>();
            };
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseDown;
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

        // Stand-in only: the pointer's screen position and whether the left button is held.
        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            mouseDown = down;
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
