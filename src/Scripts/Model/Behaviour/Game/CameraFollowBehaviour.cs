/*
 * Keeps the main camera on the entity's view each frame, zooming out as speed rises and lifting
 * the framing while normalized speed stays above half. The start and stop camera-follow listeners
 * are added once on attach and never removed, so following can be toggled repeatedly. The
 * game-restart listener exists only while started and snaps the camera to GetTargetPosition.
 */
using UnityEngine;

public class CameraFollowBehaviour : EntityBehaviour {

    /// <summary>
    /// Size bounds for the orthographic camera. The lower bound is scaled by camMinSizeMultiplier,
    /// so the effective minimum is 20 × 1.4 = 28.
    /// </summary>
    const float CAM_MIN_SIZE = 20f;
    const float CAM_MAX_SIZE = 40f;

    [FillComponent]
    CameraShakeComponent shake { get; set; }

    [FillComponent]
    public SpeedComponent speedComponent { get; set; }

    [FillComponent]
    public ViewComponent viewComponent { get; set; }

    public Camera cam { get; set; }

    bool shaking = false;
    bool hasExceededSpeedThreshold = false;
    DelayedTrigger dt;

    float speed = 0f;

    float TargetOffset = 0f;
    float camMinSizeMultiplier = 1.4f;

    float inertia = 0.55f;
    float stiffness = 2f;
    Vector3 springVelocity = Vector3.zero;
    Vector3 nextPos = Vector3.zero;
    /// <summary>
    /// Fixed z coordinate given to every camera position computed here.
    /// </summary>
    float CamOffset = -55f;

    public override int BehaviourExecutionOrder() {
        return 1;
    }

    protected override bool UseUpdate() {
        return true;
    }

    protected override void OnEntityAttached() {
        cam = Camera.main;
        dt = new DelayedTrigger();
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_STOP_CAMERA_FOLLOW>((MSGS.ENTITY_STOP_CAMERA_FOLLOW msg) => {
            Stop();
        });

        AttachedEntity.Messager.AddListener<MSGS.ENTITY_START_CAMERA_FOLLOW>((MSGS.ENTITY_START_CAMERA_FOLLOW msg) => {
            Start();
        });
    }

    protected override void OnStarted() {
        IXVELIX.Messages.MSGer.AddListener<MSGS.GAME_RESTART_GAME>(RestartPosition);
    }

    protected override void OnStopped() {
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.GAME_RESTART_GAME>(RestartPosition);
    }

    public void RestartPosition(IXVELIX.Messages.MSG unused) {
        cam.transform.position = GetTargetPosition();
    }

    protected override void Update() {
        float MAGIC_NUMBER = 0.8f;
        // Moves the size part of the way toward 0.8 × speed, by a factor of Pause.DeltaTime × 0.5
        // each frame, then clamps it to 28..40. For example, speed 60 targets 48 but stays capped
        // at 40, and any speed below 35 settles at 28.
        cam.orthographicSize =
            Mathf.Clamp(
                IXVELIX.Interpolations.Interpolation.LerpUnclamped(
                        cam.orthographicSize,
                        speedComponent.Speed * MAGIC_NUMBER,
                        Pause.DeltaTime * 0.5f),
            CAM_MIN_SIZE * camMinSizeMultiplier, CAM_MAX_SIZE);

        Vector3 currentPos = cam.transform.position;
        Vector3 targetPos = viewComponent.View.position;

        // TargetOffset grows while normalized speed is above 0.5 and shrinks below it, at 15 ×
        // (speed − 0.5) per second, held within 0..15. At normalized speed 1 it rises 7.5 per
        // second and reaches the cap after 2 seconds.
        float difference = speedComponent.NormalizedSpeed - 0.5f;
        TargetOffset = Mathf.Clamp(
            TargetOffset + (difference * Pause.DeltaTime * 15f), 0f, 15f);

        targetPos = new Vector3(targetPos.x, targetPos.y + TargetOffset, CamOffset);

        Vector3 offset = (speedComponent.NormalizedSpeed * 10f + 10) * Vector3.up;

        cam.transform.position = targetPos;
    }

    public Vector3 GetTargetPosition() {
        Vector3 targetPos = viewComponent.View.position;
        targetPos = new Vector3(targetPos.x, targetPos.y, CamOffset);

        Vector3 offset = (speedComponent.NormalizedSpeed * 10f + 10) * Vector3.up;
        // The upward lift is 10 × normalized speed plus 15 when hasExceededSpeedThreshold is set,
        // else plus 10. For example, normalized speed 0.5 gives 15 units up, or 20 with the flag
        // set.
        Vector3 offsetBoost = (speedComponent.NormalizedSpeed * 10f + (hasExceededSpeedThreshold ? 15f : 10f)) * Vector3.up;

        return targetPos + offsetBoost;
    }

    void AdjustSpring() {
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            inertia += 0.1f;
            if (inertia >= 1.0f) {
                inertia = 0.9f;
            }
            Debug.Log("Inertia:  " + inertia);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            inertia -= 0.1f;
            if (inertia <= 0.0f) {
                inertia = 0f;
            }
            Debug.Log("Inertia:  " + inertia);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            stiffness += 0.1f;
            Debug.Log("Stiffness: " + stiffness);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            stiffness -= 0.1f;
            if (stiffness <= 0f) {
                stiffness = 0.1f;
            }
            Debug.Log("Stiffness: " + stiffness);
        }
    }
}
