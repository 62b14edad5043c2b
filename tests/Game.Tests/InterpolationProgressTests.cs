using Xunit;

namespace Game.Tests
{
    public class InterpolationProgressTests
    {
        // InterpolationComponent.progress is a ValueEvent: listeners hear a change, not a repeat.
        [Fact]
        public void ProgressRaisesOnlyOnChange()
        {
            var progress = new ValueEvent<float>();
            int raised = 0;
            float from = -1, to = -1;
            progress.OnValueChanged += (a, b) => { raised++; from = a; to = b; };
            progress.Value = 0.5f;
            progress.Value = 0.5f;
            Assert.Equal(1, raised);
            Assert.Equal(0f, from);
            Assert.Equal(0.5f, to);
        }
    }
}
