/*
 * Drives the main animator window as a user would and checks what it shows. Menu items are clicked
 * by their text, mouse handlers are called by reflection at pixels mapped from canvas coordinates,
 * and modal dialogs are worked from an idle handler while they are open. The helpers here are
 * shared with the other test classes through using static. The tests cover the window's layout and
 * shared context, drawing each kind of shape from the Draw menu, canvas selection, and how events,
 * the current time and the event tracks change the preview. The preview is a 640 by 480 frame
 * whose pixel rows run down from the top while canvas y runs up.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Animator.MediaDrawEditor;
using DevExpress.XtraEditors;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.DrawTracks;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.TrackItems;
using Xunit;

namespace Animator.Tests
{
    public class EditorWindowTests
    {
        /// <summary>
        /// Texts are matched exactly, mnemonic ampersands included; Single throws if the menu or
        /// item is missing or appears twice.
        /// </summary>
        internal static void Click(MainForm form, string menu, string item) =>
            ((ToolStripMenuItem)form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == menu))
                .DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();

        internal static Point At(DrawEditorControl canvas, double x, double y) => canvas.Grapher.RealToPoint(new PointReal(x, y));

        // Filled red, or in the colour given.
        internal static MediaRoundRectangleShape Rect(double x1, double y1, double x2, double y2, Color? color = null) =>
            new MediaRoundRectangleShape(new PointReal(x1, y1), new PointReal(x2, y2)) { BrushStyle = { Color = color ?? Color.Red } };

        internal static void Select(DrawEditorControl canvas, Layer layer, params int[] oids)
        {
            canvas.Selection.Clear();
            foreach (int oid in oids) canvas.Selection.Add(layer, oid);
        }

        /// <summary>
        /// The protected OnMouseDown, OnMouseMove, OnMouseUp or OnMouseDoubleClick is called
        /// directly with a one-click left-button event. This runs the control's handlers without
        /// real input, even when the window is hidden.
        /// </summary>
        internal static void Mouse(Control control, string what, Point at) =>
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });

        /// <summary>
        /// A single move between press and release, so the control sees the whole offset in one
        /// step.
        /// </summary>
        internal static void Drag(Control control, Point from, Point to)
        {
            Mouse(control, "Down", from);
            Mouse(control, "Move", to);
            Mouse(control, "Up", to);
        }

        /// <summary>
        /// Every control below c, depth first, each before its children; c itself is left out.
        /// </summary>
        internal static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        internal static void Press(Form form, string text) => All(form).OfType<Button>().Single(b => b.Text == text).PerformClick();

        /// <summary>
        /// Several buttons may share a result, so the first one found is pressed.
        /// </summary>
        internal static void Press(Form form, DialogResult result) => All(form).OfType<Button>().First(b => b.DialogResult == result).PerformClick();

        // Runs act on the dialog T that open() shows modally; another dialog, or a failure in act,
        // closes it and fails here.
        internal static void Drive<T>(Action open, Action<T> act) where T : Form
        {
            ExceptionDispatchInfo error = null;
            bool ran = false;
            // Forms already showing are remembered, so the idle handler can tell the new dialog
            // apart from them.
            var before = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
            EventHandler idle = null;
            // A modal dialog runs its own message loop, which raises Application.Idle; that lets
            // act run while open() is still blocked in ShowDialog.
            idle = (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !before.Contains(f));
                if (dialog == null) return;
                // The handler unhooks before act runs, so act is run once even if it opens further
                // loops.
                Application.Idle -= idle;
                ran = true;
                try { act((T)dialog); }
                catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); dialog.Close(); }
            };
            Application.Idle += idle;
            open();
            // Removed again here in case open() returned without showing a dialog.
            Application.Idle -= idle;
            error?.Throw();
            // Fails when no new form ever appeared.
            Assert.True(ran);
        }

        [Fact]
        public void WindowHoldsTheEditedClipsCanvasWithLayersTimelineAndEventTracksAndTheContextGivesThem()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                MapContext context = MapContext.Current;
                DrawEditorControl canvas = context.DrawEditorControl;
                Control preview = form.Controls.OfType<PictureBox>().Single(), events = All(form).OfType<DrawTimelineRuler>().Single().Parent;
                // Left to right: layers list, canvas, preview. Top to bottom: canvas, the event
                // tracks' panel, then the timeline ruler's panel.
                Assert.True(context.LayersControl.Right <= canvas.Left && canvas.Right <= preview.Left && canvas.Bottom <= events.Top && events.Bottom <= canvas.TimelineRuler.Parent.Top);
                Assert.Same(canvas.TimelineRuler.TrackControl.TracksSource, context.TracksSource);
                Assert.Same(canvas, context.TracksSource.MapControls.Single().MapControl);
                // The whole movie frame is in view.
                Assert.True(new Rectangle(Point.Empty, canvas.ClientSize).Contains(Rectangle.Union(new Rectangle(At(canvas, 0, 0), Size.Empty), new Rectangle(At(canvas, 640, 480), Size.Empty))));
                // A second pass after NewDocument checks that the context and the canvas follow
                // the new document's canvas data.
                for (int i = 0; i < 2; i++)
                {
                    Assert.Same(form.AnimatorItem.Cad, context.Cad);
                    Assert.Same(context.Cad, canvas.DataSource);
                    Assert.Same(context.Cad, MapContext.AnimatorItem.Instance);
                    form.NewDocument();
                }
            }
        }

        [Fact]
        public void DrawMenuAddsAShapeOfEachRegisteredKindWithItsNextFreeName()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                Layer layer = MapContext.Current.Cad.Layers[0];
                // The first kind is drawn twice, so its second shape must take the next name.
                foreach (RegisteredShapeInfo kind in Globals.RegisteredShapes.Concat(Globals.RegisteredShapes.Take(1)))
                {
                    // A group takes the selected shapes; a text is added once its text is entered.
                    if (kind.Type == typeof(MediaGroupShape)) Select(canvas, layer, layer.GetRowCount());
                    Click(form, "&Draw", kind.Name);
                    Assert.IsType<Icm.MediaGis.WinForms.Actions.AddShapeAction>(canvas.CurrentAction);
                    Action drag = () => Drag(canvas, At(canvas, 400, 300), At(canvas, 500, 400));
                    if (typeof(TextShape).IsAssignableFrom(kind.Type)) Drive<Form>(drag, f => Press(f, DialogResult.OK)); else drag();
                    // The newest shape's oid is taken to be the layer's row count.
                    BaseShape shape = layer.LoadShape(layer.GetRowCount());
                    Assert.IsType(kind.Type, shape);
                    // Names end in 1, and in 2 only once the row count passes the number of kinds,
                    // which is the repeated first kind.
                    Assert.Equal(kind.Name + (layer.GetRowCount() > Globals.RegisteredShapes.Count ? 2 : 1), shape.Name);
                }
                // After each shape is added, the canvas goes back to its default action.
                Assert.IsType<Animator.MediaDrawEditor.Actions.MediaDrawDefaultAction>(canvas.CurrentAction);
            }
        }

        [Fact]
        public void DrawnWarpsShowTheirPictureOrVideoFrameUprightInTheDraggedRectangle()
        {
            // Red above blue, as a picture and as a one-second video of it.
            string picture = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png"), video = Path.ChangeExtension(picture, ".avi");
            using (var bmp = new Bitmap(40, 40))
            {
                using (Graphics g = Graphics.FromImage(bmp)) { g.Clear(Color.Blue); g.FillRectangle(Brushes.Red, 0, 0, 40, 20); }
                bmp.Save(picture);
            }
            // ffmpeg loops the picture for one second to make the video; the test waits for it to
            // exit.
            Process.Start(new ProcessStartInfo("ffmpeg", $"-v error -loop 1 -i {picture} -t 1 -q:v 2 {video}") { UseShellExecute = false }).WaitForExit();
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                Layer layer = MapContext.Current.Cad.Layers[0];
                foreach (string kind in new[] { "ImageWarp", "VideoWarp" })
                {
                    Click(form, "&Draw", kind);
                    // The drag runs from the lower-left corner up to the upper-right, in canvas
                    // units.
                    Drag(canvas, At(canvas, 100, 300), At(canvas, 300, 100));
                    int oid = layer.GetRowCount();
                    BaseShape warp = layer.LoadShape(oid);
                    // The warp is drawn empty, then given its file, and saved back with
                    // UpdateShape.
                    if (warp is MediaImageWarpShape image) image.ImageName = picture; else ((MediaVideoWarpShape)warp).VideoFileName = video;
                    layer.UpdateShape(oid, warp);
                    var view = new Bitmap(canvas.Width, canvas.Height);
                    canvas.DrawToBitmap(view, new Rectangle(Point.Empty, canvas.Size));
                    // Canvas y runs upward, so y 250 is in the warp's upper half and must be red,
                    // and y 150 blue.
                    Color top = view.GetPixel(At(canvas, 200, 250).X, At(canvas, 200, 250).Y), bottom = view.GetPixel(At(canvas, 200, 150).X, At(canvas, 200, 150).Y);
                    Assert.True(top.R > 200 && top.B < 60 && bottom.B > 200 && bottom.R < 60, kind);
                    // Deleted so the next warp's oid is again the row count and both do not
                    // overlap.
                    layer.DeleteShape(oid);
                }
            }
            File.Delete(picture);
            File.Delete(video);
        }

        [Fact]
        public void DrawnTextsTakeTheDraggedBoxAndTheTextAskedForAsTheyAreAdded()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                Layer layer = MapContext.Current.Cad.Layers[0];
                Action drag = () => Drag(canvas, At(canvas, 100, 300), At(canvas, 400, 200));
                foreach (string kind in new[] { "Text", "TextEx" })
                {
                    Click(form, "&Draw", kind);
                    // The dialog must have one text box; "Hi" is typed, then OK adds the text.
                    Drive<Form>(drag, f => { All(f).OfType<TextBox>().Single().Text = "Hi"; Press(f, DialogResult.OK); });
                    int oid = layer.GetRowCount();
                    var text = (TextShape)layer.LoadShape(oid);
                    Assert.Equal("Hi", text.Text);
                    // The bounds must match the dragged box, from (100, 200) to (400, 300), within
                    // 2 units.
                    Assert.True(new[] { text.Bounds.Xmin - 100, text.Bounds.Ymax - 300, text.Bounds.Width - 300, text.Bounds.Height - 100 }.All(d => Math.Abs(d) < 2), kind);
                    var view = new Bitmap(canvas.Width, canvas.Height);
                    canvas.DrawToBitmap(view, new Rectangle(Point.Empty, canvas.Size));
                    Rectangle box = canvas.Grapher.RealToRect(text.Bounds);
                    // Somewhere in the box a pixel with little red shows the text was drawn.
                    Assert.Contains(Enumerable.Range(box.Left, box.Width).SelectMany(x => Enumerable.Range(box.Top, box.Height).Select(y => view.GetPixel(x, y).R)), r => r < 100);
                    // A click inside the box, far from its corner, selects it.
                    Mouse(canvas, "Down", At(canvas, 390, 210));
                    Assert.Equal(oid, canvas.Selection.Single().SelectedOids.Single());
                    layer.DeleteShape(oid);
                }
                Click(form, "&Draw", "Text");
                // Cancel must add nothing: the row count stays at the 2 reached by the two texts
                // above.
                Drive<Form>(drag, f => Press(f, DialogResult.Cancel));
                Assert.Equal(2, layer.GetRowCount());
            }
        }

        [Fact]
        public void CanvasShowsTheShapesKeepsAMouseSelectionAndItsChangesShowInTheEventTracksAndFrame()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                Layer layer = MapContext.Current.Cad.Layers[0];
                // AddShape takes a layer name and returns the new shape's oid.
                int a = canvas.AddShape("Canvas", Rect(10, 10, 20, 20));
                AnimatorClipTests.SetEvents(layer, a, new EventShow(layer, a));
                // An event set on the only shape is not yet in the track list.
                Assert.Empty(All(form).OfType<DrawTrackControl>().Single().Source);
                // The layer name is matched without regard to case; after this add the tracks hold
                // a's event.
                int b = canvas.AddShape("CANVAS", Rect(100, 100, 300, 200));
                Assert.Single(All(form).OfType<DrawTrackControl>().Single().Source);
                // No layer named Other exists, and the call gives 0.
                Assert.Equal(0, canvas.AddShape("Other", Rect(0, 0, 1, 1)));
                var preview = (Bitmap)form.Controls.OfType<PictureBox>().Single().Image;
                // Preview pixels run down from the top, so canvas point (200, 150) is at row 480 -
                // 150.
                Assert.Equal(Color.Red.ToArgb(), preview.GetPixel(200, 480 - 150).ToArgb());
                var view = new Bitmap(canvas.Width, canvas.Height);
                canvas.DrawToBitmap(view, new Rectangle(Point.Empty, canvas.Size));
                Point p = At(canvas, 200, 150);
                Assert.Equal(Color.Red.ToArgb(), view.GetPixel(p.X, p.Y).ToArgb());
                Mouse(canvas, "Down", p);
                Assert.Equal(b, canvas.Selection.Single().SelectedOids.Single());
                // Deleting removes the shape, clears the selection and redraws the preview without
                // it.
                Click(form, "&Edit", "&Delete");
                Assert.Null(layer.LoadShape(b));
                Assert.Empty(canvas.Selection);
                preview = (Bitmap)form.Controls.OfType<PictureBox>().Single().Image;
                Assert.NotEqual(Color.Red.ToArgb(), preview.GetPixel(200, 480 - 150).ToArgb());
            }
        }

        [Fact]
        public void MovingTheCurrentTimeShowsTheFrameAtThatTimeAndLeavesTheCanvasAsDrawn()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                // The clip's single track holds the form's item as an AnimatorTrackItem.
                Assert.IsType<AnimatorTrackItem>(MapContext.Current.TracksSource.Tracks.Single().LoadTrackItem(form.AnimatorItem.Oid));
                Layer layer = MapContext.Current.Cad.Layers[0];
                int a = MapContext.Current.DrawEditorControl.AddShape("Canvas", Rect(0, 0, 100, 100));
                // After 1 s the 0-100 shape has moved 200 right, so x 250 is red and x 50 is not.
                AnimatorClipTests.SetEvents(layer, a, new EventMove(layer, a) { DeltaX = 200 });
                Func<int, int> redAt = x => ((Bitmap)form.Controls.OfType<PictureBox>().Single().Image).GetPixel(x, 480 - 50).ToArgb();
                // Setting the same time twice must give the same frame, so the move is not added
                // up.
                for (int i = 0; i < 2; i++)
                {
                    MapContext.ActiveMap.TimelineRuler.CurrentTimeline = TimeSpan.FromSeconds(1);
                    Assert.Equal(Color.Red.ToArgb(), redAt(250));
                    Assert.NotEqual(Color.Red.ToArgb(), redAt(50));
                }
                // The canvas keeps the shape where it was drawn; the move is only in the frame.
                Assert.Equal(0, layer.LoadShape(a).Points.Bounds.Xmin);
            }
        }

        [Fact]
        public void AnEventThatRefusesToRunIsToldAndTheWindowKeepsTheFrameItShowed()
        {
            var shown = new List<string>();
            // Message boxes are caught in a list and answered with OK, so none blocks the test.
            XtraMessageBox.ShowHandler = text => { shown.Add(text); return DialogResult.OK; };
            try
            {
                using (MainForm form = Program.CreateMainForm())
                {
                    Layer layer = MapContext.Current.Cad.Layers[0];
                    int a = MapContext.Current.DrawEditorControl.AddShape("Canvas", Rect(0, 0, 100, 100));
                    Image frame = form.Controls.OfType<PictureBox>().Single().Image;
                    // The guide chosen in the dialog with none on the canvas.
                    AnimatorClipTests.SetEvents(layer, a, new EventTransformToAreaGuide(layer, a) { AreaGuide = "" });
                    MapContext.ActiveMap.TimelineRuler.CurrentTimeline = TimeSpan.FromSeconds(1);
                    Assert.Equal(new[] { "Area guide shape not found !" }, shown);
                    // The picture box still holds the same image object it held before.
                    Assert.Same(frame, form.Controls.OfType<PictureBox>().Single().Image);
                }
            }
            finally
            {
                // Put back even when an assert fails, so other tests get real message boxes.
                XtraMessageBox.ShowHandler = null;
            }
        }

        [Fact]
        public void LayersListShowsTheCanvasLayersAndFollowsANewLayer()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                ListBox list = MapContext.Current.LayersControl.Controls.OfType<ListBox>().Single();
                Cad cad = MapContext.Current.Cad;
                cad.AddLayer("Photos", new DBColumnCollection { { "Image", typeof(byte[]), 0 }, { "Name", typeof(string), 20 } });
                cad.CurrentLayerName = "Photos";
                // Adding a layer and making it current does not refresh the list until
                // PopulateLayers is called.
                Assert.Equal(new[] { "Canvas" }, list.Items.Cast<string>());
                MapContext.Current.LayersControl.PopulateLayers();
                Assert.Equal(new[] { "Canvas", "Photos" }, list.Items.Cast<string>());
                Assert.Equal("Photos", list.SelectedItem);
                // Choosing a row in the list makes its layer current.
                list.SelectedIndex = 0;
                Assert.Equal("Canvas", cad.CurrentLayerName);
                // The clip's Events column holds no image.
                Assert.Equal(new[] { "Image" }, DataSourceHost.ImageFieldSource.ImageFields);
            }
        }

        [Fact]
        public void AddingDraggingOrEditingAnEventShowsTheFrameWithTheChange()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                canvas.AddShape("Canvas", Rect(0, 0, 100, 100));
                // The click selects the shape, which the Events menu acts on.
                Mouse(canvas, "Down", At(canvas, 50, 50));
                canvas.TimelineRuler.CurrentTimeline = TimeSpan.FromMilliseconds(500);
                // Pixel (50, 430) of the preview is canvas point (50, 50), inside the red square.
                Func<bool> red = () => ((Bitmap)form.Controls.OfType<PictureBox>().Single().Image).GetPixel(50, 430).ToArgb() == Color.Red.ToArgb();
                var events = (ToolStripMenuItem)form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "E&vents");
                // Events > Shape > Hide adds a hide event through its dialog, confirmed with OK.
                Drive<Form>(((ToolStripMenuItem)events.DropDownItems["Shape"]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Hide").PerformClick, d => Press(d, DialogResult.OK));
                Assert.False(red());
                // The bar, 10 ms a pixel, is dragged to start after the current time, then set back to 0.
                DrawTrackControl tracks = All(form).OfType<DrawTrackControl>().Single();
                tracks.Grapher.SetViewTo(new RectReal(0, -tracks.Height, 10 * tracks.Width, 0));
                // y -25 in the tracks' view falls on the first row, where the new event's bar
                // lies.
                Func<double, Point> bar = ms => tracks.Grapher.RealToPoint(new PointReal(ms, -25));
                // The 1000 ms drag moves the hide past 500 ms, so the shape shows again at the
                // current time.
                Drag(tracks, bar(500), bar(1500));
                Assert.True(red());
                Drive<Form>(() => Mouse(tracks, "DoubleClick", bar(1500)), d =>
                {
                    ((EventBase)All(d).OfType<PropertyGrid>().Single().SelectedObject).Delay = 0;
                    Press(d, DialogResult.OK);
                });
                Assert.False(red());
            }
        }

        [Fact]
        public void BringToFrontAndHideLayerShowInTheFrameFromTheirStart()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                // The frame's pixel at x, at a time; at 75 the red and the blue rectangle overlap.
                Func<int, int, int> pixel = (x, s) =>
                {
                    canvas.TimelineRuler.CurrentTimeline = TimeSpan.FromSeconds(s);
                    return ((Bitmap)form.Controls.OfType<PictureBox>().Single().Image).GetPixel(x, 430).ToArgb();
                };
                Layer layer = MapContext.Current.Cad.Layers[0];
                int a = canvas.AddShape("Canvas", Rect(0, 0, 100, 100));
                canvas.AddShape("Canvas", Rect(50, 0, 150, 100, Color.Blue));
                // The red square is raised above the blue one at 2 s, and its layer is hidden at 4
                // s.
                AnimatorClipTests.SetEvents(layer, a, new EventBringToFront(layer, a) { Delay = 2000 }, new EventHideLayer(layer, a) { Delay = 4000 });
                // At 75, blue is on top at 1 s, red at 3 s after being raised, and the background
                // shows at 5 s after the layer is hidden.
                Assert.Equal(new[] { Color.Blue, Color.Red, Color.Black }.Select(k => k.ToArgb()), new[] { 1, 3, 5 }.Select(s => pixel(75, s)));
                // A shape drawn after the one that hides its layer still moves to a visible layer.
                Click(form, "&File", "New &Layer");
                int c = canvas.AddShape("Canvas", Rect(160, 0, 200, 100, Color.Green));
                AnimatorClipTests.SetEvents(layer, c, new EventMoveToLayer(layer, c) { LayerName = "Layer2", Delay = 5000 });
                // At 9 s the green shape shows although its first layer is hidden, because it
                // moved to Layer2 at 5 s.
                Assert.Equal(Color.Green.ToArgb(), pixel(175, 9));
            }
        }
    }
}
