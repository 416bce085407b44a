/*
 * Checks that the window from Program.CreateMainForm shows with the plain caption and a timeline
 * holding one track.
 */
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
                // The ruler and its track control must refer back to each other.
                Assert.Same(MapContext.ActiveMap.TimelineRuler, MapContext.ActiveMap.TimelineRuler.TrackControl.TimelineRuler);
                Assert.Single(MapContext.ActiveMap.TimelineRuler.TrackControl.TracksSource.Tracks);
            }
        }
    }
}
