/*
 * Plays a screen fade each time a game-restart message arrives. The first message plays a single
 * two-second fade from black to clear at the main camera's position. Every later one holds black
 * briefly and then fades out, positioned at the origin. Both routines draw on the UI layer and are
 * built once when the entity is attached.
 */
using System.Collections.Generic;
using IXVELIX;
using IXVELIX.CameraEffects;
using IXVELIX.Messages;
using UnityEngine;

public class CameraFadeBehaviour : EntityBehaviour
{
    /// <summary>
    /// Starts false, so the first restart message takes the opening-fade branch and sets this flag;
    /// every later restart plays gameResetFade instead.
    /// </summary>
    bool firstFade;
    FadeRoutine gameResetFade;
    FadeRoutine firstFadeRoutine;

    protected override void OnEntityAttached()
    {
        MSGer.AddListener<MSGS.GAME_RESTART_GAME>(OnGameRestart);

        int uiLayer = LayerMask.NameToLayer("UI");
        // Two cycles run back to back: a quarter-second hold on black (from and to are both
        // black), then 0.75 s from black to clear. That makes one second in total.
        gameResetFade = new FadeRoutine()
        {
            layer = uiLayer,
            fadeCycles = new List<FadeCycle>()
            {
                new FadeCycle()
                {
                    duration = 0.25f,
                    from = Color.black,
                    to = Color.black,
                },
                new FadeCycle()
                {
                    duration = 0.75f,
                    from = Color.black,
                    to = Color.clear,
                },
            }
        };
        // One cycle of two seconds from black to clear, used only on the first restart.
        firstFadeRoutine = new FadeRoutine()
        {
            layer = uiLayer,
            fadeCycles = new List<FadeCycle>()
            {
                new FadeCycle()
                {
                    duration = 2,
                    from = Color.black,
                    to = Color.clear,
                },
            }
        };
    }

    protected override bool UseUpdate()
    {
        return false;
    }

    void OnGameRestart(MSGS.GAME_RESTART_GAME msg)
    {
        if (firstFade)
        {
            gameResetFade.position = Vector3.zero;
            Singleton<CameraFade>.Instance.PlayCycle(gameResetFade, true);
        }
        else
        {
            firstFade = true;
            // The position is read just before playing, so the fade follows wherever the main
            // camera is at the moment of the first restart.
            firstFadeRoutine.position = Camera.main.transform.position;
            Singleton<CameraFade>.Instance.PlayCycle(firstFadeRoutine, true);
        }
    }
}
