using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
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
