using Animator.MediaDrawEditor;
using Xunit;

namespace Animator.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensMainWindowWithCaption()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                form.Show();
                Assert.True(form.Visible);
                Assert.Equal("Animator", form.Text);
                Assert.Same(form.TimelineRuler, form.TimelineRuler.TrackControl.TimelineRuler);
                Assert.Single(form.TimelineRuler.TrackControl.TracksSource.Tracks);
            }
        }
    }
}
