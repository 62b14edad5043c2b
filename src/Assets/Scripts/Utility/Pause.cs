/*
 * Pauses by zeroing Time.timeScale and restoring a cached scale, and keeps a separate game clock.
 * A coroutine started at initialization refreshes the delta times every frame, reporting zero
 * while paused, and adds DeltaTime to GameTime.
 */
using IXVELIX;
using IXVELIX.Coroutines;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

[InitializeClass(-1)]
public static class Pause
{
    public static bool PAUSED { get; private set; }
    static CoroutineWrapper clock;
    static float timeScaleCache = 1;

    public static void PAUSE()
    {
        // Caching only when not yet paused keeps a second PAUSE from saving zero, so UNPAUSE still
        // restores the real scale.
        if (!PAUSED)
            timeScaleCache = Time.timeScale;
        Time.timeScale = 0;
        PAUSED = true;
    }
    public static void UNPAUSE()
    {
        Time.timeScale = timeScaleCache;
        PAUSED = false;
    }

    public static float GameTime { get; private set; }
    public static float DeltaTime { get; private set; }
    public static float DeltaTimeUnscaled { get; private set; }
    public static float DeltaTimeFixed { get; private set; }

    [InitializeMethod]
    static void StartTimer()
    {
        clock = new CoroutineWrapper(CLOCK()).Start();
    }

    static IEnumerable CLOCK()
    {
        while (true)
        {
            DeltaTime = PAUSED ? 0 : Time.deltaTime;
            DeltaTimeUnscaled = PAUSED ? 0 : Time.unscaledDeltaTime;
            DeltaTimeFixed = PAUSED ? 0 : Time.fixedDeltaTime;
            GameTime += DeltaTime;
            yield return null;
        }
    }
}
