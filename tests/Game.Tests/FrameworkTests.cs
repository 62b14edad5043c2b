using IXVELIX.Debugging;
using IXVELIX.Messages;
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
            value.AddModifier(doubled);
            Assert.Equal(2f, value.CurrentValue);
            value.BaseValue += 1;
            Assert.Equal(4f, value.CurrentValue);
            value.RemoveModifier(doubled);
            Assert.Equal(2f, (float)value);
            value.AddModifier(new Modifier<float>("timed", 1f) { Duration = 0.5f });
            Modifiable<float> clone = value.Clone();
            Assert.Equal(3f, clone.CurrentValue);
            for (int i = 0; i < 60; i++) Engine.RunFrame(1 / 60f);
            Assert.Equal(2f, clone.CurrentValue);
        }

        [Fact]
        public void RelaysDeliverUntilTheEntityIsDestroyed()
        {
            var entity = new Entity("relay");
            int global = 0, local = 0;
            entity.AddRelayGlobal<MSGS.GAME_IS_OVER>(msg => global++);
            entity.AddRelayLocal<MSGS.ENTITY_DEATH>(msg => local++);
            MSGer.Post<MSGS.GAME_IS_OVER>();
            entity.Messager.PostMessage<MSGS.ENTITY_DEATH>();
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
            first = msg => { MSGer.RemoveListener(first); MSGer.AddListener(second); };
            MSGer.AddListener(first);
            MSGer.AddListenerOneShot<MSGS.GAME_RESTART_GAME>(msg => once++);
            MSGer.Post<MSGS.GAME_RESTART_GAME>();
            MSGer.Post<MSGS.GAME_RESTART_GAME>();
            MSGer.RemoveListener(second);
            Assert.Equal(1, later);
            Assert.Equal(1, once);
        }

        // The game clock: a DelayedTrigger counts Pause.DeltaTime, which stands still while paused.
        [Fact]
        public void DelayedTriggerFiresOnTheGameClockAndNotWhilePaused()
        {
            Engine.Reset();
            typeof(Pause).GetMethod("StartTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null); // the game clock alone: the scene's test runs the Initializer
            bool fired = false;
            new DelayedTrigger().StartWaiter(() => fired = true, 1f);
            Pause.PAUSE();
            for (int i = 0; i < 120; i++) Engine.RunFrame(1 / 60f);
            Assert.False(fired);
            Pause.UNPAUSE();
            for (int i = 0; i < 50; i++) Engine.RunFrame(1 / 60f);
            Assert.False(fired);
            for (int i = 0; i < 15; i++) Engine.RunFrame(1 / 60f);
            Assert.True(fired);
        }

        [Fact]
        public void ConsoleCommandAnswersATypedLine()
        {
            IXVELIX.Twitch.TwitchChat.RegisterConsoleCommands();
            Assert.Equal("You must use either [start] [end] or [msg] as parameters.", DeveloperConsole.Instance.Execute("tw"));
            Assert.StartsWith("Unknown command", DeveloperConsole.Instance.Execute("nosuchcommand"));
        }
    }
}
