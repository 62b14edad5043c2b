/*
 * Draws an aiming arrow from the entity's view toward the current aim vector while the player
 * aims. Global input messages start drawing, stop it, or switch it to fading after a jump; the
 * entity's destroy message also stops it. Until fading begins, Update moves the two-point line
 * each frame. After that it freezes the line in place and lowers its alpha until drawing is
 * stopped. A static flag makes the arrow's end-cap textures register only once for all instances.
 */
using IXVELIX;
using IXVELIX.Messages;
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

public class ViewDrawAimBehaviour : EntityBehaviour
{
    const float FADE_DURATION = 0.6f;
    bool fading = false;

    bool shouldDraw;
    /// <summary>
    /// The line is created with a width of 20, but StartDraw resets the width to the screen-scaled
    /// value.
    /// </summary>
    VectorLine forwardRender = new VectorLine("Forward", new List<Vector3>() { Vector3.zero, Vector3.zero }, 20);
    float scale = 1;

    Color forwardRenderColor = Color.white;

    /// <summary>
    /// This flag is shared by all instances, so the "targetter" end cap is set up only by the first
    /// constructor call.
    /// </summary>
    static bool registeredCaps = false;

    public ViewDrawAimBehaviour()
    {
        RegisterCaps();
        forwardRender.endCap = "targetter";
        forwardRender.textureScale = 10;
    }

    protected override bool UseUpdate()
    {
        return true;
    }

    public override System.Collections.Generic.List<System.Type> GetIncompatibleBehaviours()
    {
        var list = new System.Collections.Generic.List<System.Type>();
        list.Add(typeof(FloatBehaviour));
        return list;
    }

    [FillComponent]
    EntityLocationComponent loc { get; set; }

    [FillComponent]
    public DustyJumpComponent jump { get; set; }

    [FillComponent]
    public ViewComponent View { get; set; }

    static void RegisterCaps()
    {
        if (!registeredCaps)
        {
            registeredCaps = true;
            var bottom = ReferenceGetter.GetReference<Texture2D>("Arrow_ThreeSlice_Bottom");
            var middle = ReferenceGetter.GetReference<Texture2D>("Arrow_ThreeSlice_Middle");
            var top = ReferenceGetter.GetReference<Texture2D>("Arrow_ThreeSlice_Top");
            VectorLine.SetEndCap("targetter", EndCap.Both, -0.5f, middle, bottom, top);
        }
    }

    protected override void OnEntityAttached()
    {
        // add a listener for jumping
        scale = (Screen.width / 1080f) * 40;
        MSGer.AddListener<MSGS.INPUT_AIM_JUMP_STARTED>(StartDraw);
        MSGer.AddListener<MSGS.INPUT_AIM_CANCEL_STARTED>(StopDraw);
        MSGer.AddListener<MSGS.INPUT_AIM_STOP>(StopDraw);
        MSGer.AddListener<MSGS.INPUT_JUMPED>(StartFade);
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DESTROY>(StopDraw);
    }

    protected override void OnEntityDestroyed()
    {
        MSGer.RemoveListener<MSGS.INPUT_AIM_JUMP_STARTED>(StartDraw);
        MSGer.RemoveListener<MSGS.INPUT_AIM_CANCEL_STARTED>(StopDraw);
        MSGer.RemoveListener<MSGS.INPUT_AIM_STOP>(StopDraw);
        MSGer.RemoveListener<MSGS.INPUT_JUMPED>(StartFade);
        VectorLine.Destroy(ref forwardRender);
    }

    void StartDraw(IXVELIX.Messages.MSG unused)
    {
        // No arrow is drawn while the entity is in the pocket or the game is paused.
        if (loc.DustyLocation == EntityLocationComponent.Location.InPocket|| Pause.PAUSED)
        {
            return;
        }
        // Off the line, aiming needs at least one air jump left; otherwise a red floating message
        // is shown and nothing is drawn.
        if(loc.DustyLocation == EntityLocationComponent.Location.DetachedLine && jump.airJumps <= 0)
        {
            FloatyText.Create("No more air jumps", View.View.position).ColorStart(Color.red).SizeStart(0.5f);
            return;
        }

        shouldDraw = true;
        // Clearing the fade flag and restoring full alpha undoes any fade left over from an
        // earlier jump.
        fading = false;
        forwardRender.active = true;
        forwardRenderColor.a = 1;
        forwardRender.SetWidth(scale);
    }

    void StartFade(IXVELIX.Messages.MSG unused)
    {
        fading = true;
    }

    void StopDraw(IXVELIX.Messages.MSG unused)
    {
        shouldDraw = false;
        forwardRender.active = false;
    }

    protected override void Update()
    {
        if (!shouldDraw)
        {
            return;
        }
        // Once fading starts, the endpoints stay where they were when the jump happened.
        if (!fading)
        {
            forwardRender.points3[0] = View.View.position;
            forwardRender.points3[1] = View.View.position + InputHandler.AimVector;
        }

        forwardRender.color = forwardRenderColor;

        if (fading)
        {
            // Alpha drops by DeltaTime/0.6 each frame, so from 1 it reaches zero after 0.6
            // seconds' worth of Pause.DeltaTime. The line stays active until StopDraw.
            forwardRenderColor = forwardRenderColor.AddAlpha(-Pause.DeltaTime / FADE_DURATION);
        }

        forwardRender.Draw3D();
    }
}
