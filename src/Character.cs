/*
 * Builds the player entity from a pooled view object and returns it activated. The two collider
 * radii are read once and kept in static fields. The view object's parts are then wired into a
 * long list of components, and the behaviours are added after them. Message relays link hits,
 * attach and detach, invincibility and jumps to audio, the stroboscope effect, camera shake, death
 * and particles. All entities made here share one static target transform, which is reset to the
 * origin on every call. Activate runs last, after every component, behaviour and relay is
 * registered.
 */
using FullSerializer;
using UnityEngine;
using IXVELIX;
using System.Collections.Generic;
using IXVELIX.ObjectPooling;
using MSGS;
using IXVELIX.Messages;
using Rewired.Components;

namespace EntityFactory {
    using StateSystem;

    public static class Character {

        /// <summary>
        /// Counter that gives each created entity its own name; it is post-incremented, so the
        /// first call names the entity "Dusty 0" and the second "Dusty 1".
        /// </summary>
        static int count = 0;
        /// <summary>
        /// Shared target for the rotation, float, follow-path and match-transform components of
        /// every Dusty created here, because it is static and made only once.
        /// </summary>
        static Transform targetTransform;
        /// <summary>
        /// -1 is a sentinel meaning "not read yet"; the first pooled instance supplies the real
        /// radius, and later calls reuse it.
        /// </summary>
        static float dustyHandsRadius = -1f;
        static float dustySuperFistRadius = -1f;

