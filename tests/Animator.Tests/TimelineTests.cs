/*
 * Drives the video timeline control with a fixed view. It paints into bitmaps and reads pixels
 * back at known coordinates, and it checks view fitting and panning, hit testing, selection
 * events, spatial queries on a track's items, saving and reopening a document, and overlay
 * painting. The helpers build a 400 by 200 view and add clips, returning their oids. They also
 * paint once, which places clips on their rows before any hit test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Animator.MediaDrawEditor;
using Icm.MediaGis.Core;
using VideoTimeline;
using VideoTimeline.Overlays;
using VideoTimeline.ThreadSafeCollections;
using VideoTimeline.TrackItems;
using VideoTimeline.TracksCore;
using Xunit;

namespace Animator.Tests
{
    public class TimelineTests
    {
        // 400 x 200 pixels showing 0..4000 ms (10 ms a pixel) from the first track down.
        static TrackControl Timeline(out Track video, out Track titles)
        {
            var control = new TrackControl { Size = new Size(400, 200) };
            // The view is 4000 ms wide and one unit tall. BestFitView(0, 0) then holds time zero
            // at the left edge and the first track at the top.
            control.Grapher.SetViewTo(new RectReal(0, -1, 4000, 0));
            control.BestFitView(0, 0);
            video = control.TracksSource.AddTrack("Video");
            titles = control.TracksSource.AddTrack("Titles");
            return control;
        }

        /// <summary>
        /// Returns the oid that AddTrackItem gives the clip. On a fresh track these run 1, 2, 3 in
        /// the order clips are added.
        /// </summary>
        static int Clip(Track track, int start, int end, Color color)
        {
            var item = new BaseTrackItem(TimeSpan.FromMilliseconds(start), TimeSpan.FromMilliseconds(end), 1);
            item.BrushStyle.Color = color;
            return track.AddTrackItem(item);
        }

        // The first paint also moves the clips onto their tracks' rows (rows are 60 pixels).
        static Bitmap Render(TrackControl control)
        {
            var bmp = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
            return bmp;
        }

        /// <summary>
        /// Sorted so comparisons do not depend on the order the enumerator yields storages.
        /// </summary>
        static List<int> Oids(IEnumerable<TrackItemStorage> storages) => storages.Select(s => s.Oid).OrderBy(o => o).ToList();

        [Fact]
        public void ShowsClipsOverTheirTimeSpansTheSelectionAndTheCurrentTime()
        {
            TrackControl control = Timeline(out Track video, out Track titles);
            var ruler = new TimelineRuler { TrackControl = control, CurrentTimeline = TimeSpan.FromMilliseconds(3000) };
            Clip(video, 1000, 2000, Color.Blue);
            control.Selection.Add(titles, Clip(titles, 1000, 2000, Color.Blue));
            Bitmap bmp = Render(control);
            // At 10 ms a pixel, x 150 is 1500 ms, inside both 1000..2000 clips. y 30 is the video
            // row and y 90 the titles row. There the selected clip keeps blue at 255 but gains
            // some red.
            Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(150, 30).ToArgb());
            Color selected = bmp.GetPixel(150, 90);
            Assert.True(selected.B == 255 && selected.R > 0, selected.ToString());
            // x 90 is 900 ms and x 210 is 2100 ms, just outside the clips, so the background
            // shows.
            Assert.Equal(control.BackColor.ToArgb(), bmp.GetPixel(90, 30).ToArgb());
            Assert.Equal(control.BackColor.ToArgb(), bmp.GetPixel(210, 90).ToArgb());
            // x 300 is 3000 ms, the ruler's current time. y 150 lies below both track rows, where
            // no clip covers the line.
            Assert.Equal(ruler.CurrentFrameColor.ToArgb(), bmp.GetPixel(300, 150).ToArgb());
        }

        [Fact]
        public void FitsTheViewAndPansHeldAtTimeZeroAndTheFirstTrack()
        {
            TrackControl control = Timeline(out _, out _);
            // Time 1000 goes to the left edge with the width kept at 4000. Track 2 goes to the
            // top, and two 60-unit rows down gives Ymax -120.
            control.BestFitView(1000, 2);
            RectReal view = control.Grapher.CurrentParams.VisualWindow;
            Assert.Equal(new[] { 1000.0, 5000, -120 }, new[] { view.Xmin, view.Xmax, view.Ymax }.Select(v => Math.Round(v, 6)));
            // Panning by -3000 and +500 from there would give Xmin -2000 and Ymax 380. Both are
            // held at 0, so the view stays at time zero and the first track.
            control.Panning(-3000, 500);
            view = control.Grapher.CurrentParams.VisualWindow;
            Assert.Equal(new[] { 0.0, 4000, 0 }, new[] { view.Xmin, view.Xmax, view.Ymax }.Select(v => Math.Round(v, 6)));
            // Inside those bounds the pan is applied as given: 0 + 250 and 0 - 60.
            control.Panning(250, -60);
            view = control.Grapher.CurrentParams.VisualWindow;
            Assert.Equal(new[] { 250.0, -60 }, new[] { view.Xmin, view.Ymax }.Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void FindsTheClipUnderAPointAndNoneWhereThereIsNothing()
        {
            TrackControl control = Timeline(out _, out Track titles);
            int oid = Clip(titles, 1000, 2000, Color.Blue);
            Render(control);
            // FindTrackItem takes view coordinates, so the pixel is converted first.
            PointReal hit = control.Grapher.PointToReal(new Point(150, 90));
            Assert.True(control.FindTrackItem(hit.X, hit.Y, out Track track, out int found));
            Assert.Same(titles, track);
            Assert.Equal(oid, found);
            var list = new List<TrackOidPair>();
            // The overload with a list also collects every hit, and only one clip lies here.
            Assert.True(control.FindTrackItem(hit.X, hit.Y, out track, out found, list));
            Assert.Single(list);
            PointReal empty = control.Grapher.PointToReal(new Point(150, 30));
            // A miss returns false and sets the track out parameter to null.
            Assert.False(control.FindTrackItem(empty.X, empty.Y, out track, out found));
            Assert.Null(track);
        }

        [Fact]
        public void SelectsAnItem()
        {
            TrackControl control = Timeline(out Track video, out _);
            int first = Clip(video, 0, 500, Color.Blue), second = Clip(video, 1000, 1500, Color.Blue);
            int changes = 0;
            // Each Add raises SelectionChanged once. Clearing the tracks empties the selection and
            // raises it a third time.
            control.SelectionChanged += (s, e) => changes++;
            control.Selection.Add(video, second);
            var item = (BaseTrackItem)control.GetCurrentOneSelectedTrackItem(out Track track, out int oid);
            Assert.Equal(1, changes);
            Assert.Same(video, track);
            Assert.Equal(second, oid);
            Assert.Equal(1000, item.TrackStart.TotalMilliseconds);
            control.Selection.Add(video, first);
            // With two items selected there is no single current item, so null comes back.
            Assert.Null(control.GetCurrentOneSelectedTrackItem(out track, out oid));
            control.TracksSource.Clear();
            Assert.Equal(0, control.Selection.SelectedCount);
            Assert.Equal(3, changes);
        }

        [Fact]
        public void EnumeratesATracksItemsByAreaOidsAndSpatialRelation()
        {
            TrackControl control = Timeline(out Track track, out _);
            for (int i = 0; i < 20; i++)
            {
                Clip(track, i * 1000, i * 1000 + 500, Color.Blue); // oid i + 1
            }
            // Clip i spans i*1000..i*1000+500 ms. This area touches clips 5 to 7 (oids 6 to 8):
            // clip 7 starts at 7000, before 7400, and clip 4 ends at 4500, before 4600.
            var area = new RectReal(4600, -10, 7400, 10);
            Assert.Equal(new[] { 6, 7, 8 }, Oids(new TrackItemStorageEnumerator(track, area)));
            // The oid list is accepted in any order.
            Assert.Equal(new[] { 2, 9 }, Oids(new TrackItemStorageEnumerator(track, new List<int> { 9, 2 })));
            // Fully within -1..1600 ms holds clips 0 and 1, while clip 2 starts at 2000.
            Assert.Equal(new[] { 1, 2 }, Oids(new TrackItemStorageEnumerator(track, -1, -10, 1600, 10, SpatialRelation.C_FullyWithin)));
            // Outside: all but the first item, whose box holds the area's.
            Assert.Equal(Enumerable.Range(2, 19), Oids(new TrackItemStorageEnumerator(track, 100, 0.2, 200, 0.8, SpatialRelation.C_Outside)));
            // An area past the last clip, which ends at 19500, yields nothing.
            Assert.False(((System.Collections.IEnumerable)new TrackItemStorageEnumerator(track, new RectReal(30000, -10, 31000, 10))).GetEnumerator().MoveNext());
            // The int constructor yields only oid 20, whose box is moved to 5000..5100 and written
            // back.
            foreach (TrackItemStorage storage in new TrackItemStorageEnumerator(track, 20))
            {
                TrackItem item = storage.LoadTrackItem();
                item.Points[0] = new PointReal(5000, 0);
                item.Points[1] = new PointReal(5100, 1);
                storage.UpdateTrackItem(item);
            }
            // The area query now finds oid 20 at its new place. The update added no storage, so
            // the count stays 20.
            Assert.Equal(new[] { 6, 7, 8, 20 }, Oids(new TrackItemStorageEnumerator(track, area)));
            Assert.Equal(20, Oids(track.GetTrackItemStorageEnumerator()).Count);
        }

        [Fact]
        public void SavesATimelineWithItsItemsAndOpensItAgain()
        {
            // A unique name keeps runs from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".vtl");
            using (MainForm form = Program.CreateMainForm())
            {
                TracksSource source = MapContext.ActiveMap.TimelineRuler.TrackControl.TracksSource;
                var clip = new BaseTrackItem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2.5), 1) { Name = "Intro" };
                clip.BrushStyle.Color = Color.Green;
                source.Tracks[0].AddTrackItem(clip);
                Track titles = source.AddTrack("Titles");
                Clip(titles, 3000, 4000, Color.Red);
                // Saving puts the file name into the caption.
                form.SaveDocument(path);
                Assert.Equal("Animator - " + Path.GetFileName(path), form.Text);
            }
            using (MainForm form = Program.CreateMainForm())
            {
                form.OpenDocument(path);
                // Deleted right away so no temp file is left behind if a later assert fails.
                File.Delete(path);
                TracksSource source = MapContext.ActiveMap.TimelineRuler.TrackControl.TracksSource;
                Assert.Equal(path, source.FileName);
                Assert.Equal("Animator - " + Path.GetFileName(path), form.Text);
                Assert.Equal(new[] { "Track 1", "Titles" }, source.Tracks.Select(t => t.Name));
                // Item 1 is the animator clip of the new document.
                var clip = (BaseTrackItem)source.Tracks[0].LoadTrackItem(2);
                Assert.Equal("Intro", clip.Name);
                Assert.Equal(new[] { 1000.0, 2500 }, new[] { clip.TrackStart.TotalMilliseconds, clip.TrackEnd.TotalMilliseconds });
                Assert.Equal(Color.Green.ToArgb(), clip.BrushStyle.Color.ToArgb());
                Assert.Equal(3000, ((BaseTrackItem)source.Tracks[1].LoadTrackItem(1)).TrackStart.TotalMilliseconds);
                Assert.Single(Oids(source.Tracks[1].GetTrackItemStorageEnumerator()));
            }
        }

        /// <summary>
        /// Counts its renders and, when RemoveFrom is set, removes itself from that list during its
        /// own render.
        /// </summary>
        sealed class CountingOverlay : TrackOverlay
        {
            public int Renders;
            public ThreadSafeList<TrackOverlay> RemoveFrom;

            public override void Render(Grapher grapher, Graphics graphics, RectReal viewArea, ShapeDrawMode mode)
            {
                Renders++;
                RemoveFrom?.Remove(this);
            }
        }

        [Fact]
        public void PaintsTheVisibleOverlaysWhileTheListChanges()
        {
            var control = new TrackControl();
            // once removes itself mid-paint, hidden is invisible and the third is plain. Painting
            // must skip hidden and still reach the third after the list shrinks.
            var once = new CountingOverlay { RemoveFrom = control.Overlays };
            var hidden = new CountingOverlay { Visible = false };
            control.Overlays.Add(once);
            control.Overlays.Add(hidden);
            control.Overlays.Add(new CountingOverlay());
            using (var bmp = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                control.PaintOverlays(control.Grapher, g, control.Grapher.CurrentParams.VisualWindow);
            }
            Assert.Equal(new[] { 1, 0 }, new[] { once.Renders, hidden.Renders });
            // With once gone, the list holds hidden then the plain overlay. Index 1 is the plain
            // one, rendered once, and index 2 no longer exists.
            Assert.True(control.Overlays.TryGet(1, out TrackOverlay last));
            Assert.Equal(1, ((CountingOverlay)last).Renders);
            Assert.False(control.Overlays.TryGet(2, out last));
        }
    }
}
