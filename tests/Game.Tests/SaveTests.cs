/*
 * Checks two things about saving: settings written in the first settings model load into the
 * current one, and a save that throws partway leaves the earlier data.xml loadable with its old
 * values.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        [Fact]
        public void SettingsOfTheFirstModelLoadIntoTheCurrentOne()
        {
            var old = new RRCOMSettings_V1 { MusicVolume = 0.25f, SwipeControls = false };
            // The old model is written to JSON and read back as the current type.
            RRCOMSettings settings = Serializer.FromJSON<RRCOMSettings>(Serializer.ToJSON(old));
            Assert.Equal(0.25f, settings.MusicVolume);
            Assert.False(settings.SwipeControls);
        }

        // A save that fails partway (a value of a type the file does not know) keeps the previous save.
        [Fact]
        public void AFailedSaveKeepsThePreviousOne()
        {
            System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", new HostRun().DataPath);
            SaveLoad.SaveObject("data.xml", new Dictionary<string, object> { { "coins", 530 } });
            // The list value makes this second save throw, so the load below must still find 530
            // and not 795.
            Assert.ThrowsAny<System.Exception>(() => SaveLoad.SaveObject("data.xml", new Dictionary<string, object> { { "coins", 795 }, { "items", new List<int> { 1 } } }));
            Assert.Equal(530, SaveLoad.LoadObject<Dictionary<string, object>>("data.xml", typeof(Dictionary<string, object>))["coins"]);
            System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
        }
    }
}