        public static Entity Create(Vector3 position) {

            // Created lazily on the first call only; later calls find the static field already
            // set.
            if (targetTransform == null) {
                targetTransform = new GameObject("DustyTarget").transform;
            }
            // Reset on every call, so a new entity starts with the shared target at the origin.
            targetTransform.transform.position = Vector3.zero;

            var ent = new Entity("Dusty " + (count++));

            // The closure captures this call's entity, so releasing D posts ENTITY_DEATH to that
            // entity's own messager.
            InputBinding.BindKeyRelease("default", KeyCode.D, () => {
                
                ent.Messager.PostMessage<ENTITY_DEATH>(msg => {
                });
            });

            // The pooled object is positioned, activated and renamed below, before components take
            // references to its parts.
            var gObj = ObjectPoolHandler.Get<DustyRefs>("Dusty");

            // The exact float comparison works because the field only ever holds the literal -1 or
            // a value read from the collider.
            if(dustyHandsRadius == -1f) {
                dustyHandsRadius = gObj.withinRange.GetComponent<CircleCollider2D>().radius;
            }

            if (dustySuperFistRadius == -1f) {
                dustySuperFistRadius = gObj.superFistCollider.GetComponent<CircleCollider2D>().radius;
            }

            // The position is set before SetActive, so the object becomes visible at the spawn
            // point.
            gObj.transform.position = position;
            gObj.gameObject.SetActive(true);

            gObj.name = ent.name;

            var scoreMultiplier = new DustyScoreMultiplierComponent();

            // WithinRangeComponent uses dustyHandsRadius, so the radius caching above must happen
            // before this call.
            ent.AddComponents(
                new DustyComponent { refs = gObj },
                scoreMultiplier,
                new CurrencyComponent { Multiplier = IXVELIX.Stats.Modifiable<float>.Create(0f) },
                new SpeedComponent { Speed = 10, Acceleration = 200, Deccelation = 200, SpeedMax = 40, SpeedMin = 10, SpeedMaxResistance = 10,
                speedMode = SpeedComponent.SpeedModes.Decelerating, SpeedLossOnHitRatio=0.5f,
                AccelerationCurve = ReferenceGetter.GetReference<AnimationCurves>("AccelerationCurves", false).accelerationCurve,
                DeccelerationCurve = ReferenceGetter.GetReference<AnimationCurves>("AccelerationCurves", false).deccelerationCurve,
                },
                new DustySuperSpeedComponent(),
                new MoveDirectionComponent(),
                new ColliderComponent(gObj.collisionHook, gObj.collisionHook.GetComponent<Collider2D>()),
                new ViewComponent(gObj.transform, ent),
                new PathPositionComponent(),
                new SpriteRendererComponent(gObj.spriteRender),
                new StroposcopeVisualComponent(1, 1 / 16f) {
                    StartColor = new Color(1, 1, 1, 1),
                    EndColor = new Color(1, 0, 0, 1)
                },
                new CameraShakeComponent(Camera.main, .5f, 0.75f),
                new RotationComponent() { view = targetTransform },
                new FromToComponent(),
                new InterpolationComponent(),
                new TargetDestinationComponent(),
                new TriggerComponent(),
                new FloatComponent { floatTarget = targetTransform },
                new LivingEnityComponent(),
                new InvincibilityComponent { InvincibilityTimeLeft = 1 },
                new DustySuperFistComponent { 
                    collisionHook = gObj.superFistCollider,
                    TimeLeft = 0,
                },
                new ShieldComponent { MaxCharges = 1, Charges = 1 },
                new EntityLocationComponent(),
                new EnemiesComponent { enemies = new List<string>{
                    "Killable",
                    "InstantKill"
               } },
                new DustyJumpComponent { Cost = 0, JumpScoreRewardBase = 200f },
                new ParticleComponent(gObj.MoveParticles),
                new DeathVisualComponent {
                    deathParticles = gObj.DeathParticles,
                    renders = new SpriteRenderer[] { gObj.spriteRender },
                    destroyEntityAfterParticles = false
                },
                new DustyHandsComponent {
                    leftHandSprite = gObj.leftHandVisual,
                    rightHandSprite = gObj.rightHandVisual,
                    leftHandCollision = gObj.leftHandCollision,
                    rightHandCollision = gObj.RightHandCollision,
                    leftBaseHand = gObj.leftHandBase,
                    leftGribHand = gObj.leftHandGrib,
                    leftHandTarget = gObj.leftHandTarget,
                    rightBaseHand = gObj.rightHandBase,
                    rightGribHand = gObj.rightHandGrib,
                    rightHandRigid = gObj.rightHandRigid,
                    rightHandTarget = gObj.rightHandTarget
                },
                new WithinRangeComponent(gObj.withinRange, gObj.pickupRange, dustyHandsRadius, 0.3f),
                new DustyAnimationComponent() { animator = gObj.animator },
                new DustyInputComponent(),
                new NearMissComponent { nearMissCollisionHook = gObj.nearMissCollider },
                new FollowPathComponent { targetTransform = targetTransform },
                new MatchTransformComponent { toTargetTransform = targetTransform, targetTransform = gObj.transform },
                new DifficultySpeedComponent { SpeedMax = Difficulty.config.DustyMaxSpeed }
                );

            // Added after every component, so all components are already on the entity when these
            // behaviours are attached.
            ent.AddBehaviours(
                new DifficultySpeedMaxBehaviour { StartOnAdd = true },
                new DustySuperSpeedBehaviour(),
                new FollowPathBehaviour(),
                new AccelerateBehaviour(),
                new JumpRewardBehaviour { StartOnAdd = true },
                new FloatBehaviour(),
                new MoveToPositionBehaviour(),
                new LaunchBehaviour(),
                new DetachOnPathEndBehaviour(),
                new DustyScoreCounterBehaviour { StartOnAdd = true },
                new RotateWithDirectionBehaviour { StartOnAdd = true },
                new MatchTransformBehaviour { StartOnAdd = true },
                new AttachBehaviour(),
                new InvincibilityBehaviour { StartOnAdd = true },
                new ShieldBehaviour(),
                new CollideWithEnemyBehaviour { StartOnAdd = true },
                new PickupItemBehaviour { StartOnAdd = true },
                new WithinRangeBehaviour { StartOnAdd = true },
                new DustySuperFistBehaviour(),
                new DustyDeathBehaviour { StartOnAdd = true },
                new RemoveOnRestartBehaviour { StartOnAdd = true },
                new DelayedTriggerBehaviour(),
                new DeathTimerOnDetachBehaviour(),
                new DeathVisualBehaviour(),
                new CameraFollowBehaviour { StartOnAdd = true },
                new CameraShakeBehaviour { StartOnAdd = true },
                new InputAccelerateBehaviour(),
                new InputJumpBehaviour(),
                new ParticleSprayBehaviour(),
                new ViewDrawAimBehaviour { StartOnAdd = true },
                new StroposcopeVisualBehaviour { StartOnAdd = true },
                new DustyHandsBehaviour { StartOnAdd = true },
                new NearMissBehaviour { StartOnAdd = true },
                new PocketBehaviour { StartOnAdd = true },
                new EquipItemsBehaviour { StartOnAdd = true },
                new OpenRewardBehaviour(),
                new SecretFinderBehaviour { StartOnAdd = true },
                new ReportChunkOnAttachBehaviour()
            );

            // A tutorialStage of -1 skips the tutorial behaviour; any other value, 0 included,
            // adds it.
            if(Singleton<Main>.Instance.PlayerData.tutorialStage != -1) {
                ent.AddBehaviours(new TutorialBehaviour());
            }

            // Audio
            ent.AddRelayLocal<ENTITY_ATTACHED>(msg => {
                // Each attach posts a global AUDIO_PLAY, and the audio config is looked up by path
                // each time the message arrives rather than once.
                MSGer.Post<AUDIO_PLAY>(audioMsg => {
                    audioMsg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustyAttachAudio", true);
                });
            });

            // Mirrors the attach relay, using the detach audio config.
            ent.AddRelayLocal<ENTITY_DETACHED>(msg => {
                MSGer.Post<AUDIO_PLAY>(audioMsg => {
                    audioMsg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustyDetachAudio", true);
                });
            });

            // Invincibility on and off are turned into stroboscope start and stop messages on the
            // same entity's messager.
            ent.AddRelayLocal<DUSTY_INVINCIBILITY_ON>(msg => {
                ent.Messager.PostMessage<EFFECT_START_STROPOSCOPE>(x => {

                });
            });

            ent.AddRelayLocal<DUSTY_INVINCIBILITY_OFF>(msg => {
                ent.Messager.PostMessage<EFFECT_STOP_STROPOSCOPE>(x => {

                });
            });

            // Only hits whose collider tag is "InstantKill" act here. The death reason is posted
            // globally first, then ENTITY_DEATH is posted to this entity, so the reason message
            // goes out before the death message.
            ent.AddRelayLocal<ENTITY_HIT>(msg_in => {
                if (msg_in.collider.tag == "InstantKill") {
                    MSGer.Post<DUSTY_DEATH_REASON>(msg => {
                        msg.DeathReason = DUSTY_DEATH_REASON.DeathReasons.EatenByBob;
                    });
                    ent.Messager.PostMessage<ENTITY_DEATH>(msg_out => {

                    });
                }
            });

            // A second, independent ENTITY_HIT relay. It runs for every hit regardless of tag, so
            // an instant kill also shakes the camera.
            ent.AddRelayLocal<ENTITY_HIT>(msg => {
                ent.Messager.PostMessage<ENABLE_CAMERA_SHAKE>(x => {
                    x.Magnitude = 0.5f;
                    x.Duration = 0.8f;
                    x.FadeOutTime = 0.8f;
                });
            });

            // The closure holds the pooled object, so each INPUT_JUMPED plays that instance's jump
            // particles.
            ent.AddRelayLocal<INPUT_JUMPED>(msg => {
                gObj.JumpParticles.Play();
            });

            ent.Activate();
            return ent;
        }
    }
}
