// Stand-in for the on-screen joystick package (not the package): its axes are the engine's Input
// axes, which the host sets.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }
    }
}
