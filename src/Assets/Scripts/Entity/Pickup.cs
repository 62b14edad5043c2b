/*
 * Factories for collectible pickups. Each one takes a pooled scene object by key and hands it to
 * BasePickup, which positions and activates it and adds the shared view, out-of-camera removal and
 * magnet parts. The factory then adds its own components and behaviours and activates the entity
 * last. Gem, SuperFist and SuperSpeed show their child sprite on creation and hide it on
 * ENTITY_DEATH; the gem also posts a pickup sound. PixelCloud maps a coin value to a sprite and a
 * currency multiplier. Every factory keeps its own static counter for distinct names.
 */
namespace EntityFactory.GameWorld
{
    using EntityBehaviours;
    using DataComponents;
    using MSGS;
    using UnityEngine;
    using IXVELIX.Messages;
    using IXVELIX.ObjectPooling;

    public static class Pickup
    {
        public static class FactoryGem
        {
            /// <summary>
            /// Per-factory counter, post-incremented, so gem names run Gem 0, Gem 1 and so on.
            /// </summary>
            static int count;

            public static Entity Create(Vector3 position)
            {
                Entity entPickUp = new Entity("Gem " + count++);

                Transform gobjPickup = ObjectPoolHandler.Get<Transform>("Gem");

                BasePickup.Create(entPickUp, gobjPickup.gameObject, position);
                // Turned back on here because the death relay below switches it off, and this
                // object comes from a pool, so it may return hidden.
                gobjPickup.GetComponentInChildren<SpriteRenderer>().enabled = true;

                entPickUp.AddComponents(new GemComponent());

                // Runs when this entity gets its local death message: it posts the gem pickup
                // sound, then hides the sprite.
                entPickUp.AddRelayLocal<ENTITY_DEATH>(msg =>
                {
                    MSGer.Post<AUDIO_PLAY>(outMsg => outMsg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Pickups/PickupsGemAudio", true));

                    gobjPickup.GetComponentInChildren<SpriteRenderer>().enabled = false;
                });

                entPickUp.Activate();
                return entPickUp;
            }
        }

        public static class BasePickup
        {
            /// <summary>
            /// Shared setup used by every pickup factory. It places and activates entGo, links it
            /// to ent through a view component, registers its transform as the out-of-camera
            /// removal target, and adds magnet data with a matching behaviour. It returns the same
            /// entity it was given and does not call Activate, which the caller does last.
            /// </summary>
            public static Entity Create(Entity ent, GameObject entGo, Vector3 pos)
            {
                entGo.transform.position = pos;
                entGo.gameObject.SetActive(true);

                ent.AddComponents(new ViewComponent(entGo.transform, ent),
                                  new RemoveOutOfCameraComponent() { removeOutOfCameraTarget = entGo.transform },
                                  new MagnetComponent());

                // Out-of-camera and restart removal start at once; MagnetBehaviour is added
                // without StartOnAdd.
                ent.AddBehaviours(new RemoveOutOfCameraBehaviour() { StartOnAdd = true },
                                  new RemoveOnRestartBehaviour() { StartOnAdd = true },
                                  new MagnetBehaviour());

                return ent;
            }
        }

        public static class PixelCloud
        {
            static int count;

