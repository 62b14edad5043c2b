using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IXVELIX.CameraEffects
{
    public class FadeCycle
    {
        public float duration;
        public Color from;
        public Color to;
    }

    public class FadeRoutine
    {
        public int layer;
        public Vector3 position;
        public List<FadeCycle> fadeCycles = new List<FadeCycle>();
    }

    public class CameraFade : Singleton<CameraFade>
    {
        SpriteRenderer fade;
        Coroutine playing;
        bool isPlaying;

        /// <summary>
        /// Created lazily on first use, and created again if the object has been destroyed.
        /// </summary>
        SpriteRenderer Fade
        {
            get
            {
                if (fade == null)
                {
                    fade = new GameObject("CameraFade").AddComponent<SpriteRenderer>();
                    fade.sprite = ReferenceGetter.GetReference<Sprite>("CameraFade");
                }
                return fade;
            }
        }

        public void SetColor(Color color)
        {
            Fade.color = color;
        }

        public void PlayCycle(FadeRoutine routine, bool interrupt)
        {
            // Without interrupt a new routine is dropped. With it, the old one stops at whatever
            // colour it had reached.
            if (isPlaying)
            {
                if (!interrupt) return;
                StopCoroutine(playing);
            }
            isPlaying = true;
            playing = StartCoroutine(Play(routine));
        }

        IEnumerator Play(FadeRoutine routine)
        {
            Fade.gameObject.layer = routine.layer;
            Fade.transform.position = routine.position;
            foreach (FadeCycle cycle in routine.fadeCycles)
            {
                // Unscaled time lets fades run while Pause holds timeScale at 0. A duration of
                // zero or less skips straight to the final colour.
                for (float t = 0; t < cycle.duration; t += Time.unscaledDeltaTime)
                {
                    SetColor(Color.Lerp(cycle.from, cycle.to, t / cycle.duration));
                    yield return null;
                }
                // Snaps to the target, since the loop exits before t/duration reaches 1.
                SetColor(cycle.to);
            }
            isPlaying = false;
        }
    }
}
