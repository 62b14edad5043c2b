/*
 * Turns touch drags into a slingshot-style aim and jump for the dusty entity, and tracks
 * press-and-hold acceleration. Initialize caches the dusty's visuals transform, sizes the deadzone
 * from screen width, sets key bindings and subscribes three touch callbacks. SwipeAndHoldCallback
 * runs on touch updates matched by the always-true pattern. Each time, it rebuilds AimVector from
 * world-space finger points and picks a cancel or jump stage from the screen-space drag length. It
 * posts a message on each stage change, fires the jump on release and keeps the aim line in step.
 */
using IXVELIX;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using IXVELIX.Messages;
using IXVELIX.Touching;
using IXVELIX.ExtensionMethods;
using Vectrosity;

[InitializeClass]
public static class InputHandler
{
    public static bool REVERSE_CONTROLS = true;
    public const float AIM_CANCEL_RADIUS_WIDTH_PERCENT = .1f;//What percent of the screen is the deadzone width?
    public static bool DUSTY_CENTER_CONTROLS = false;//Start point is now dusty, not your press down.
    public static bool Accelerate { get; private set; }
    public static JumpStages JumpStage { get; private set; }
    public static float AIM_CANCEL_RADIUS;//Width of screen times deadzone percent = dimensions of deadzone square. Magnitude D = Width W, D = (W * P)
    public static float AIM_CANCEL_RADIUS_SQUARED;
    private static Vector3 _aimVector;
    public static Vector3 AimVector { get { return _aimVector; } private set { _aimVector = value; } }
    public static bool FingerTouching { get; private set; }
    public static Vector3 FingerStartPosition { get; private set; }
    public static Vector3 FingerCurrentPosition { get; private set; }
    public static bool DrawLine = false;

    [InitializeMethod]
    static void Initialize()
    {
        Entity.AffectAll((IEntity e) => { return e.HasComponent<DustyComponent>(); }, SetDusty);

        // Computed once at startup: on a 1080 px wide screen the radius is 108 and its square
        // 11664.
        AIM_CANCEL_RADIUS = Screen.width * AIM_CANCEL_RADIUS_WIDTH_PERCENT;
        AIM_CANCEL_RADIUS_SQUARED = AIM_CANCEL_RADIUS * AIM_CANCEL_RADIUS;
        InputBinding.BindKeyRelease("default", KeyCode.Escape, GUIWindow.GUIGoBackStatic);
        Accelerate = false;

        // Reaching the pocket switches to the "default" group, which holds the Escape binding
        // above; leaving it restores "play".
        MSGer.AddListener((MSGS.DUSTY_POCKET_REACHED msg) =>
        {
            InputBinding.SetBindingGroup("default");
            return;
        });
        MSGer.AddListener((MSGS.DUSTY_POCKET_EXIT msg) =>
        {
            InputBinding.SetBindingGroup("play");
            return;
        });

        // Tap down and let go toggle Accelerate, so it stays true while a finger is held.
        TouchHandler.Instance.Subscribe(TouchPatterns.OnTapDown, StartAcceleration);
        TouchHandler.Instance.Subscribe(TouchPatterns.LetGo, StopAcceleration);
        TouchHandler.Instance.Subscribe(TouchPatterns.AlwaysTrue, SwipeAndHoldCallback);

        aimLineRender = new VectorLine("Aim",new[] { Vector3.zero, Vector3.zero }.ToList(),1);
        aimLineRender.color = new Color(1, 1, 1, .3f);
    }

    static void SetDusty(Entity e)
    {
        // Each matching entity passed in overwrites currentDusty, so the most recent one is the
        // one aiming uses.
        currentDusty = e.GetComponent<DustyComponent>().refs.Visuals;
    }

    static void StartAcceleration(TouchData td)
    {
        Accelerate = true;
    }

    static void StopAcceleration(TouchData td)
    {
        Accelerate = false;
    }
    static Transform currentDusty;
    static JumpStages lastFrameStage;
    static void SwipeAndHoldCallback(TouchData td)
    {
        // Aiming does nothing until a dusty entity has been found.
        if (currentDusty == null)
        {
            return;
        }
        FingerCurrentPosition = Camera.main.ScreenToWorldPoint(td.LastPosition);
        FingerStartPosition = Camera.main.ScreenToWorldPoint(td.StartPosition);

        // Start minus current points away from the drag: pressing at (0,0) and dragging to (-2,-1)
        // aims at (2,1).
        AimVector = FingerStartPosition - FingerCurrentPosition;

        var screenAimVector = td.StartPosition - td.LastPosition;

        // The deadzone below still measures the finger's own drag, not its distance from the
        // dusty.
        if (DUSTY_CENTER_CONTROLS)
        {
            AimVector = currentDusty.position - FingerCurrentPosition;
        }

        // Dropping z keeps the aim in the XY plane even when the dusty's z differs from the
        // converted finger point.
        AimVector = new Vector3(AimVector.x, AimVector.y);

        if (RRCOMSettings.Instance.SwipeControls)
        {
            AimVector = -AimVector;
        }

        // Keeping the previous stage lets the posts below fire once per transition instead of on
        // every update.
        lastFrameStage = JumpStage;

        // Release resets the stage to None, so this marks the first update of a new drag.
        if (JumpStage == JumpStages.None)
        {
            MSGer.Post((MSGS.INPUT_AIM_START msg) => { return; });
        }
        // Sensitivity scales the squared radius, so the radius grows by its square root: at 1080
        // px wide with sensitivity 4, drags under 216 px cancel.
        if (screenAimVector.sqrMagnitude < AIM_CANCEL_RADIUS_SQUARED * Main.Instance.PlayerData.sensitivity)
        {
            JumpStage = JumpStages.AimingCancel;
            if (lastFrameStage != JumpStage)
            {
                MSGer.Post((MSGS.INPUT_AIM_CANCEL_STARTED msg) => { return; });
            }
        }
        else
        {
            JumpStage = JumpStages.AimingJump;
            if (lastFrameStage != JumpStage)
            {
                MSGer.Post((MSGS.INPUT_AIM_JUMP_STARTED msg) => { return; });
            }
        }

        // The stage set in this same update decides the outcome: releasing inside the deadzone
        // only stops aiming.
        if (td.ended)
        {
            FingerTouching = false;
            aimLineRender.active = false;
            MSGer.Post((MSGS.INPUT_AIM_STOP msg) => { return; });
            if (JumpStage == JumpStages.AimingJump)
            {
                MSGer.Post((MSGS.INPUT_JUMP msg) => { return; });
            }
            JumpStage = JumpStages.None;
        }
        else
        {
            FingerTouching = true;

            if (JumpStage == JumpStages.AimingCancel)
            {
                aimLineRender.color = Color.red;
            }
            else
            {
                aimLineRender.color = Color.cyan;
            }
            aimLineRender.points3[0] = FingerStartPosition;
            aimLineRender.points3[1] = FingerCurrentPosition;
            if (DrawLine)
            {
                aimLineRender.active = true;
                aimLineRender.Draw();
            }
            else
            {
                aimLineRender.active = false;
            }
        }

    }

    static VectorLine aimLineRender;
}
