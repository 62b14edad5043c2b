/*
 * Turns a given entity and transform into an enemy that moves toward the "Player" tag. It places
 * and activates the transform, then attaches components for its speed, collider, difficulty curve,
 * camera removal, super-fist target and blood color. It also adds behaviours that act on those
 * components. Two local relays route its death: a super-fist hit posts a death message, and the
 * death handler shuts the collider, marks the entity dead and plays a sound.
 */
using System;
using System.Collections.Generic;
using EnemySquad.Difficulty;
using IXVELIX.Messages;
using UnityEngine;

namespace EntityFactory.Enemies
{
    public static class BaseEnemy
    {
        public static Entity Create(Entity ent, Transform transform, Vector3 position, float speed, CollisionHook hook, AnimationCurve difficulty, Transform superFistTarget, Color col)
        {
            transform.position = position;
            transform.gameObject.SetActive(true);

            ent.
            AddComponents(
                new ViewComponent(transform, ent),
                new SpeedComponent() { SpeedMax = speed },
                new ColliderComponent(hook, hook.GetComponent<Collider2D>()),
                new LivingEnityComponent(),
                new EnemiesComponent() { enemies = new List<string>() { "Player" }},
                new DifficultySpeedComponent() { SpeedMax = difficulty},
                new RemoveOutOfCameraComponent() { removeOutOfCameraTarget = transform },
                new SuperFistTargetComponent() { target = superFistTarget },
                new PixelBloodComponent() { color = col}

            ).
            AddBehaviours(
                new DifficultySpeedMaxBehaviour() { StartOnAdd = true },
                new CollideWithEnemyBehaviour() { StartOnAdd = true },
                new DeathOnCollideWithEnemyBehaviour() { StartOnAdd = true },
                new RemoveOutOfCameraBehaviour() { StartOnAdd = true },
                new RemoveOnRestartBehaviour(),
                     new PixelBloodBehaviour()
            );

            // The death handler below switches this collider off, so each Create turns it back on.
            ent.GetComponent<ColliderComponent>().Collider.enabled = true;

            // A super-fist hit posts an empty local death message, so fist kills take the same
            // death path as any other kill.
            ent.AddRelayLocal<MSGS.ENTITY_SUPER_FIST_HIT>(delegate (MSGS.ENTITY_SUPER_FIST_HIT msg)
            { 
                ent.Messager.PostMessage<MSGS.ENTITY_DEATH>(delegate (MSGS.ENTITY_DEATH out_msg) 
                { 

                }); 
            });
            ent.AddRelayLocal<MSGS.ENTITY_DEATH>(delegate (MSGS.ENTITY_DEATH msg)
            {
                ent.GetComponent<ColliderComponent>().Collider.enabled = false;
                ent.GetComponent<LivingEnityComponent>().isDead = true;

                // The integer Range returns 0 to 99, so values 0 through 4 (5 in 100) play the
                // squeak and the rest play the splat.
                if (UnityEngine.Random.Range(0, 100) < 5) //max 5% chance
                    MSGer.Post<MSGS.AUDIO_PLAY>(delegate (MSGS.AUDIO_PLAY msg_out) { msg_out.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Enemy/EnemySqueakConfig"); });
                else
                    MSGer.Post<MSGS.AUDIO_PLAY>(delegate (MSGS.AUDIO_PLAY msg_out) { msg_out.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Enemy/EnemySplatConfig"); });


            });

            // Returns the same entity that was passed in, now configured.
            return ent;
        }
    }
}
