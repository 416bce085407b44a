/*
 * Drives the editor's Shape, Arrange and Edit menus on a real main form and checks the layers
 * afterward. Each test creates the form and takes the first layer and the draw control from
 * MapContext.Current. It then works the form through the click, mouse, drag and dialog helpers of
 * EditorWindowTests. The constructor routes message boxes into _Messages, so warnings are recorded
 * instead of blocking, and Dispose removes that handler. The helpers read shapes back by oid, and
 * since a deleted oid loads as null, Live filters those out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Animator.MediaDrawEditor;
using Animator.MediaDrawEditor.Actions;
using Animator.MediaDrawEditor.Miscel;
using DevExpress.XtraEditors;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.TrackItems;
using Xunit;
using static Animator.Tests.EditorWindowTests;

namespace Animator.Tests
{
    public class ShapeCommandTests : IDisposable
    {
        readonly List<string> _Messages = new List<string>();

        /// <summary>
        /// The handler returns OK, so the command carries on as if the user had clicked it. The
        /// handler is global, which is why Dispose clears it.
        /// </summary>
        public ShapeCommandTests() => XtraMessageBox.ShowHandler = text => { _Messages.Add(text); return DialogResult.OK; };

        public void Dispose() => XtraMessageBox.ShowHandler = null;

        static DrawEditorControl Canvas(out Layer layer)
        {
            layer = MapContext.Current.Cad.Layers[0];
            return MapContext.Current.DrawEditorControl;
        }

        /// <summary>
        /// The new layer has an Events byte column and a 20-character Name column, and it is looked
        /// up by the index AddLayer returns.
        /// </summary>
        static Layer Photos() => MapContext.Current.Cad.Layers[MapContext.Current.Cad.AddLayer("Photos", new DBColumnCollection { { "Events", typeof(byte[]), 0 }, { "Name", typeof(string), 20 } })];

        /// <summary>
        /// Oids run from 1 to the row count, so the newest shape has oid equal to the row count.
        /// </summary>
        static BaseShape Last(Layer layer) => layer.LoadShape(layer.GetRowCount());

        static IEnumerable<BaseShape> Live(Layer layer) => Enumerable.Range(1, layer.GetRowCount()).Select(layer.LoadShape).Where(s => s != null);

        static DevExpress.XtraVerticalGrid.VGridControl Grid(MainForm form) => form.Controls.OfType<DevExpress.XtraVerticalGrid.VGridControl>().Single();

        /// <summary>
        /// The minimum x and minimum y of the shape's bounds, which is the corner the Arrange and
        /// drag tests compare.
        /// </summary>
        static double[] Corner(Layer layer, int oid) => new[] { layer.LoadShape(oid).Points.Bounds.Xmin, layer.LoadShape(oid).Points.Bounds.Ymin };

        [Fact]
        public void ShapeMenuAddsEachKindByThePointsClickedOrTypedOnceAtATimeAndAnEllipseGuideByDragging()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                foreach (var kind in new[] { ("Add &Polyline", typeof(MediaPolylineShape)), ("Add Poly&gon", typeof(MediaPolygonShape)),
                    ("Add &Animation Path", typeof(MediaAnimationPathShape)), ("Add Polygon G&uide", typeof(MediaPolygonGuideShape)), ("Add Polyline Gui&de", typeof(MediaPolylineGuideShape)) })
                {
                    Click(form, "&Shape", kind.Item1);
                    Frm_AddPolyShape points = MapContext.AddPolyShapeForm;
                    Assert.Equal(kind.Item2, points.ShapeType);
                    // A second click on the same item keeps the open point form instead of opening
                    // another.
                    Click(form, "&Shape", kind.Item1);
                    Assert.Same(points, MapContext.AddPolyShapeForm);
                    Mouse(canvas, "Down", At(canvas, 100, 100));
                    // The two clicks give the first two points, and the third point is typed into
                    // the spin edits.
                    Mouse(canvas, "Down", At(canvas, 200, 100));
                    SpinEdit[] xy = All(points).OfType<SpinEdit>().ToArray();
                    xy[0].Value = 150;
                    xy[1].Value = 200;
                    Press(points, "Add");
                    ListBoxControl list = All(points).OfType<ListBoxControl>().Single();
                    // Item 2 is the typed point, which the list shows as "x; y".
                    Assert.Equal("150; 200", list.GetItemText(list.Items[2]));
                    Press(points, "OK");
                    // OK closes the form and returns the canvas to its default action.
                    Assert.Null(MapContext.AddPolyShapeForm);
                    Assert.IsType<MediaDrawDefaultAction>(canvas.CurrentAction);
                    BaseShape shape = Last(layer);
                    Assert.IsType(kind.Item2, shape);
                    Assert.Equal(3, shape.Points.Count);
                    Assert.Equal(new PointReal(150, 200), shape.Points[2]);
                    // The first point came from a click at 100, so up to a pixel of rounding is
                    // allowed.
                    Assert.InRange(shape.Points.Bounds.Xmin, 99, 101);
                }
                Click(form, "&Shape", "Add &Ellipse Guide");
                Drag(canvas, At(canvas, 400, 300), At(canvas, 500, 400));
                Assert.IsType<MediaEllipseGuideShape>(Last(layer));
            }
        }

        [Fact]
        public void TextToPolygonsGivesAPolygonPerClosedFigureOfTheGlyphsOnTheCurrentLayerForOneSelectedText()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                Layer photos = Photos();
                // The current layer is set to Photos, and that is where the polygons must land.
                MapContext.Current.Cad.CurrentLayerName = "Photos";
                int text = layer.AddShape(new MediaTextExShape { Text = "O" }), box = canvas.AddShape("Canvas", Rect(0, 0, 10, 10));
                // The four selections are nothing, the box alone, the box and the text, and the
                // text alone. Only the last passes, which is why there are three messages.
                foreach (int[] selected in new[] { new int[0], new[] { box }, new[] { box, text }, new[] { text } })
                {
                    Select(canvas, layer, selected);
                    Click(form, "&Shape", "&Text to Polygons");
                }
                Assert.Equal(new[] { Strings.Select_Only_One_Object_to_Contour, Strings.Only_Text_objects_allowed, Strings.Select_Only_One_Object_to_Contour }, _Messages);
                // The ring of an "O" has an outer and an inner outline, which gives two polygons.
                Assert.Equal(new[] { typeof(MediaPolygonShape), typeof(MediaPolygonShape) }, Live(photos).Select(s => s.GetType()));
            }
        }

        [Fact]
        public void PolygonClipCombinesTheSelectedShapesWithTheChosenMaskOnTheCurrentLayer()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                Layer photos = Photos();
                // This 5..25 shape lies across both photos and acts as the mask.
                canvas.AddShape("Canvas", Rect(5, 0, 25, 10));
                int a = photos.AddShape(Rect(0, 0, 10, 10)), b = photos.AddShape(Rect(20, 0, 30, 10));
                foreach (int oid in new[] { a, b })
                {
                    photos.Go(oid);
                    photos.CurrentRow["Name"] = "n" + oid;
                    photos.CurrentRow.SaveDBColumnsChanges();
                }
                Select(canvas, photos, a);
                Click(form, "&Shape", "Polygon &Clip...");
                Assert.Equal(new[] { Strings.Select_at_least_two_objects }, _Messages);
                // Union, Intersection, Exclude, Xor (the selection less the mask, then the mask less
                // the selection: the overlaps are left out); the last one removes the originals.
                foreach (var op in new[] { (0, 300.0, 1), (1, 100.0, 2), (2, 100.0, 2), (3, 200.0, 3) })
                {
                    int before = layer.GetRowCount();
                    Select(canvas, photos, a, b);
                    Drive<Form>(() => Click(form, "&Shape", "Polygon &Clip..."), dialog =>
                    {
                        All(dialog).OfType<ComboBoxEdit>().Single().SelectedIndex = op.Item1;
                        // The box is checked for the first three operations; for Xor it is
                        // unchecked, so the originals are removed.
                        All(dialog).OfType<CheckEdit>().Single().Checked = op.Item1 < 3;
                        Press(dialog, "OK");
                    });
                    // The results are the oids added to the canvas layer since the count was
                    // taken.
                    BaseShape[] results = Enumerable.Range(before + 1, layer.GetRowCount() - before).Select(layer.LoadShape).ToArray();
                    Assert.Equal(op.Item3, results.Length);
                    Assert.Equal(op.Item2, results.Sum(r => Globals.Area2D(r.Points)), 6);
                }
                Assert.Empty(Live(photos));
                // The removed photos still report their names when their rows are read.
                Assert.Equal(new[] { "n1", "n2" }, new[] { a, b }.Select(oid => { photos.Go(oid); return photos.CurrentRow["Name"]; }));
                // Shapes of the current layer give their column values to the results.
                MapContext.Current.Cad.CurrentLayerName = "Photos";
                int c = photos.AddShape(Rect(0, 0, 10, 10)), d = photos.AddShape(Rect(20, 0, 30, 10));
                photos.Go(c);
                photos.CurrentRow["Name"] = "c";
                photos.CurrentRow.SaveDBColumnsChanges();
                Select(canvas, photos, c, d);
                // Only c has a Name, and the result's row gets "c", so the values come from the
                // shapes on the current layer.
                Drive<Form>(() => Click(form, "&Shape", "Polygon &Clip..."), dialog => Press(dialog, "OK"));
                photos.Go(photos.GetRowCount());
                Assert.Equal("c", photos.CurrentRow["Name"]);
            }
        }

        [Fact]
        public void ConvertsTheSelectedOutlinesToPolygonGuidesOrAnimationPathsLeavingOtherShapesAndCommandsWantASelection()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                Click(form, "&Shape", "To Polygon Guide&s");
                Click(form, "&Shape", "To Animation Pat&hs");
                Click(form, "&Shape", "C&rop to Image");
                // With nothing selected, each of the three commands warns once.
                Assert.Equal(Enumerable.Repeat(Strings.Nothing_is_selected, 3), _Messages);
                int text = layer.AddShape(new MediaTextExShape { Text = "T" });
                foreach (var kind in new[] { ("To Polygon Guide&s", typeof(MediaPolygonGuideShape)), ("To Animation Pat&hs", typeof(MediaAnimationPathShape)) })
                {
                    int a = canvas.AddShape("Canvas", Rect(0, 0, 10, 10));
                    // The grid shows the outline clicked; the frame, the new shape in its place.
                    Mouse(canvas, "Down", At(canvas, 5, 5));
                    Select(canvas, layer, a, text);
                    Click(form, "&Shape", kind.Item1);
                    Assert.Empty(canvas.Selection);
                    Assert.Empty(Grid(form).Rows);
                    Assert.NotEqual(Color.Red.ToArgb(), ((Bitmap)form.Controls.OfType<PictureBox>().Single().Image).GetPixel(5, 475).ToArgb());
                    // The outline is removed while the text, which is not an outline, is left
                    // untouched. The new shape has the outline's bounds.
                    Assert.Null(layer.LoadShape(a));
                    Assert.NotNull(layer.LoadShape(text));
                    Assert.IsType(kind.Item2, Last(layer));
                    Assert.Equal(new RectReal(0, 0, 10, 10), Last(layer).Points.Bounds);
                }
            }
        }

        [Fact]
        public void CropTurnsTheSelectedShapesIntoOnePngImageShapeOfWhatTheyDrew()
        {
            // Media is saved into a fresh temporary folder; the finally block restores the old
            // path and deletes the folder.
            string media = TimelineGlobals.Preferences.MediaPath, dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            TimelineGlobals.Preferences.MediaPath = dir;
            try
            {
                using (MainForm form = Program.CreateMainForm())
                {
                    DrawEditorControl canvas = Canvas(out Layer layer);
                    int a = canvas.AddShape("Canvas", Rect(100, 100, 200, 150)), b = canvas.AddShape("Canvas", Rect(300, 100, 350, 200));
                    // Clicking fills the grid first, so the test can check that the crop empties
                    // it.
                    Mouse(canvas, "Down", At(canvas, 150, 125));
                    Select(canvas, layer, a, b);
                    Click(form, "&Shape", "C&rop to Image");
                    Assert.Empty(Grid(form).Rows);
                    Assert.Equal(new[] { (BaseShape)null, null }, new[] { a, b }.Select(layer.LoadShape));
                    MediaImageShape image = Assert.IsType<MediaImageShape>(Last(layer));
                    Assert.Equal(".png", Path.GetExtension(image.ImageName));
                    RectReal r = image.Points.Bounds;
                    // The image covers both shapes, 100..350 by 100..200, within 4 units on each
                    // side.
                    Assert.True(Math.Abs(r.Xmin - 100) < 4 && Math.Abs(r.Xmax - 350) < 4 && Math.Abs(r.Ymin - 100) < 4 && Math.Abs(r.Ymax - 200) < 4, r.ToString());
                    using (Bitmap saved = new Bitmap(Path.Combine(dir, image.ImageName)))
                    {
                        Assert.Equal(ImageFormat.Png.Guid, saved.RawFormat.Guid);
                        // Width/8 and three quarters down land at about world (131, 125), inside
                        // a, so the pixel is red. The centre column a quarter down lands at about
                        // (225, 175), between the shapes, so it is transparent.
                        Assert.Equal(Color.Red.ToArgb(), saved.GetPixel(saved.Width / 8, saved.Height * 3 / 4).ToArgb());
                        Assert.Equal(0, saved.GetPixel(saved.Width / 2, saved.Height / 4).A);
                    }
                }
            }
            finally
            {
                TimelineGlobals.Preferences.MediaPath = media;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CopyToLayerCopiesTheSelectedShapesWithTheirColumnValuesToTheChosenLayer()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                Layer photos = Photos();
                int a = canvas.AddShape("Canvas", Rect(0, 0, 10, 10)), b = canvas.AddShape("Canvas", Rect(20, 0, 30, 10));
                AnimatorClipTests.SetEvents(layer, a, new EventShow(layer, a));
                Select(canvas, layer, a);
                Drive<Form>(() => Click(form, "&Shape", "Copy to &Layer..."), dialog =>
                {
                    ListBoxControl layers = All(dialog).OfType<ListBoxControl>().Single();
                    layers.SelectedItem = "Photos";
                    Press(dialog, "OK");
                });
                Assert.Equal(new RectReal(0, 0, 10, 10), Live(photos).Single().Points.Bounds);
                Assert.IsType<EventShow>(AnimatorTrackItem.LoadShapeEvents(photos, 1).Single());
                // The originals stay on the canvas layer, because the command copies rather than
                // moves.
                Assert.Equal(2, Live(layer).Count());
            }
        }

        [Fact]
        public void ArrangeAlignsTheSelectionOnItsFirstShapeFitsItInTheFrameOrSpacesItEquallyUndoably()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                // a is 10 x 10 at (0, 0), b is 10 x 10 at (300, 50), and c is 5 x 5 at (100, 20).
                int a = canvas.AddShape("Canvas", Rect(0, 0, 10, 10)), b = canvas.AddShape("Canvas", Rect(300, 50, 310, 60)), c = canvas.AddShape("Canvas", Rect(100, 20, 105, 25));
                // Each row lists the corners of a, b and c in turn. Centre puts c at 5 - 2.5 =
                // 2.5, and Fit to Frame shifts everything by (182.5, 212.5). Space Horizontally
                // leaves 290 - 5 = 285 between a and b and splits it evenly, so c sits at 10 +
                // 142.5 = 152.5. Space Vertically does the same: 10 + 17.5 = 27.5.
                var expected = new Dictionary<string, double[]>
                {
                    { "&Left", new double[] { 0, 0, 0, 50, 0, 20 } }, { "&Center", new[] { 0, 0, 0, 50, 2.5, 20 } }, { "&Right", new double[] { 0, 0, 0, 50, 5, 20 } },
                    { "&Top", new double[] { 0, 0, 300, 0, 100, 5 } }, { "&Middle", new[] { 0, 0, 300, 0, 100, 2.5 } }, { "&Bottom", new double[] { 0, 0, 300, 0, 100, 0 } },
                    { "&Fit to Frame", new[] { 182.5, 212.5, 482.5, 262.5, 282.5, 232.5 } },
                    { "Space &Horizontally", new[] { 0, 0, 300, 50, 152.5, 20 } }, { "Space &Vertically", new[] { 0, 0, 300, 50, 100, 27.5 } },
                };
                Select(canvas, layer, a, b, c);
                foreach (var item in expected)
                {
                    Click(form, "&Arrange", item.Key);
                    Assert.Equal(item.Value, new[] { a, b, c }.SelectMany(oid => Corner(layer, oid)));
                    // Undoing after each command returns every shape to the starting corners.
                    Click(form, "&Edit", "&Undo");
                    Assert.Equal(new double[] { 0, 0, 300, 50, 100, 20 }, new[] { a, b, c }.SelectMany(oid => Corner(layer, oid)));
                }
            }
        }

        [Fact]
        public void DeleteAlsoRemovesTheEventsOfOtherShapesThatReferToTheDeletedShapeInTheFormTheirDialogOrGridStored()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                int guide = layer.AddShape(new MediaPolygonGuideShape(new Vector(3) { new PointReal(0, 0), new PointReal(9, 0), new PointReal(0, 9) }));
                int area = layer.AddShape(new MediaAreaGuideShape(new PointReal(0, 0), new PointReal(5, 5)));
                int path = layer.AddShape(new MediaAnimationPathShape(new Vector(2) { new PointReal(0, 0), new PointReal(9, 9) }));
                int a = canvas.AddShape("Canvas", Rect(20, 0, 30, 10));
                Func<int, string> name = oid => layer.LoadShape(oid).Name;
                // Clip Region's and StarField's dialogs store "layer,shape" and "layer\shape"; Animate's grid the name typed.
                AnimatorClipTests.SetEvents(layer, a, new EventShow(layer, a), new EventClipRegion(layer, a) { ClippingShapeName = "Canvas," + name(guide) },
                    new EventParticleStarField(layer, a) { ZoneAreaGuide = "Canvas\\" + name(area) }, new EventAnimate(layer, a) { AnimationPath = name(path) });
                Select(canvas, layer, guide, area, path);
                // All three referenced shapes are deleted, and of a's events only the Show, which
                // does not refer to them, is kept.
                Click(form, "&Edit", "&Delete");
                Assert.Null(layer.LoadShape(guide));
                Assert.IsType<EventShow>(AnimatorTrackItem.LoadShapeEvents(layer, a).Single());
            }
        }

        [Fact]
        public void CtrlZAndTheDeleteKeyReachTheirEditItemsButATextBoxKeepsTheDeleteKey()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                int a = canvas.AddShape("Canvas", Rect(100, 100, 200, 150));
                Select(canvas, layer, a);
                // The drag moves a by 100 along x, to (200, 100).
                Drag(canvas, At(canvas, 150, 125), At(canvas, 250, 125));
                // The key message is WM_KEYDOWN, and the key is passed to ProcessCmdKey exactly as
                // the form's own key handling would receive it.
                Action<Control, Keys> press = (control, keys) => typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(control, new object[] { Message.Create(control.Handle, 0x100, IntPtr.Zero, IntPtr.Zero), keys });
                press(canvas, Keys.Control | Keys.Z);
                Assert.Equal(new double[] { 100, 100 }, Corner(layer, a));
                // A text box keeps the Delete key for itself, so the shape stays.
                press(All(form).OfType<TextBox>().First(), Keys.Delete);
                Assert.NotNull(layer.LoadShape(a));
                press(canvas, Keys.Delete);
                Assert.Null(layer.LoadShape(a));
            }
        }

        [Fact]
        public void TheMouseSelectsAShapeAndDragsTheSelectionAsOneUndoableMove()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = Canvas(out Layer layer);
                int a = canvas.AddShape("Canvas", Rect(100, 100, 200, 150)), b = canvas.AddShape("Canvas", Rect(300, 100, 350, 150));
                Mouse(canvas, "Down", At(canvas, 150, 125));
                Mouse(canvas, "Up", At(canvas, 150, 125));
                Assert.Equal(a, canvas.Selection.Single().SelectedOids.Single());
                canvas.Selection.Add(layer, b);
                // Dragging from b moves the whole selection by (50, 20): a's x goes from 100 to
                // 150, and b's y goes from 100 to 120.
                Drag(canvas, At(canvas, 325, 125), At(canvas, 375, 145));
                Assert.Equal(2, canvas.Selection.Single().SelectedOids.Count);
                Assert.InRange(Corner(layer, a)[0], 149, 151);
                Assert.InRange(Corner(layer, b)[1], 119, 121);
                // A click on empty canvas clears the selection.
                Mouse(canvas, "Down", At(canvas, 600, 400));
                Assert.Empty(canvas.Selection);
                // A second undo finds the history empty.
                for (int i = 0; i < 2; i++)
                    Click(form, "&Edit", "&Undo");
                // The two-shape drag was one history entry, and a single undo put both shapes
                // back.
                Assert.Equal(new double[] { 100, 100, 300, 100 }, new[] { a, b }.SelectMany(oid => Corner(layer, oid)));
            }
        }
    }
}
