using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    // Jobs that need the game's own factories: a scene booted in this process as the host boots it; these run last,
    // after every other test (AssemblyInfo.cs), for the game's static state stays.
    public class SceneTests
    {
        /// <summary>
        /// Static for the whole test process, shared by every test of this class.
        /// </summary>
        static bool booted;

        // The scene, booted once: a second boot would lose what the game's statics keep of the first (the behaviours' loop).
        static void Boot()
        {
            // The flag is set before the boot, so a boot that throws is not tried again by the
            // next test.
            if (booted) return;
            booted = true;
            var run = new HostRun();
            // The game reads these from the process environment, so the booted scene saves in a
            // new temp folder.
            System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", run.DataPath);
            System.Environment.SetEnvironmentVariable("CLOUD_DATA_PATH", run.CloudPath);
            Engine.Reset();
            Surfatron.Host.SceneBuilder.Build();
            // 60 frames let the scene start before any test drives it.
            Surfatron.Host.Program.Run("frames 60");
        }

        // J13, J16: the pickups that a chunk spawns by chance (5 % and 3 %), made here by the game's factories where
        // Dusty runs: a multiplier adds 10 %, a gem one premium coin. J48: the start's camera fade draws a sprite.
        [Fact]
        public void ScoreMultiplierAndGemPickups()
        {
            var output = new System.IO.StringWriter();
            // The console is kept for the finally block. Output is captured only after Boot, so it
            // holds this test's lines alone.
            var console = System.Console.Out;
            Boot();
            System.Console.SetOut(output);
            try
            {
                // Key 5 skips the tutorial, then Play and one second of run.
                foreach (string line in Concat("frames 60", Key("Alpha5"), "call GUIWindowPocket.OnPlay", "seconds 1"))
                    Surfatron.Host.Program.Run(line);
                // The pickups are made at Dusty's position, so she takes them within the next 60
                // frames.
                Vector3 dusty = Singleton<Main>.Instance.plCharacter.GetComponent<ViewComponent>().View.position;
                EntityFactory.GameWorld.Pickup.ScoreMultiplier.Create(dusty);
                EntityFactory.GameWorld.Pickup.FactoryGem.Create(dusty);
                Surfatron.Host.Program.Run("frames 60");
                Surfatron.Host.Program.Run("text");
            }
            finally
            {
                System.Console.SetOut(console);
            }
            // One multiplier adds 10 % to 100 %.
            Assert.Contains("GUI_MULTIPLIER_TEXT/txt: 110%", output.ToString());
            Assert.Contains("premiumCurrency: <mspace=0.6em>1<", output.ToString());
            // Single throws unless there is exactly one CameraFade.
            Assert.NotNull(Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name == "CameraFade").sprite);
        }

        // J22 rule: "Make 3 consecutive jumps": a jump later than half a second after landing starts the count again.
        [Fact]
        public void ConsecutiveJumpsRestartAfterALateJump()
        {
            Boot();
            var dusty = new Entity("Dusty");
            dusty.AddComponent(new DustyComponent());
            var quest = new Quests.JumpQuestComponent { Condition = 1 };
            Entity entity = EntityFactory.Quest.CreateSpecific(quest, new Quests.JumpQuestBehaviour());
            entity.Messager.PostMessage<MSGS.QUEST_STARTED>();
            // Without the restart the third jump would already complete the quest. The 1 s wait
            // before it exceeds the half second, and the value reaches 1 only at the sixth jump.
            int[] waits = { 0, 0, 1, 0, 0, 0 };
            for (int jump = 0; jump < waits.Length; jump++)
            {
                // A landing before each wait, which starts the half-second window.
                dusty.Messager.PostMessage<MSGS.ENTITY_ATTACHED>();
                Surfatron.Host.Program.Run("seconds " + waits[jump]);
                dusty.Messager.PostMessage<MSGS.INPUT_JUMPED>();
                Assert.Equal(jump < 5 ? 0f : 1f, quest.CurrentValue);
            }
            // Stopped and destroyed so the booted scene keeps no listeners from this test.
            entity.Messager.PostMessage<MSGS.QUEST_STOPPED>();
            entity.Destroy();
            dusty.Destroy();
        }

        // J2, J8: an entity that resets on restart goes back to the start on GAME_RESTART_GAME; once Dusty's entity is destroyed
        // (a new run makes a new one), aim input no longer sets its speed mode.
        [Fact]
        public void RestartAndAimListenersFollowTheirEntity()
        {
            Boot();
            var view = new UnityEngine.GameObject("reset").transform;
            var reset = new Entity("reset");
            reset.AddComponent(new ViewComponent(view, reset));
            reset.AddBehaviours(new ResetOnRestartBehaviour());
            // Moved off the origin so the restart's reset shows.
            view.position = new UnityEngine.Vector3(3, 4, 0);
            IXVELIX.Messages.MSGer.Post<MSGS.GAME_RESTART_GAME>();
            Assert.Equal(UnityEngine.Vector3.zero, view.position);
            reset.Destroy();
            // Starts as Decelerating, so a listener still attached would show as a change.
            var speed = new SpeedComponent { speedMode = SpeedComponent.SpeedModes.Decelerating };
            var dusty = new Entity("Dusty");
            dusty.AddComponent(speed);
            dusty.AddBehaviours(new InputAccelerateBehaviour());
            // Destroyed before the message is posted, so the mode must stay as it was.
            dusty.Destroy();
            IXVELIX.Messages.MSGer.Post<MSGS.INPUT_AIM_JUMP_STARTED>();
            Assert.Equal(SpeedComponent.SpeedModes.Decelerating, speed.speedMode);
        }
    }
}
