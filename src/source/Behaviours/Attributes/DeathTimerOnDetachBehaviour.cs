/*
 * Kills a living entity that stays floating too long after it detaches. A detach message starts
 * per-frame checks unless the entity is already dead, and an attach message stops them. While the
 * entity is alive, each frame compares the float component's current float time with its death
 * timer. When the time is up, a floaty death reason is posted globally and a death message is
 * posted on the entity's own messager.
 */
using UnityEngine;
using IXVELIX.Messages;

public class DeathTimerOnDetachBehaviour : EntityBehaviour
{
    [FillComponent]
    FloatComponent floatData { get; set; }
    [FillComponent]
    LivingEnityComponent livingEntity { get; set; }
    [FillComponent]
    DustyJumpComponent dustyJump { get; set; }

    /// <summary>
    /// Set only when the entity is attached and has a dusty component; it gates the per-frame
    /// air-time broadcast.
    /// </summary>
    bool broadCastAirTimeLeft;
    public DeathTimerOnDetachBehaviour()
    {

    }

    protected override bool UseUpdate()
    {
        return true;
    }

    protected override void OnEntityAttached()
    {
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_DETACHED>(msg => 
        {
            if(!livingEntity.isDead)
                Start();
        });
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_ATTACHED>(msg =>
        {
            Stop();
        });
        if(attachedEntity.HasComponent<DustyComponent>())
        {
            broadCastAirTimeLeft = true;
        }
    }

    protected override void Update()
    {
        if(!livingEntity.isDead)
        {
            // The test uses >=, so a death timer of 3 fires as soon as the float time reaches
            // exactly 3.
            if (floatData.currentFloatTime >= floatData.deathTimer)
            {
                MSGer.Post<MSGS.DUSTY_DEATH_REASON>(msg =>
                {
                    msg.DeathReason = MSGS.DUSTY_DEATH_REASON.DeathReasons.FloatyDeath;
                });
                AttachedEntity.Messager.PostMessage<MSGS.ENTITY_DEATH>(msg => { });
            }
            if (broadCastAirTimeLeft)
            {
                MSGer.Post<MSGS.DUSTY_AIR_TIME_LEFT_UPDATED>(msg =>
                {
                    msg.floatyData = floatData;
                    msg.airTimeColor = dustyJump.airJumps <= 0 ? new Color(1, 0.5f, 0, 0.5f) : new Color(1, 0.5f, 0, 0.5f);
                });
            }
        }
        else
        {
            // Updating ends once the entity is dead, and the detach listener will not start it
            // again while the entity stays dead.
            Stop();
        }
    }
}
