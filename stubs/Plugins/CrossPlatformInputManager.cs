// Stand-in for Unity sample assets' CrossPlatformInputManager: named virtual axes and buttons that the on-screen controls and the player set.
using System.Collections.Generic;

namespace UnitySampleAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();

        static CrossPlatformInputManager()
        {
            StubEngine.Engine.OnReset.Add(() => { axes.Clear(); buttons.Clear(); });
        }

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static bool GetButton(string name)
        {
            bool pressed;
            return buttons.TryGetValue(name, out pressed) && pressed;
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButtonDown(string name) { buttons[name] = true; }
        public static void SetButtonUp(string name) { buttons[name] = false; }
    }
}
