/*
 * Tests the framework under the game in this process, with no host player: stat modifiers, the
 * message bus and entity relays, the paused game clock, baked routes, object pools, looping sound,
 * atlas sprites and the console. Time passes only through Engine.RunFrame, in 1/60 s steps here,
 * and a few tests begin with Engine.Reset. The bus and pools are static, so the tests that add
 * listeners also remove them.
 */
using System.Collections.Generic;
using IXVELIX.Debugging;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using IXVELIX.Stats;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests
    {
        // The coin value: CurrencyComponent.Multiplier under its modifiers, raised by EEIncreaseCoinValue.
        [Fact]
        public void CoinValueFollowsBaseValueAndModifiers()
        {
            var value = Modifiable<float>.Create(1f);
            var doubled = new Modifier<float>("double", 2f) { IsMultiplicative = true };
            value.AddModifier(doubled);
            // The same modifier added twice counts once: 1 × 2 = 2, not 4.
            value.AddModifier(doubled);
            Assert.Equal(2f, value.CurrentValue);
            // Base 2 under the one doubling gives 2 × 2 = 4.
            value.BaseValue += 1;
            Assert.Equal(4f, value.CurrentValue);
            value.RemoveModifier(doubled);
            // The float conversion reads the current value: base 2 with no modifiers left.
            Assert.Equal(2f, (float)value);
            value.AddModifier(new Modifier<float>("timed", 1f) { Duration = 0.5f });
            // The clone keeps the timed +1: 2 + 1 = 3.
            Modifiable<float> clone = value.Clone();
            Assert.Equal(3f, clone.CurrentValue);
            // 60 frames of 1/60 s is 1 s, past the 0.5 s duration, so the +1 is gone and the clone
            // reads 2.
            for (int i = 0; i < 60; i++) Engine.RunFrame(1 / 60f);
            Assert.Equal(2f, clone.CurrentValue);
        }

        [Fact]
        public void RelaysDeliverUntilTheEntityIsDestroyed()
        {
            var entity = new Entity("relay");
            int global = 0, local = 0;
            // The global relay hears a bus post; the local one hears only this entity's own
            // messager.
            entity.AddRelayGlobal<MSGS.GAME_IS_OVER>(msg => global++);
            entity.AddRelayLocal<MSGS.ENTITY_DEATH>(msg => local++);
            MSGer.Post<MSGS.GAME_IS_OVER>();
            entity.Messager.PostMessage<MSGS.ENTITY_DEATH>();
            // The posts after Destroy reach neither relay, so each count stays at 1.
            entity.Destroy();
            MSGer.Post<MSGS.GAME_IS_OVER>();
            entity.Messager.PostMessage<MSGS.ENTITY_DEATH>();
            Assert.Equal(1, global);
            Assert.Equal(1, local);
        }

        [Fact]
        public void ListenersMayChangeTheBusWhileAMessageIsDispatched()
        {
            int later = 0, once = 0;
            System.Action<MSGS.GAME_RESTART_GAME> second = msg => later++;
            System.Action<MSGS.GAME_RESTART_GAME> first = null;
            // The first listener swaps itself for the second during dispatch. Since later ends at
            // 1 after two posts, the second listener hears only the second post.
            first = msg => { MSGer.RemoveListener(first); MSGer.AddListener(second); };
            MSGer.AddListener(first);
            MSGer.AddListenerOneShot<MSGS.GAME_RESTART_GAME>(msg => once++);
            MSGer.Post<MSGS.GAME_RESTART_GAME>();
            MSGer.Post<MSGS.GAME_RESTART_GAME>();
            // Removing the second listener leaves the static bus as it was for later tests.
            MSGer.RemoveListener(second);
            Assert.Equal(1, later);
            Assert.Equal(1, once);
        }

        // The game clock: a DelayedTrigger counts Pause.DeltaTime, which stands still while paused.
        [Fact]
        public void DelayedTriggerFiresOnTheGameClockAndNotWhilePaused()
        {
            Engine.Reset();
            // StartTimer is private, so reflection starts the clock that Pause.DeltaTime follows.
            typeof(Pause).GetMethod("StartTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null); // the game clock alone: the scene's test runs the Initializer
            bool fired = false;
            new DelayedTrigger().StartWaiter(() => fired = true, 1f);
            Pause.PAUSE();
            // 120 paused frames (2 s) add nothing to the 1 s wait.
            for (int i = 0; i < 120; i++) Engine.RunFrame(1 / 60f);
            Assert.False(fired);
            Pause.UNPAUSE();
            for (int i = 0; i < 50; i++) Engine.RunFrame(1 / 60f);
            // 50 frames are about 0.83 s, short of 1 s.
            Assert.False(fired);
            for (int i = 0; i < 15; i++) Engine.RunFrame(1 / 60f);
            // 15 more frames make 65, about 1.08 s, so the trigger has fired.
            Assert.True(fired);
        }

        // The navigation graph: a baked AStar walks the shortest routes it baked, and answers none where there is none.
        [Fact]
        public void BakedAStarFollowsTheShortestRoutes()
        {
            var graph = new Graph(new List<object> { "a", "b", "c", "d" }, new List<Edge> { new Edge("a", "b", 1), new Edge("b", "c", 1), new Edge("a", "c", 5) });
            var aStar = new AStar(graph);
            aStar.Bake();
            // Via b the route costs 1 + 1 = 2, against 5 for the direct edge, so b is on the path.
            Assert.Equal(new object[] { "a", "b", "c" }, aStar.FindShortestPath("a", "c"));
            // The reverse query also uses the baked edges, walking from c back to a.
            Assert.Equal(new object[] { "c", "b", "a" }, aStar.FindShortestPath("c", "a"));
            Assert.Equal(new object[] { "b" }, aStar.FindShortestPath("b", "b"));
            // d has no edges, so there is no route and the result is empty.
            Assert.Empty(aStar.FindShortestPath("a", "d"));
        }

        // Object pools: the instances made at setup are handed out; an item that releases itself on disable, released by hand, goes back once.
        [Fact]
        public void PoolHandsOutItsInstancesAndTakesEachBackOnce()
        {
            var prefab = new GameObject("pooled");
            var pool = new Pool(prefab);
            pool.CreateInstances(1);
            prefab.name = "later";
            // The instance made at setup keeps the prefab's old name, not the renamed "later".
            GameObject item = pool.Get();
            Assert.StartsWith("pooled", item.name);
            item.GetComponent<ObjectPoolItem>().automaticRelease = true;
            item.SetActive(true);
            ObjectPoolHandler.Release(item);
            // Two Gets give two different objects, so the item went back into the pool once, not
            // twice.
            Assert.NotSame(pool.Get(), pool.Get());
        }

        // Sounds: one that loops its last clip plays on until it is stopped, and then stops.
        [Fact]
        public void LoopLastSoundStopsWhenStopped()
        {
            Engine.Reset();
            new GameObject("camera").AddComponent<Camera>().tag = "MainCamera";
            var config = ScriptableObject.CreateInstance<AudioConfig>();
            config.Clips = new[] { Resources.Load<AudioClip>("Audio/Clips/Gong") };
            config.PlayMode = AudioConfig.PlayModes.AllSequentialLoopLast;
            var player = new AudioPlayer();
            player.Play(config, null);
            // After 1 s the sound is still playing because its last clip loops.
            for (int i = 0; i < 60; i++) Engine.RunFrame(1 / 60f);
            Assert.True(player.source.isPlaying);
            player.Stop();
            Assert.False(player.source.isPlaying);
        }

        // Atlas sprites: a name not cached yet is looked up in its atlas again.
        [Fact]
        public void AtlasSpriteFoundByPartOfItsName()
        {
            Assert.Equal("Hand2", ReferenceGetter.GetSpriteFromAtlas("Atlas/GUIAtlas", "Hand2").name);
            // "Hand" is only part of the name, yet the atlas lookup still finds Hand2.
            Assert.Equal("Hand2", ReferenceGetter.GetSpriteFromAtlas("Atlas/GUIAtlas", "Hand").name);
        }

        [Fact]
        public void ConsoleCommandAnswersATypedLine()
        {
            // Registering makes "tw" a known command; with no parameters it answers its usage
            // line.
            IXVELIX.Twitch.TwitchChat.RegisterConsoleCommands();
            Assert.Equal("You must use either [start] [end] or [msg] as parameters.", DeveloperConsole.Instance.Execute("tw"));
            Assert.StartsWith("Unknown command", DeveloperConsole.Instance.Execute("nosuchcommand"));
        }
    }
}
