/*
 * Unclamped linear interpolation for floats and vectors, plus easing curves that map a progress t,
 * normally 0 to 1, to an eased value. Each curve gives 0 at t=0 and 1 at t=1.
 */
using UnityEngine;

namespace IXVELIX.Interpolations
{
    public static class Interpolation
    {
        public static float LerpUnclamped(float from, float to, float t)
        {
            return from + (to - from) * t;
        }

        public static Vector2 LerpUnclamped(Vector2 from, Vector2 to, float t)
        {
            return from + (to - from) * t;
        }

        public static Vector3 LerpUnclamped(Vector3 from, Vector3 to, float t)
        {
            return from + (to - from) * t;
        }

        public static float SmoothStep(float t)
        {
            return t * t * (3f - 2f * t);
        }

        public static float Accelerate(float t)
        {
            return t * t;
        }

        public static float Decelerate(float t)
        {
            return 1f - (1f - t) * (1f - t);
        }

        /// <summary>
        /// With tension 2 at t=0.8, t becomes -0.2, giving 0.04*(3*-0.2+2)+1 = 1.056, past the end
        /// before settling back to 1 at t=1.
        /// </summary>
        public static float Overshoot(float t, float tension)
        {
            t -= 1f;
            return t * t * ((tension + 1f) * t + tension) + 1f;
        }
    }
}
