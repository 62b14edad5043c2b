using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        // The player data goes through Serializer as PlayerSaveBehaviour writes it and Player.Create reads it.
        [Fact]
        public void PlayerDataSurvivesASaveAndALoad()
        {
            var data = new PlayerDataComponent { FreeCurrency = 1234, PremiumCurrency = 56, HighScore = 789.5f, tutorialStage = -1 };
            data.SocialMediaClaimed["IXVELIX"] = new Dictionary<SocialMediaType, bool> { { SocialMediaType.Youtube, true } };
            PlayerDataComponent loaded = EntityFactory.Player.TryLoadFromString(Serializer.ToJSON(data));
            Assert.Equal(1234, loaded.FreeCurrency);
            Assert.Equal(56, loaded.PremiumCurrency);
            Assert.Equal(789.5f, loaded.HighScore);
            Assert.Equal(-1, loaded.tutorialStage);
            Assert.True(loaded.SocialMediaClaimed["IXVELIX"][SocialMediaType.Youtube]);
        }

        [Fact]
        public void SettingsOfTheFirstModelLoadIntoTheCurrentOne()
        {
            var old = new RRCOMSettings_V1 { MusicVolume = 0.25f, SwipeControls = false };
            RRCOMSettings settings = Serializer.FromJSON<RRCOMSettings>(Serializer.ToJSON(old));
            Assert.Equal(0.25f, settings.MusicVolume);
            Assert.False(settings.SwipeControls);
        }
    }
}
