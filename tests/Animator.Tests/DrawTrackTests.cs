/*
 * Checks the event-track control of the main window, where each event of each live shape gets a
 * row holding a bar along a time axis in milliseconds. Show builds a fixed set of shapes and
 * events, repaints the canvas so the control fills its rows, and sets a view of 10 ms a pixel. At
 * turns a time and a row into the pixel at the middle of that row. The tests pass those pixels to
 * the reflection-driven mouse helpers of EditorWindowTests, or read them back from a bitmap the
 * control draws. Each test builds its own window, so no state carries from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Animator.MediaDrawEditor;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.DrawTracks;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.TrackItems;
using Xunit;
using static Animator.Tests.AnimatorClipTests;
using static Animator.Tests.EditorWindowTests;

namespace Animator.Tests
{
    public class DrawTrackTests
    {
        // Shape A of the window's canvas has events over 1000-2000 and 2500-3000 ms, B one over
        // 0-3000 ms; the deleted C has one too. The rows show 10 ms a pixel from the first row down.
        static DrawTrackControl Show(MainForm form, out Layer layer, out int a, out int b)
        {
            // The out parameter cannot be used inside a lambda, so the layer is also held in the
            // local l, which the lambdas below capture.
            Layer l = layer = MapContext.Current.Cad.Layers[0];
            // ToArray runs the query at once, so the three shapes are added here in order and not
            // each time oids is read.
            int[] oids = Enumerable.Range(0, 3).Select(i => l.AddShape(Rect(0, 0, 5, 5))).ToArray();
            a = oids[0];
            b = oids[1];
            Func<int, double, double, EventBase> ev = (oid, delay, duration) => new EventShow(l, oid) { Delay = delay, Duration = duration };
            SetEvents(layer, a, ev(a, 1000, 1000), ev(a, 2500, 500));
            SetEvents(layer, b, ev(b, 0, 3000));
            SetEvents(layer, oids[2], ev(oids[2], 0, 3000));
            // The third shape is deleted after it gets an event, so a correct control must leave
            // its row out and show three rows only: A's two events and B's one.
            layer.DeleteShape(oids[2]);
            MapContext.Current.DrawEditorControl.RepaintAll();
            DrawTrackControl control = All(form).OfType<DrawTrackControl>().Single();
            // The x range is ten times the width in pixels, so one pixel is 10 ms; a 400-pixel
            // control shows 0 to 4000 ms. The y range runs from minus the height up to 0, so the
            // first row sits at the top.
            control.Grapher.SetViewTo(new RectReal(0, -control.Height, 10 * control.Width, 0));
            return control;
        }

        // The pixel at the time on the middle of the row.
        static Point At(DrawTrackControl control, double msecs, int row)
        {
            // y0 and y1 are the row's edges in view units, and their mean is the row's middle.
            control.GetDrawTrackItemYPos(row, out double y0, out double y1);
            return control.Grapher.RealToPoint(new PointReal(msecs, (y0 + y1) / 2));
        }

        [Fact]
        public void ShowsARowPerEventOfTheLiveShapesWithTheSelectionAndTheCurrentTime()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawTrackControl control = Show(form, out _, out _, out _);
                // At 3500 ms every bar has ended, so the current-time line can be seen on its own.
                control.DrawTimelineRuler.CurrentTimeline = TimeSpan.FromMilliseconds(3500);
                // One flag per row, in row order: A's first event, A's second event, then B's
                // event.
                Assert.Equal(new[] { false, true, true }, control.Source.Select(t => t.IsBorder));
                control.Selection.Add(control.Source[1]);
                var bmp = new Bitmap(control.Width, control.Height);
                control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
                Func<double, int, int> pixel = (ms, row) => { Point p = At(control, ms, row); return bmp.GetPixel(p.X, p.Y).ToArgb(); };
                int bar = TimelineGlobals.Preferences.AnimatorBackgroundBrushStyle.Color.ToArgb();
                // Points inside the bars: 1500 is within A's 1000-2000 ms event on row 0, while
                // 100 and 2900 lie near both ends of B's 0-3000 ms event on row 2.
                Assert.Equal(new[] { bar, bar, bar }, new[] { pixel(1500, 0), pixel(100, 2), pixel(2900, 2) });
                // 900 and 2100 ms lie just outside A's first bar, so they must show the
                // background.
                Assert.Equal(new[] { control.BackColor.ToArgb(), control.BackColor.ToArgb() }, new[] { pixel(900, 0), pixel(2100, 0) });
                Color selected = Color.FromArgb(pixel(2750, 1));
                // The selected bar on row 1 must be drawn redder than a plain bar.
                Assert.True(selected.R > Color.FromArgb(bar).R, selected.ToString());
                Assert.Equal(control.DrawTimelineRuler.CurrentFrameColor.ToArgb(), pixel(3500, 0));
                // Drawing must not add or drop rows.
                Assert.Equal(3, control.Source.Count);
            }
        }

        [Fact]
        public void FindsTheBarUnderAPointAndNoneElsewhereAndAClickSelectsIt()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawTrackControl control = Show(form, out _, out int a, out _);
                // Points go back to view units, because FindTrackItem takes time and row
                // coordinates, not pixels.
                PointReal hit = control.Grapher.PointToReal(At(control, 2750, 1));
                Assert.True(control.FindTrackItem(hit.X, hit.Y, out DrawTrack track, out int oid));
                Assert.Same(control.Source[1], track);
                Assert.Equal(a, oid);
                var list = new List<DrawTrackOidPair>();
                // The overload with a list also fills it with the track and oid pair it found.
                Assert.True(control.FindTrackItem(hit.X, hit.Y, out track, out oid, list));
                Assert.Same(track, list.Single().Track);
                PointReal empty = control.Grapher.PointToReal(At(control, 2200, 1));
                // At 2200 ms, row 1 lies before its bar at 2500-3000 ms, so nothing is found and
                // the track comes back null.
                Assert.False(control.FindTrackItem(empty.X, empty.Y, out track, out oid));
                Assert.Null(track);

                int changes = 0;
                control.SelectionChanged += (s, e) => changes++;
                Mouse(control, "Down", At(control, 2750, 1));
                Assert.Same(control.Source[1], control.Selection.Single());
                // The selected item's left edge is the event's delay, 2500 ms.
                Assert.Equal(2500, control.GetCurrentOneSelectedTrackItem(out track).Bounds.Xmin);
                Mouse(control, "Down", At(control, 2200, 1));
                Assert.Empty(control.Selection);
                // One change for the click that selected and one for the click that cleared.
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void FitsTheViewAndPansHeldAtTimeZeroAndTheFirstRow()
        {
            // The control stands alone here with no window, so only the view arithmetic is under
            // test.
            var control = new DrawTrackControl { Size = new Size(400, 200) };
            control.Grapher.SetViewTo(new RectReal(0, -200, 4000, 0));
            control.BestFitView(1000, 2);
            RectReal view = control.Grapher.CurrentParams.VisualWindow;
            // The 4000 ms span is kept and starts at 1000, and the top edge moves down to -100.
            Assert.Equal(new[] { 1000.0, 5000, -100 }, new[] { view.Xmin, view.Xmax, view.Ymax });
            // Panning adds its two arguments to the view's left and top edges: 1000 - 3000 gives
            // -2000 and -100 + 500 gives 400, but the view is held at 0 and 0.
            control.Panning(-3000, 500);
            view = control.Grapher.CurrentParams.VisualWindow;
            Assert.Equal(new[] { 0.0, 4000, 0 }, new[] { view.Xmin, view.Xmax, view.Ymax });
            control.Panning(250, -60);
            view = control.Grapher.CurrentParams.VisualWindow;
            // Inside the limits the deltas apply unchanged: 0 + 250 and 0 - 60.
            Assert.Equal(new[] { 250.0, -60 }, new[] { view.Xmin, view.Ymax });
        }

        [Fact]
        public void TheWheelMovesTheRowsDownToTheLastOneWhoseBarCanThenBeDragged()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                Layer layer = MapContext.Current.Cad.Layers[0];
                int a = layer.AddShape(Rect(0, 0, 5, 5));
                // One shape with five events at 0, 1000, 2000, 3000 and 4000 ms, so there are five
                // rows.
                SetEvents(layer, a, Enumerable.Range(0, 5).Select(i => new EventShow(layer, a) { Delay = 1000 * i }).ToArray());
                MapContext.Current.DrawEditorControl.RepaintAll();
                DrawTrackControl control = All(form).OfType<DrawTrackControl>().Single();
                control.Grapher.SetViewTo(new RectReal(0, -control.Height, 10 * control.Width, 0));
                // OnMouseWheel is protected, so it is called by reflection; a delta of -120 is one
                // notch toward the user.
                Action<int> wheel = delta => typeof(Control).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta) });
                // Before any scrolling, the middle of the fifth row lies below the control.
                Assert.True(At(control, 4500, 4).Y > control.Height);
                for (int i = 0; i < 5; i++)
                    wheel(-120);
                // After five notches the view's bottom edge is five row heights below the top, so
                // the last row is in view.
                Assert.Equal(-5 * control.TrackHeight, control.Grapher.CurrentParams.VisualWindow.Ymin, 6);
                // The fifth row's bar starts at 4000 ms; dragging it 2000 ms to the right moves
                // its event's delay to 6000.
                Drag(control, At(control, 4500, 4), At(control, 6500, 4));
                Assert.Equal(6000, AnimatorTrackItem.LoadShapeEvents(layer, a)[4].Delay);
                wheel(120);
                // One notch back up moves the view one row height.
                Assert.Equal(-4 * control.TrackHeight, control.Grapher.CurrentParams.VisualWindow.Ymin, 6);
                // Rows filled again show from the top when they all fit.
                SetEvents(layer, a, new EventShow(layer, a));
                MapContext.Current.DrawEditorControl.RepaintAll();
                Assert.Equal(0, control.Grapher.CurrentParams.VisualWindow.Ymax);
                // The mouse over the rows gives them the focus the wheel goes to.
                form.Show();
                MapContext.Current.DrawEditorControl.Focus();
                Mouse(control, "Move", At(control, 0, 0));
                Assert.True(control.Focused);
            }
        }

        // The events the window stored for a shape: delay and duration of each.
        static double[] Saved(Layer layer, int oid) => AnimatorTrackItem.LoadShapeEvents(layer, oid).SelectMany(e => new[] { e.Delay, e.Duration }).ToArray();

        [Fact]
        public void ABarDraggedOrStretchedGivesItsEventNewTimesThatTheWindowSaves()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawTrackControl control = Show(form, out Layer layer, out int a, out int b);
                var changing = new List<double>();
                var changed = new List<DrawTrack>();
                // TrackItemChanging reports the bounds a bar is about to take.
                control.TrackItemChanging += (s, e) => changing.Add(e.NewBounds.Xmin);
                control.TrackItemChanged += (s, e) => changed.Add(e.Track);
                // Moving a bar 500 ms right from the middle of A's 1000-2000 ms bar gives a new
                // left edge of 1500.
                Drag(control, At(control, 1500, 0), At(control, 2000, 0));
                Assert.Equal(new[] { 1500.0 }, changing);
                // A's second bar, 2500-3000 ms, is dragged 3200 ms left; its start stops at 0 and
                // the 500 ms length is kept.
                Drag(control, At(control, 2700, 1), At(control, -500, 1));
                // Grabbing B's bar 10 ms before its 3000 ms end stretches the end by 500, to a
                // duration of 3500.
                Drag(control, At(control, 2990, 2), At(control, 3490, 2));
                // A drag that does not move raises no TrackItemChanged, so only rows 0, 1 and 2
                // are reported, once each.
                Drag(control, At(control, 1000, 2), At(control, 1000, 2));
                Assert.Equal(new[] { 0, 1, 2 }, changed.Select(t => t.TrackIndex));
                // A's events stay in their stored order even though the second now starts before
                // the first.
                Assert.Equal(new[] { 1500.0, 1000, 0, 500 }, Saved(layer, a));
                Assert.Equal(new[] { 0.0, 3500 }, Saved(layer, b));
                Assert.Equal(1500, control.Source[0].GetDrawTrackItem(control).Bounds.Xmin);

                DrawTrack opened = null;
                control.TrackItemDblClick += (s, e) => opened = e.Track;
                // Row 1's bar now runs from 0 to 500 ms, so 2700 hits nothing and no double-click
                // is reported.
                Mouse(control, "DoubleClick", At(control, 2700, 1));
                Assert.Null(opened);
                // The window opens the event's dialog.
                Drive<Form>(() => Mouse(control, "DoubleClick", At(control, 100, 2)), dialog => dialog.Close());
                // The double-click on B's bar reports its track once the dialog has closed.
                Assert.Same(control.Source[2], opened);
            }
        }
    }
}
