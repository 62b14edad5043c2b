/*
 * Flashes the body sprite and both hands and arms between two colors while the effect is on, and
 * holds them at the start color otherwise. OnStarted subscribes to the start and stop messages on
 * the entity's messager. The handlers only set the flag, and starting also resets the timer.
 * Update does all the coloring every frame.
 */
using System;
using IXVELIX.Messages;
using UnityEngine;

public class StroposcopeVisualBehaviour : EntityBehaviour
{
    [FillComponent] StroposcopeVisualComponent visual { get; set; }
    [FillComponent] SpriteRendererComponent sprite { get; set; }
    [FillComponent] DustyHandsComponent hands { get; set; }
    bool stroposcope = false;
    /// <summary>
    /// StartStroposcope and every non-flashing Update overwrite this value, so its initial value
    /// never shows in the flash.
    /// </summary>
    float elapsedTime = 30;

    protected override bool UseUpdate()
    {
        return true;
    }

    protected override void OnStarted()
    {
        AttachedEntity.Messager.AddListener((Action<MSGS.EFFECT_START_STROPOSCOPE>)OnStroposcopeStart);
        AttachedEntity.Messager.AddListener((Action<MSGS.EFFECT_STOP_STROPOSCOPE>)OnStroposcopeStop);
    }

    public void OnStroposcopeStart(MSGS.EFFECT_START_STROPOSCOPE msg)
    {
        StartStroposcope();
    }

    public void OnStroposcopeStop(MSGS.EFFECT_STOP_STROPOSCOPE msg)
    {
        StopStroposcope();
    }

    void StopStroposcope() { stroposcope = false; }

    public void StartStroposcope()
    {
        stroposcope = true;
        elapsedTime = 0;
    }

    protected override void Update()
    {
        if (stroposcope)
        {          
            elapsedTime += Pause.DeltaTime;

            // PingPong turns elapsed time into a 0-to-1-to-0 triangle wave; e.g. with
            // PingPongDuration 0.5, elapsed 0.75 gives 1.5, which maps back down to 0.5.
            float lerp = Mathf.PingPong(elapsedTime / visual.PingPongDuration, 1f);
            sprite.Renderer.color = Color.Lerp(visual.StartColor, visual.EndColor, lerp);
            hands.leftHandSprite.color = Color.Lerp(visual.StartColor, visual.EndColor, lerp);
            hands.rightHandSprite.color = Color.Lerp(visual.StartColor, visual.EndColor, lerp);
            hands.leftArm.color = Color.Lerp(visual.StartColor, visual.EndColor, lerp);
            hands.rightArm.color = Color.Lerp(visual.StartColor, visual.EndColor, lerp);    
        }
        else
        {
            sprite.Renderer.color = visual.StartColor;
            hands.leftHandSprite.color = visual.StartColor;
            hands.rightHandSprite.color = visual.StartColor;
            hands.rightArm.color = visual.StartColor;
            hands.leftArm.color = visual.StartColor;
            // Resetting here means a later start always begins the wave at the start color.
            elapsedTime = 0;
        }     
    }
}
