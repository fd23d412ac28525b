// Stand-in for Unity's UnityEngine.Input (engine stand-in; not Unity's code). The host (or a test)
// works the controls with the stand-in-only calls below; a frame sees the state they left when it
// starts: a key pressed since the last frame is down in that frame only, a key released is up in that
// frame only, a key pressed and released between two frames still counts as held for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Controls by name: the KeyCode's name, the button's name ("Joystick A") or "mouse N".
        private static readonly HashSet<string> _held = new HashSet<string>();
        private static readonly HashSet<string> _pressed = new HashSet<string>();
        private static readonly HashSet<string> _released = new HashSet<string>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static HashSet<string> _frameHeld = new HashSet<string>();
        private static HashSet<string> _frameDown = new HashSet<string>();
        private static HashSet<string> _frameUp = new HashSet<string>();
        private static Touch[] _nextTouches = new Touch[0];

        static Input()
        {
            EngineLoop.FrameStarting += NextFrame;
        }

        // In pixels from the lower left corner of the Screen; the host sets it (stand-in only).
        public static Vector3 mousePosition { get; set; }

        public static Touch[] touches { get; private set; } = new Touch[0];

        public static bool GetKey(KeyCode key) => _frameHeld.Contains(key.ToString());

        public static bool GetKeyDown(KeyCode key) => _frameDown.Contains(key.ToString());

        public static bool GetKeyUp(KeyCode key) => _frameUp.Contains(key.ToString());

        public static bool GetButtonDown(string buttonName) => _frameDown.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => _frameUp.Contains(buttonName);

        public static bool GetMouseButton(int button) => _frameHeld.Contains("mouse " + button);

        public static bool GetMouseButtonDown(int button) => _frameDown.Contains("mouse " + button);

        public static bool GetMouseButtonUp(int button) => _frameUp.Contains("mouse " + button);

        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out float value) ? value : 0f;

        // Stand-in only: the host's hand on the controls.
        public static void PressKey(KeyCode key) => Press(key.ToString());

        public static void ReleaseKey(KeyCode key) => Release(key.ToString());

        public static void PressButton(string buttonName) => Press(buttonName);

        public static void ReleaseButton(string buttonName) => Release(buttonName);

        public static void PressMouseButton(int button) => Press("mouse " + button);

        public static void ReleaseMouseButton(int button) => Release("mouse " + button);

        // The axis keeps the value until set again.
        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        // The touches the next frame reports (that frame only).
        public static void SetTouches(params Touch[] touches) => _nextTouches = touches;

        private static void Press(string name)
        {
            if (_held.Add(name))
            {
                _pressed.Add(name);
            }
        }

        private static void Release(string name)
        {
            if (_held.Remove(name))
            {
                _released.Add(name);
            }
        }

        private static void NextFrame()
        {
            _frameDown = new HashSet<string>(_pressed);
            _frameUp = new HashSet<string>(_released);
            _frameHeld = new HashSet<string>(_held);
            _frameHeld.UnionWith(_pressed);
            _pressed.Clear();
            _released.Clear();
            touches = _nextTouches;
            _nextTouches = new Touch[0];
        }

        // Everything released, nothing pending (EngineLoop.Reset).
        internal static void Reset()
        {
            _held.Clear();
            _pressed.Clear();
            _released.Clear();
            _axes.Clear();
            _frameHeld.Clear();
            _frameDown.Clear();
            _frameUp.Clear();
            touches = _nextTouches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        F = 102,
        I = 105,
        Q = 113,
        S = 115,
        W = 119,
        LeftShift = 304
    }
}
