/*
 * Shakes a camera while its shake time runs out: the message listeners set the strength and
 * duration and start the behaviour, and each LateUpdate moves the camera by a random, fading
 * offset. When the time reaches zero, Stop runs and OnStopped clears the component, so the next
 * request starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraShakeBehaviour : EntityBehaviour
{
    public CameraShakeBehaviour()
    {
        
    }

    [FillComponent]
    CameraShakeComponent cameraShakeComp { get; set; }

    public override List<System.Type> GetIncompatibleBehaviours()
    {
        return null;
    }

    protected override bool UseUpdate()
    {
        return true;
    }

    protected override void LateUpdate()
    {
        if (cameraShakeComp.isShaking)
        {
            if (cameraShakeComp.ShakeTime > 0)
            {
                cameraShakeComp.ShakeTime -= Time.deltaTime;
                cameraShakeComp.ShakeTime = Mathf.Max(0, cameraShakeComp.ShakeTime);

                // Strength fades over the final FadeoutTime seconds; for example, 0.25 s left with
                // a 0.5 s fade-out gives a factor of 0.5, and any time above the fade-out gives 1.
                float fallOfFactor = Mathf.Clamp01(cameraShakeComp.ShakeTime / cameraShakeComp.FadeoutTime);

                float xChange = UnityEngine.Random.Range(-1f, 1f);
                float yChange = UnityEngine.Random.Range(-1f, 1f);

                xChange *= cameraShakeComp.Magnitude * fallOfFactor;
                yChange *= cameraShakeComp.Magnitude * fallOfFactor;

                // These checks keep a NaN offset from being added to the camera position.
                if(float.IsNaN(xChange))
                    xChange = 0;
                if (float.IsNaN(yChange))
                    yChange = 0;

                // Only x and y change, so the camera's depth stays the same.
                cameraShakeComp.Camera.transform.position += new Vector3(xChange, yChange, 0);
            }
            else
            {
                Stop();
            }
        }
    }

    protected override void OnStarted()
    {
        cameraShakeComp.isShaking = true;
    }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DEATH>(msg => 
        {
            // On death, at most one second of shake is left, and a shorter remaining time is kept.
            cameraShakeComp.ShakeTime = Mathf.Min(1.0f, cameraShakeComp.ShakeTime);
        });

        AttachedEntity.Messager.AddListener<MSGS.ENABLE_CAMERA_SHAKE>(msg =>
        {
            cameraShakeComp.Magnitude = msg.Magnitude;
            // The larger value wins for time and fade-out, so a weaker or shorter request never
            // cuts off a running shake, but its magnitude replaces the old one.
            cameraShakeComp.ShakeTime = Mathf.Max(cameraShakeComp.ShakeTime, msg.Duration);
            cameraShakeComp.FadeoutTime = Mathf.Max(cameraShakeComp.FadeoutTime, msg.FadeOutTime);

            Start();
        });
    }

    protected override void Update()
    {
        
    }

    protected override void OnStopped()
    {
        // Zeroing these matters because later requests combine with them through Mathf.Max.
        cameraShakeComp.FadeoutTime = 0;
        cameraShakeComp.Magnitude = 0;
        cameraShakeComp.ShakeTime = 0;

        cameraShakeComp.isShaking = false;
    }

    protected override void OnPreEntityDetached()
    {
        
    }

    protected override void OnEntityDestroyed()
    {
        
    }
}
