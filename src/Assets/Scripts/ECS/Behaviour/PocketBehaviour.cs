/*
 * Holds an entity in a pocket until play begins. The behaviour starts when the entity reports a
 * floated-distance message, and stops on attach or on pocket exit. While running, it watches
 * trigger contacts. On touching an entity named "Pocket", it copies that pocket's destination and
 * view position, marks the entity as in the pocket and invulnerable, and announces that the pocket
 * was reached. The global play listener stays subscribed from attach to destruction, not just
 * while running. On play, it moves the entity back to the attached line, launches it toward the
 * stored destination, restores vulnerability and posts exit and game-start messages.
 */
using IXVELIX.Messages;
using UnityEngine;

public class PocketBehaviour : EntityBehaviour
{
    protected override bool UseUpdate()
    {
        return false;
    }

    [FillComponent] TargetDestinationComponent destination { get; set; }
    [FillComponent] MoveDirectionComponent direction { get; set; }
    [FillComponent] InterpolationComponent interpolation { get; set; }
    [FillComponent] ColliderComponent collider { get; set; }
    [FillComponent] FromToComponent fromTo { get; set; }
    [FillComponent] EntityLocationComponent location { get; set; }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener((MSGS.ENTITY_ATTACHED msg) =>
        {
            Stop();
        });
        AttachedEntity.Messager.AddListener((MSGS.DUSTY_POCKET_EXIT x) =>
        {
            Stop();
        });
        AttachedEntity.Messager.AddListener((MSGS.ENTITY_DISTANCE_FLOATED x) => Start());
        MSGer.AddListener<MSGS.GUI_ON_PLAY>(LeavingPocket);
    }

    protected override void OnStarted()
    {
        // The trigger handler is registered only between start and stop, so contacts outside that
        // window are ignored.
        collider.Hook.TriggerEnter2D.Add(OnTriggerEnter);
    }


    protected override void OnStopped()
    {
        collider.Hook.TriggerEnter2D.Remove(OnTriggerEnter);
    }

    protected override void OnEntityDestroyed()
    {
        // The handler is removed again here because destruction can happen while the behaviour is
        // still running; the hook component is also disabled.
        collider.Hook.TriggerEnter2D.Remove(OnTriggerEnter);
        collider.Hook.enabled = false;
        MSGer.RemoveListener<MSGS.GUI_ON_PLAY>(LeavingPocket);
    }

    void OnTriggerEnter(Collider2D col)
    {
        var reference = col.gameObject.GetComponent<ViewEntityReference>();
        if (reference != null && reference.entity != null && reference.entity.name == "Pocket")
        {
            // LeavingPocket later uses this stored destination as the launch target.
            destination.position = reference.entity.GetComponent<TargetDestinationComponent>().position;
            location.DustyLocation = EntityLocationComponent.Location.InPocket;
            AttachedEntity.Messager.PostMessage((MSGS.ENTITY_VULNERABILITY_CHANGED msg) =>
            {
                msg.isVulnerable = false;
            });
            AttachedEntity.GetComponent<ViewComponent>().View.position = reference.entity.GetComponent<ViewComponent>().View.transform.position;
            MSGer.Post((MSGS.DUSTY_POCKET_REACHED msg) =>
            {
            });
        }
    }

    public void LeavingPocket(MSGS.GUI_ON_PLAY incmsg)
    {
        // This runs on every play message, whether or not a pocket was reached, and launches
        // toward whatever destination was last assigned.
        location.DustyLocation = EntityLocationComponent.Location.AttachedLine;
        AttachedEntity.Messager.PostMessage((MSGS.ENTITY_LAUNCH msg) =>
        {
            msg.toPosition = destination.position;
        });
        // This exit message on the entity's own messenger also stops this behaviour, through the
        // listener added in OnEntityAttached.
        AttachedEntity.Messager.PostMessage((MSGS.DUSTY_POCKET_EXIT msg) =>
        {
        });
        AttachedEntity.Messager.PostMessage((MSGS.ENTITY_VULNERABILITY_CHANGED msg) =>
        {
            msg.isVulnerable = true;
        });
        MSGer.Post((MSGS.DUSTY_POCKET_EXIT msg) =>
        {
        });
        MSGer.Post((MSGS.GAME_STARTED msg) =>
        {
        });
    }

    public override System.Collections.Generic.List<System.Type> GetIncompatibleBehaviours()
    {
        var list = new System.Collections.Generic.List<System.Type>();
        list.Add(typeof(FloatBehaviour));
        list.Add(typeof(FollowPathBehaviour));
        return list;
    }
}
