using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        // J1: the scene starts the game; the version line and the start are logged.
        [Fact]
        public void GameStarts()
        {
            string log = new HostRun().Play("frames 120");
            Assert.Contains("Surfatron version: ", log);
            // Newlines on both sides match Start only as a whole log line.
            Assert.Contains("\nStart\n", log);
        }
    }
}
