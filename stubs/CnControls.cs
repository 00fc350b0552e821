// Stand-in for CnControls (the on-screen joystick and buttons' input manager). The real plug-in's touch controls feed
// virtual axes and buttons; here the host (and so its commands) sets them with SetAxis/SetButton. A press reads as
// "down" for one frame: the flags are cleared after each frame's Update pass (Engine.Updated).
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

        static CnInputManager()
        {
            Engine.Updated += () => down.Clear();
            Engine.Resetting += ReleaseAll;
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        /// <summary>Host/controls call: a virtual axis takes a value (-1..1) until it is set again.</summary>
        public static void SetAxis(string name, float value) { axes[name] = Mathf.Clamp(value, -1f, 1f); }

        /// <summary>Host/controls call: a virtual button goes down or up; a press set before a frame reads as down in that frame only.</summary>
        public static void SetButton(string name, bool pressed)
        {
            if (pressed && held.Add(name)) down.Add(name);
            if (!pressed) held.Remove(name);
        }

        /// <summary>Host/controls call: every axis back to 0, every button up.</summary>
        public static void ReleaseAll() { axes.Clear(); held.Clear(); down.Clear(); }
    }
}
