/*
 * Shakes a camera by adding a random offset to its local position each frame and removing it the
 * next. The offset's strength shrinks linearly to nothing over the duration. Only one shake runs
 * at a time: a new call stops the running one and removes its leftover offset first.
 */
using System.Collections;
using UnityEngine;

namespace IXVELIX.CameraEffects
{
    public class CameraShake : Singleton<CameraShake>
    {
        Coroutine shaking;
        Transform shaken;
        Vector3 offset;

        public void Shake(float duration, float magnitude, Camera camera)
        {
            if (shaking != null) StopCoroutine(shaking);
            Settle();
            shaking = StartCoroutine(ShakeRoutine(duration, magnitude, camera.transform));
        }

        IEnumerator ShakeRoutine(float duration, float magnitude, Transform target)
        {
            shaken = target;
            for (float t = 0; t < duration && target != null; t += Time.deltaTime)
            {
                // Example: with magnitude 0.5 and duration 1, strength at t 0.4 is 0.3.
                float strength = magnitude * (1f - t / duration);
                offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * strength;
                target.localPosition += offset;
                yield return null;
                // Removes this frame's offset before the next is picked, so the camera doesn't
                // drift.
                Settle();
            }
            shaking = null;
        }

        void Settle()
        {
            if (shaken != null) shaken.localPosition -= offset;
            offset = Vector3.zero;
        }
    }
}
