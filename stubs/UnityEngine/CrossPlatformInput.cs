// Stand-in for Unity's Standard Assets: CrossPlatformInputManager's virtual buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, int> pressedFrames = new Dictionary<string, int>();

        /// <summary>
        /// True during the frame after SetButtonDown(name).
        /// </summary>
        public static bool GetButtonDown(string name)
        {
            int frame;
            return pressedFrames.TryGetValue(name, out frame) && frame == Player.frameCount;
        }

        /// <summary>
        /// Host-only: a press of the virtual button.
        /// </summary>
        public static void SetButtonDown(string name)
        {
            pressedFrames[name] = Player.frameCount + 1;
        }
    }
}