            public static Entity Create(Vector3 position, CloudSpawnData.CoinValue coinValue)
            {
                Entity entPickUp = new Entity("PixelCloud " + count++);

                // The pooled refs object carries the renderer whose sprite is swapped below to
                // show the cloud's value.
                PixelCloudRef refs = ObjectPoolHandler.Get<PixelCloudRef>("PixelCloud");

                // Start entity basis
                BasePickup.Create(entPickUp, refs.gameObject, position);

                float coinValueAsFloat;
                Sprite sprite = null;

                // Picks both the sprite key and the multiplier. default shares the x1 branch, so
                // any other enum value gives the plain sprite and a multiplier of 1, and
                // coinValueAsFloat is always assigned. For example, x10 loads freemium_10 and sets
                // 10.
                switch (coinValue)
                {
                    default:
                    case CloudSpawnData.CoinValue.x1:
                        sprite = ReferenceGetter.GetReference<Sprite>("freemium", false);
                        coinValueAsFloat = 1f;           
                        break;
                    case CloudSpawnData.CoinValue.x5:
                        sprite = ReferenceGetter.GetReference<Sprite>("freemium_5", false);
                        coinValueAsFloat = 5f;
                        break;
                    case CloudSpawnData.CoinValue.x10:
                        sprite = ReferenceGetter.GetReference<Sprite>("freemium_10", false);
                        coinValueAsFloat = 10f;
                        break;
                }

                // Update sprite
                refs.primaryRender.sprite = sprite;
                // End

                entPickUp.AddComponents(
                    new PixelCloudRefComponent() { pixelCloudRef = refs },
                    new CurrencyComponent() { Multiplier = IXVELIX.Stats.Modifiable<float>.Create(coinValueAsFloat) });

                entPickUp.AddBehaviours(new PixelCloudPickupBehaviour());

                entPickUp.Activate();
                return entPickUp;
            }
        }

        public static class ScoreMultiplier
        {
            static int count;

            public static Entity Create(Vector3 position)
            {
                Entity entPickUp = new Entity("ScoreMultiplier " + count++);

                // The same pooled refs object serves as the view set up by BasePickup and as the
                // data stored on the pickup component.
                ScoreMultiplierRefs refs = ObjectPoolHandler.Get<ScoreMultiplierRefs>("ScoreMultiplier");

                BasePickup.Create(entPickUp, refs.gameObject, position);

                entPickUp.AddComponents(new ScoreMultiplierPickupComponent() { refs = refs });

                entPickUp.AddBehaviours(new ScoreMultiplierPickupBehaviour());

                entPickUp.Activate();
                return entPickUp;
            }
        }

        public static class ShieldPickup
        {
            static int count;

            public static Entity Create(Vector3 position)
            {
                Entity entPickUp = new Entity("ShieldPickup " + count++);

                ShieldPickupRefs refs = ObjectPoolHandler.Get<ShieldPickupRefs>("ShieldPickup");

                BasePickup.Create(entPickUp, refs.gameObject, position);

                entPickUp.AddComponents(new ShieldPickupRefComponent() { shieldPickupRef = refs });

                entPickUp.AddBehaviours(new ShieldPickupBehaviour());

                entPickUp.Activate();
                return entPickUp;
            }
        }

        public static class FactorySuperFist
        {
            static int count;

            public static Entity Create(Vector3 position)
            {
                Entity entPickUp = new Entity("SuperFist " + count++);

                Transform gobjPickup = ObjectPoolHandler.Get<Transform>("SuperFist");

                BasePickup.Create(entPickUp, gobjPickup.gameObject, position);
                // Re-enabled for the same reason as the gem: the death relay hides it on the
                // pooled object.
                gobjPickup.GetComponentInChildren<SpriteRenderer>().enabled = true;

                entPickUp.AddComponents(new SuperFistComponent());

                entPickUp.AddRelayLocal<ENTITY_DEATH>(msg =>
                {
                    gobjPickup.GetComponentInChildren<SpriteRenderer>().enabled = false;
                });

                entPickUp.Activate();
                return entPickUp;
            }
        }

        public static class FactorySuperSpeed
        {
            static int count;

            public static Entity Create(Vector3 position)
            {
                Entity entPickUp = new Entity("SuperSpeed " + count++);

                Transform gobjPickup = ObjectPoolHandler.Get<Transform>("SuperSpeed");

                BasePickup.Create(entPickUp, gobjPickup.gameObject, position);
                // As with SuperFist, the sprite is shown on creation and hidden on death, and no
                // sound is posted.
                gobjPickup.GetComponentInChildren<SpriteRenderer>().enabled = true;

                entPickUp.AddComponents(new SuperSpeedComponent());

                entPickUp.AddRelayLocal<ENTITY_DEATH>(msg =>
                {
                    gobjPickup.GetComponentInChildren<SpriteRenderer>().enabled = false;
                });

                entPickUp.Activate();
                return entPickUp;
            }
        }
    }
}
