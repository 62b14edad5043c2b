/*
 * Drives a scripted tutorial for the attached entity, tracked through the player's tutorialStage
 * and tutorialChunk. It begins when the entity first receives ENTITY_ATTACHED. After that, Update
 * either counts down a one-shot timer (waitTime, then waitTimeOver) or runs the work for the
 * current stage. Later steps are chained through message listeners and that timer rather than the
 * stage switch. Each step posts TUTORIAL_MSG_SHOW with moveAnimation true when it opens and false
 * when its progress refreshes. The chain runs acceleration, jumping, enemies and shields, then a
 * finish that sets both stages to -1, saves and stops the behaviour.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using IXVELIX;
using Random = UnityEngine.Random;

public class TutorialBehaviour : EntityBehaviour {

    #region fields
    private const float TIME_TO_SPEND_ACCELERATING = 2f;
    private PlayerDataComponent player;
    /// <summary>
    /// Seconds left on the shared one-shot timer; while it is above zero Update counts it down and
    /// skips the stage switch.
    /// </summary>
    private float waitTime;
    /// <summary>
    /// Called once when waitTime crosses to zero or below; each step replaces it to choose what
    /// runs next.
    /// </summary>
    private Action waitTimeOver;
    private float timeSpentAccelerating;
    /// <summary>
    /// Counters for coin pickups and jumps; they start at zero, are never reset, and each of their
    /// steps ends at 5.
    /// </summary>
    private int pixelClouds;
    private int jumps;
    /// <summary>
    /// Matches entities carrying a FirewallComponent; OnStarted destroys the first match.
    /// </summary>
    private Func<IEntity, bool> holstebroFinder = (IEntity e) => { return e.HasComponent<FirewallComponent>(); };
    #endregion

    #region constructors
    public TutorialBehaviour() {
    }

    protected override bool UseUpdate() {
        return true;
    }

    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }

    [FillComponent]
    SpeedComponent speed { get; set; }

    [FillComponent]
    FloatComponent floatc { get; set; }

    [FillComponent]
    ShieldComponent shields { get; set; }

    [FillComponent]
    ViewComponent view { get; set; }

    [FillComponent]
    PathPositionComponent path { get; set; }

    protected override void OnStopped() {
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_CLOSE>(msg => { });
    }
    #endregion

    #region methods
    protected override void OnEntityAttached() {
        player = Singleton<Main>.Instance.PlayerData;
        // One-shot: DustyLeftPocket removes this listener on its first call, so the
        // ENTITY_ATTACHED posts from Update do not restart the tutorial.
        AttachedEntity.Messager.AddListener<MSGS.ENTITY_ATTACHED>(DustyLeftPocket);
    }

    protected override void OnEntityDestroyed() {
        // Only the listeners registered on the global messenger are removed here, which covers
        // destruction in the middle of the jump or shield steps.
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.INPUT_JUMPED>(TeachJump);
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.DUSTY_PICKUP_SHIELD>(TutShieldGained);
        player = null;
    }

    void DustyLeftPocket(IXVELIX.Messages.MSG unused) {
        AttachedEntity.Messager.RemoveListener<MSGS.ENTITY_ATTACHED>(DustyLeftPocket);
        speed.Speed = speed.SpeedMin;
        Start();
    }

    protected override void OnStarted() {
        IXVELIX.Messages.MSGer.Post<MSGS.PATH_DISABLE_MIRROR>(msg => { });
        // Destroys the first entity that holstebroFinder matches; First throws if there is none,
        // so one must exist when the tutorial starts. FinishedTutorial creates a new Firewall
        // later.
        Entity.FindEntities(holstebroFinder).First().Destroy();
    }

    void KillHolstebro(Entity e) {
        e.Destroy();
    }

    protected override void Update() {
        // Once the float timer reaches 70% of deathTimer, it is reset and the entity is put back
        // on a path; with deathTimer 3 this happens at 2.1.
        if (floatc.currentFloatTime >= floatc.deathTimer * 0.7) {
            floatc.currentFloatTime = 0;
            var entities = Entity.FindEntities(e => e.HasComponent<ChunkDataComponent>());
            Entity chunk = null;
            float y = view.View.position.y;
            // Picks the chunk whose start and end y bracket the entity's y; if none does, the
            // first chunk enumerated is used.
            foreach (var en in entities) {
                if (chunk == null) {
                    chunk = en;
                }

                var data = en.GetComponent<ChunkDataComponent>();
                if (data.startPoint.y < y && data.endPoint.y > y) {
                    Debug.Log(data.chunkInstance.name);
                    chunk = en;
                    break;
                }
            }

            // Prefers the chunk's startLine, then its endLine, then a random entry of pathLines.
            // Distance is then measured from the current view position, so the entity continues
            // from where it is.
            path.path = chunk.GetComponent<PathLinesComponent>().startLine ?? chunk.GetComponent<PathLinesComponent>().endLine ?? chunk.GetComponent<PathLinesComponent>().pathLines.Random();
            path.Distance = path.path.GetDistanceFromPosition(view.View.position);
            // Re-posts ENTITY_ATTACHED on the entity's own messenger; DustyLeftPocket has already
            // unsubscribed, so this does not restart the tutorial.
            AttachedEntity.Messager.PostMessage<MSGS.ENTITY_ATTACHED>(msg => { });
        }

        // The stage switch runs only while no timer is pending. The callback fires once, on the
        // frame the countdown crosses zero, and a callback that sets waitTime again starts a new
        // countdown.
        if (waitTime > 0) {
            waitTime -= Pause.DeltaTime;
            if (waitTime <= 0) {
                if (waitTimeOver != null) waitTimeOver();
            }
        }
        else {
            // Only stages 0 to 2 do work here; from stage 3 on, progress comes from message
            // listeners and timer callbacks.
            switch(player.tutorialStage) {
                case 0:
                    StartAccelerationTutorial();
                    // Stage 0 shows the acceleration prompt once and moves to stage 1 on the same
                    // frame.
                    player.tutorialStage++;
                    break;
                case 1:
                    TeachAccelerationUpdate();
                    break;
                case 2:
                    TeachDeccelerationUpdate();
                    break;
            }
        }
    }

    void StartAccelerationTutorial() {
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "GO FASTER!";
            msg.Description = "Tap and hold to accelerate for 2 seconds!";
            msg.UseProgress = true;
            msg.Progress = Mathf.Min(timeSpentAccelerating / TIME_TO_SPEND_ACCELERATING, 1);
            msg.ProgressText = timeSpentAccelerating.ToString("0.0") + "s";
            msg.positionBottom = false;
            msg.moveAnimation = true;
        });
    }

    void TeachAccelerationUpdate() {
        if (InputHandler.Accelerate) {
            // Acceleration time accumulates only while the input is held and is clamped to 2
            // seconds; at 1.0 s the bar shows 0.5 and the label reads 1.0s.
            timeSpentAccelerating += Time.deltaTime;
            timeSpentAccelerating = Mathf.Min(TIME_TO_SPEND_ACCELERATING, timeSpentAccelerating);
        }

        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "GO FASTER!";
            msg.Description = "Tap and hold to accelerate for 2 seconds!";
            msg.UseProgress = true;
            msg.Progress = Mathf.Min(timeSpentAccelerating / TIME_TO_SPEND_ACCELERATING, 1);
            msg.ProgressText = timeSpentAccelerating.ToString("0.0") + "s";
            msg.positionBottom = false;
            msg.moveAnimation = false;
        });

        if (timeSpentAccelerating >= TIME_TO_SPEND_ACCELERATING) {
            // Three increments take the stage from 1 to 4, past case 2, and after a one-second
            // wait the jump step starts.
            player.tutorialStage++;
            waitTime = 1f;
            player.tutorialStage++; //skip deacceleration tutorial
            player.tutorialStage++; //skip deacceleration tutorial
            waitTimeOver = StartJumpTut;
        }
    }

    void StartDeccelerationTutorial() {
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "SLOW DOWN!";
            msg.Description = "Let go to deccelerate!";
            msg.UseProgress = true;
            msg.Progress = Mathf.Min(speed.Speed / (speed.SpeedMax * speed.maxSpeedThreshold), 1);
            msg.ProgressText = "Speed " + (msg.Progress * 100).ToString("0.0") + "%";
            msg.positionBottom = false;
            msg.moveAnimation = true;
        });
    }

    void TeachDeccelerationUpdate() {
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "SLOW DOWN!";
            msg.Description = "Let go to deccelerate!";
            msg.UseProgress = true;
            // Progress is speed divided by SpeedMax scaled by maxSpeedThreshold, clamped to 1; the
            // label shows it as a percentage with one decimal.
            msg.Progress = Mathf.Min(speed.Speed / (speed.SpeedMax * speed.maxSpeedThreshold), 1);
            msg.ProgressText = "Speed " + (msg.Progress * 100).ToString("0.0") + "%";
            msg.positionBottom = false;
            msg.moveAnimation = false;
        });

        // Done once speed is within 1% of its minimum; for example, with SpeedMin 10 it passes at
        // 10.1 or below. The stage then moves to 3, and coins start after one second.
        if (speed.Speed <= speed.SpeedMin * 1.01f) {
            player.tutorialStage++;
            waitTime = 1f;
            waitTimeOver = StartPixelCloudTut;
        }
    }

    void StartPixelCloudTut() {
        player.tutorialChunk = 2;
        // The coin counter listens on the entity's own messenger, not the global one.
        AttachedEntity.Messager.AddListener<MSGS.DUSTY_PICKUP_CLOUD>(TeachPixelCloud);
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "PIXEL COINS!";
            msg.Description = "Collect coins!";
            msg.UseProgress = true;
            // Five coins fill the bar; 2 coins give 0.4.
            msg.Progress = pixelClouds / 5f;
            msg.ProgressText = "Coins (" + pixelClouds + "/" + 5 + ")";
            msg.positionBottom = false;
            msg.moveAnimation = true;
        });
    }

    void TeachPixelCloud(IXVELIX.Messages.MSG unused) {
        pixelClouds++;
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "PIXEL COINS!";
            msg.Description = "Collect coins!";
            msg.UseProgress = true;
            msg.Progress = pixelClouds / 5f;
            msg.ProgressText = "Coins (" + pixelClouds + "/" + 5 + ")";
            msg.positionBottom = false;
            msg.moveAnimation = false;
        });

        // At five pickups the listener is removed so that later coins no longer count, and jumping
        // starts after one second.
        if (pixelClouds >= 5) {
            AttachedEntity.Messager.RemoveListener<MSGS.DUSTY_PICKUP_CLOUD>(TeachPixelCloud);
            waitTime = 1f;
            waitTimeOver = StartJumpTut;
        }
    }

    void StartJumpTut() {
        // Queues the transition chunk and sets tutorialChunk to 3 before listening for jumps on
        // the global messenger.
        IXVELIX.Messages.MSGer.Post<MSGS.PATH_QUEUE_CHUNK>(msg => { msg.chunkName = "tut3transition"; });
        player.tutorialChunk = 3;
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "JUMPING!";
            msg.Description = "Swipe anywhere on the screen to JUMP!";
            msg.UseProgress = true;
            msg.Progress = jumps / 5f;
            msg.ProgressText = "Jumps (" + jumps + "/" + 5 + ")";
            msg.positionBottom = false;
            msg.moveAnimation = true;
        });

        IXVELIX.Messages.MSGer.AddListener<MSGS.INPUT_JUMPED>(TeachJump);
    }

    void TeachJump(IXVELIX.Messages.MSG unused) {
        jumps++;
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "JUMPING!";
            msg.Description = "Swipe anywhere on the screen to JUMP!";
            msg.UseProgress = true;
            msg.Progress = jumps / 5f;
            msg.ProgressText = "Jumps (" + jumps + "/" + 5 + ")";
            msg.positionBottom = false;
            msg.moveAnimation = false;
        });
        // After five jumps the global jump listener is dropped, and enemies start after two
        // seconds.
        if (jumps >= 5) {
            IXVELIX.Messages.MSGer.RemoveListener<MSGS.INPUT_JUMPED>(TeachJump);
            waitTime = 2;
            waitTimeOver = StartEnemiesTut;
        }
    }

    void StartEnemiesTut() {
        // Two chunks are queued, transition first and then the enemy chunk. The enemy step has no
        // progress bar and gives way to shields after seven seconds.
        IXVELIX.Messages.MSGer.Post<MSGS.PATH_QUEUE_CHUNK>(msg => { msg.chunkName = "tut4transition"; });
        IXVELIX.Messages.MSGer.Post<MSGS.PATH_QUEUE_CHUNK>(msg => { msg.chunkName = "tut4"; });
        player.tutorialChunk = 5;
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "ENEMIES!";
            msg.Description = "Enemies are dangerous! See for yourself!";
            msg.UseProgress = false;
            msg.Progress = 0;
            msg.ProgressText = "Enemies hit (0/1)";
            msg.positionBottom = false;
            msg.moveAnimation = true;
        });

        waitTime = 7;
        waitTimeOver = StartShieldTut;
    }

    void StartShieldTut() {
        player.tutorialChunk = 5;
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "SHIELDS!";
            msg.Description = "You can pickup new shields to protect yourself!";
            msg.UseProgress = true;
            // Cast to float so that charges divide fractionally; 1 of 3 charges gives about 0.33
            // instead of integer 0.
            msg.Progress = (float)shields.Charges / shields.MaxCharges;
            msg.ProgressText = "Shields (" + shields.Charges + "/" + shields.MaxCharges + ")";
            msg.positionBottom = false;
            msg.moveAnimation = true;
        });
        IXVELIX.Messages.MSGer.AddListener<MSGS.DUSTY_PICKUP_SHIELD>(TutShieldGained);
        waitTime = 1;
        // Each time this callback fires, it spawns a shield pickup 50 units above the entity,
        // shifted between -6 and 6 on x, and rearms the timer for 2 seconds. Pickups therefore
        // keep appearing until TutShieldGained replaces the callback.
        waitTimeOver = () => {
            EntityFactory.GameWorld.Pickup.ShieldPickup.Create(view.View.position + new Vector3(UnityEngine.Random.Range(-6f, 6f), 50));
            waitTime = 2;
        };
    }

    void TutShieldGained(MSGS.DUSTY_PICKUP_SHIELD shieldMsg) {
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "SHIELDS!";
            msg.Description = "You can pickup new shields to protect yourself!";
            msg.UseProgress = true;
            msg.Progress = (float)shields.Charges / shields.MaxCharges;
            msg.ProgressText = "Shields (" + shields.Charges + "/" + shields.MaxCharges + ")";
            msg.positionBottom = false;
            msg.moveAnimation = false;
        });

        // Ends only when charges are full. The listener is then removed and quests are filled, and
        // the next timer expiry runs FinishedTutorial instead of spawning another pickup.
        if (shields.Charges == shields.MaxCharges) {
            IXVELIX.Messages.MSGer.RemoveListener<MSGS.DUSTY_PICKUP_SHIELD>(TutShieldGained);
            player.FillPlayerWithQuests();
            waitTime = 1;
            waitTimeOver = FinishedTutorial;
        }
    }

    void FinishedTutorial() {
        // Setting both stage and chunk to -1 leaves the switch in Update with no matching case.
        player.tutorialStage = -1;
        player.tutorialChunk = -1;
        floatc.deathTimer = 3f;
        IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>(msg => {
            msg.Title = "LETS PLAY!";
            msg.Description = "You are now ready to play!";
            msg.UseProgress = false;
            msg.positionBottom = false;
            msg.moveAnimation = true;
        });

        // Re-enables path mirroring, which OnStarted disabled.
        IXVELIX.Messages.MSGer.Post<MSGS.PATH_ENABLE_MIRROR>(msg => { });

        waitTime = 2;
        // Two seconds later, play mode opens, the tutorial message closes, a Firewall enemy is
        // created below the origin, the difficulty clock starts and the behaviour stops; OnStopped
        // then posts another close message.
        waitTimeOver = () => {
            IXVELIX.Messages.MSGer.Post<MSGS.GUI_OPEN>(msg => { msg.windowTypeToOpen = WindowType.PlayMode; });
            IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_CLOSE>(msg => { });
            EntityFactory.Enemies.Firewall.Create(new Vector3(0, -30, 0));

            Difficulty.TimeStart = Time.time;
            this.Stop ();
        };
        // The save is posted right away, before the delayed callback runs.
        IXVELIX.Messages.MSGer.Post<MSGS.PLAYER_SAVE>(msg => { });
    }
    #endregion
}
