/*
 * Drives the main form through its menus and checks the document commands: a new canvas, a new
 * layer, the view commands, a command refused without a current layer, the AccuDraw panel, brush
 * style files, copying files by extension, and the shape pickers. Click, Drive, Press, Mouse,
 * Select, At and All come from EditorWindowTests. Each test instance replaces XtraMessageBox's
 * display with a handler that records the text, and works in a temporary folder of its own.
 * Dispose undoes both after every test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Animator.MediaDrawEditor;
using Animator.MediaDrawEditor.AccuDraw;
using Animator.MediaDrawEditor.Actions;
using Animator.MediaDrawEditor.Support;
using DevExpress.XtraEditors;
using Icm.MediaGis.Core;
using Icm.MediaGis.WinForms;
using VideoTimeline.MediaDraw.Shapes;
using Xunit;
using FrameStyle = Icm.MediaGis.WinForms.FrameStyle;
using static Animator.Tests.EditorWindowTests;

namespace Animator.Tests
{
    public class DocumentCommandTests : IDisposable
    {
        /// <summary>
        /// Each message box's text, in order. The asserts compare the whole list, so an extra
        /// message fails a test.
        /// </summary>
        readonly List<string> _Messages = new List<string>();
        readonly string _Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DocumentCommandTests()
        {
            // Answering OK lets code that waits on the box carry on.
            XtraMessageBox.ShowHandler = text => { _Messages.Add(text); return DialogResult.OK; };
            Directory.CreateDirectory(_Dir);
        }

        public void Dispose()
        {
            // Cleared after each test, so message boxes are not recorded once the test ends.
            XtraMessageBox.ShowHandler = null;
            Directory.Delete(_Dir, true);
        }

        [Fact]
        public void NewCanvasGivesTheClipAnEmptyCanvasWithTheEditorsDefaultsWhoseShapesGetNames()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                // The command replaces MapContext's document. The clip's Cad must then be that
                // same object.
                Cad old = MapContext.Current.Cad;
                Click(form, "&File", "New &Canvas");
                Cad cad = MapContext.Current.Cad;
                Assert.NotSame(old, cad);
                Assert.Same(form.AnimatorItem.Cad, cad);
                // The defaults expected on a new canvas are the Window color, a 10 x 10 grid, a 5
                // x 5 snap and pixel units.
                Assert.Equal(new object[] { Color.FromKnownColor(KnownColor.Window), new PointReal(10, 10), new PointReal(5, 5), CoordUnits.Pixels },
                    new object[] { cad.MapControlColor, cad.GridSeparation, cad.GridSnap, cad.CoordUnits });
                Assert.Equal(Strings.DefaultGroupLayer, cad.CurrentLayer().Name);
                Assert.Equal(typeof(byte[]), cad.Layers.Single().Columns[Strings.Image].Type);
                Assert.Equal(new[] { Strings.DefaultGroupLayer }, MapContext.Current.LayersControl.Controls.OfType<ListBox>().Single().Items.Cast<string>());
                // A shape added through the editor control must come out with a name.
                MapContext.Current.DrawEditorControl.AddShape(Strings.DefaultGroupLayer, Rect(0, 0, 10, 10));
                Assert.False(string.IsNullOrEmpty(cad.Layers[0].LoadShape(1).Name));
            }
        }

        [Fact]
        public void NewLayerAddsToTheCanvasAnEmptyLayerOfANameNoOtherHasThatIsListedAndCurrent()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                Cad cad = MapContext.Current.Cad;
                // With LAYER3 present, the new layer is expected as Layer4, not Layer3.
                cad.AddLayer("LAYER3", new DBColumnCollection());
                Click(form, "&File", "New &Layer");
                Assert.Equal(new[] { "Canvas", "LAYER3", "Layer4" }, MapContext.Current.LayersControl.Controls.OfType<ListBox>().Single().Items.Cast<string>());
                Assert.Equal("Layer4", cad.CurrentLayer().Name);
                Assert.Equal(0, cad.Layers[2].GetRowCount());
                // Its shapes keep their events as the canvas's do.
                Assert.NotNull(cad.Layers[2].Columns["Events"]);
            }
        }

        [Fact]
        public void ViewShowsTheFrameAtItsOwnSizeFiltersTheLayersAndClearsEverySelection()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                Click(form, "&View", "&Actual Frame Size");
                // At the actual frame size, 640 x 480 frame units span 640 by -480 pixels; the
                // sign flips because screen Y runs downward. The frame is centred within one
                // pixel. For example, an 800-pixel-wide client puts the origin at x 80.
                Point origin = At(canvas, 0, 0), corner = At(canvas, 640, 480);
                Assert.Equal(new Size(640, -480), new Size(corner.X - origin.X, corner.Y - origin.Y));
                Assert.InRange(origin.X - (canvas.ClientSize.Width - 640) / 2, -1, 1);
                Assert.InRange(canvas.ClientSize.Height - origin.Y - (canvas.ClientSize.Height - 480) / 2, -1, 1);
                Click(form, "&View", "&Window to Frame Size");
                Assert.Equal(new Size(640, 480), canvas.ClientSize);
                Layer layer = MapContext.Current.Cad.Layers[0];
                Layer photos = MapContext.Current.Cad.Layers[MapContext.Current.Cad.AddLayer("Photos", new DBColumnCollection())];
                Drive<Form>(() => Click(form, "&View", "&Layer Filter..."), dialog =>
                {
                    Assert.Equal(new object[] { "Layer Filter", form }, new object[] { dialog.Text, dialog.Owner });
                    // Item 1 is Photos, so unchecking it hides only that layer.
                    All(dialog).OfType<CheckedListBox>().Single().SetItemChecked(1, false);
                    Press(dialog, "OK");
                });
                Assert.Equal(new[] { true, false }, new[] { layer.Visible, photos.Visible });
                Select(canvas, layer, canvas.AddShape("Canvas", Rect(0, 0, 10, 10)));
                // One shape on the canvas and the clip on the timeline are both selected, so
                // Select None must clear both.
                MapContext.ActiveMap.TimelineRuler.TrackControl.Selection.Add(MapContext.Current.TracksSource.Tracks[0], form.AnimatorItem.Oid);
                Click(form, "&View", "Select &None");
                Assert.Empty(canvas.Selection);
                Assert.Empty(MapContext.ActiveMap.TimelineRuler.TrackControl.Selection);
            }
        }

        [Fact]
        public void ACommandIsRefusedWithoutACurrentLayerInZoomRange()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                string kind = Globals.RegisteredShapes[0].Name;
                // No layer is named None, so there is no current layer, and the draw command must
                // leave the default action and show one message.
                MapContext.Current.Cad.CurrentLayerName = "None";
                Click(form, "&Draw", kind);
                Assert.IsType<MediaDrawDefaultAction>(canvas.CurrentAction);
                Assert.Equal(new[] { Strings.No_current_layer_in_zoom_range }, _Messages);
                MapContext.Current.Cad.CurrentLayerName = "Canvas";
                Click(form, "&Draw", kind);
                Assert.IsType<Icm.MediaGis.WinForms.Actions.AddShapeAction>(canvas.CurrentAction);
                // Drawing again with a valid layer adds no second message.
                Assert.Single(_Messages);
            }
        }

        [Fact]
        public void TheAccuDrawPanelShowsTheMouseInTheCartesianPolarOrFunctionCurveFrameWithItsLocks()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                AccuDrawInfo accuDraw = canvas.Commander.AccuDraw;
                UserControl_AccuDraw panel = MapContext.Current.LayersControl.Controls.OfType<UserControl_AccuDraw>().Single();
                Func<string> shown = () => string.Join(" ", All(panel).Select(c => c is CheckBox ? ((CheckBox)c).Checked.ToString() : c.Text));
                Click(form, "&View", "&Actual Frame Size");
                Mouse(canvas, "Down", new Point(200, 200));
                Mouse(canvas, "Move", new Point(230, 160));
                // From (200,200) to (230,160) at one unit per pixel: ΔX is 30, and ΔY is 40,
                // because screen Y runs downward.
                Assert.Equal("ΔX 30.00 False ΔY 40.00 False", shown());
                accuDraw.FrameStyle = FrameStyle.Polar;
                accuDraw.DeltaYLocked = true;
                Mouse(canvas, "Move", new Point(260, 120));
                // At (260,120) the move is 60 by 80, so the distance is 100. The locked angle box
                // keeps 40.00.
                Assert.Equal("ΔD 100.00 False ΔA 40.00 True", shown());
                accuDraw.DeltaYLocked = false;
                Mouse(canvas, "Move", new Point(230, 160));
                // Unlocked, a move of 30 by 40 gives a distance of 50 and atan(40/30) = 53.13
                // degrees.
                Assert.Equal("ΔD 50.00 False ΔA 53.13 False", shown());
                accuDraw.FrameStyle = FrameStyle.FunctionCurve;
                Mouse(canvas, "Move", new Point(0, 0));
                PointReal origin = canvas.Grapher.PointToReal(new Point(200, 200));
                // In this frame the panel shows the absolute world position of the start point
                // (200,200), and both locks are set.
                Assert.Equal(string.Format("X {0:F2} True Y {1:F2} True", origin.X, origin.Y), shown());
                Assert.True(accuDraw.DeltaXLocked && accuDraw.DeltaYLocked);
            }
        }

        [Fact]
        public void BrushStylesOfTheSelectedShapesSaveAndLoadBackOntoOthersButNotFromAnotherFileTypeOrVersion()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
                Layer layer = MapContext.Current.Cad.Layers[0];
                // Five rectangles. Only oids[1] is turned blue; the others are expected red.
                int[] oids = Enumerable.Range(0, 5).Select(i => canvas.AddShape("Canvas", Rect(0, 0, 10, 10))).ToArray();
                BaseShape blue = layer.LoadShape(oids[1]);
                blue.BrushStyle.Color = Color.Blue;
                layer.UpdateShape(oids[1], blue);
                string file = Path.Combine(_Dir, "styles.bst");
                Select(canvas, layer, oids[0], oids[1]);
                form.SaveBrushStyles(file);
                byte[] saved = File.ReadAllBytes(file);
                Select(canvas, layer, oids[2], oids[3], oids[4]);
                // Changing byte 0 or byte 4 of the saved file must make loading change nothing, so
                // the three targets stay red.
                foreach (int header in new[] { 0, 4 })
                {
                    byte[] other = (byte[])saved.Clone();
                    other[header]++;
                    File.WriteAllBytes(file, other);
                    form.LoadBrushStyles(file);
                    Assert.All(oids.Skip(2), oid => Assert.Equal(Color.Red.ToArgb(), layer.LoadShape(oid).BrushStyle.Color.ToArgb()));
                }
                File.WriteAllBytes(file, saved);
                form.LoadBrushStyles(file);
                // The two saved styles, red then blue, are applied in turn and wrap around: oids
                // 2, 3 and 4 become red, blue and red.
                Assert.Equal(new[] { Color.Red, Color.Blue, Color.Red }.Select(c => c.ToArgb()), oids.Skip(2).Select(oid => layer.LoadShape(oid).BrushStyle.Color.ToArgb()));
            }
        }

        [Fact]
        public void CopiesTheFilesOfTheExtensionsThatTheDestinationLacksAndTellsWhat()
        {
            // The source holds a.png, b.PNG and c.txt. The destination already holds an a.png.
            string source = Directory.CreateDirectory(Path.Combine(_Dir, "from")).FullName, dest = Directory.CreateDirectory(Path.Combine(_Dir, "to")).FullName;
            foreach (string name in new[] { "a.png", "b.PNG", "c.txt" })
                File.WriteAllText(Path.Combine(source, name), name);
            File.WriteAllText(Path.Combine(dest, "a.png"), "kept");
            for (int i = 0; i < 2; i++)
                ShapeEditorHelpers.CopyFilesByExtension(source, dest, new[] { ".png" });
            Assert.Equal(new[] { string.Format(Strings.Copy_from_1, "b.PNG") + "\r\n", Strings.Nothing_Missing }, _Messages);
            // Extensions match regardless of case, so b.PNG is copied. The existing a.png is not
            // overwritten.
            Assert.Equal(new[] { "kept", "b.PNG" }, new[] { "a.png", "b.PNG" }.Select(n => File.ReadAllText(Path.Combine(dest, n))));
            Assert.False(File.Exists(Path.Combine(dest, "c.txt")));
        }

        [Fact]
        public void ThePickersListEveryShapeButAnimationPathsAsObjectWhenLayer()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                Layer layer = MapContext.Current.Cad.Layers[0];
                int rect = layer.AddShape(Rect(0, 0, 10, 10));
                layer.AddShape(new MediaAnimationPathShape(new Vector(2) { new PointReal(0, 0), new PointReal(9, 9) }));
                int guide = layer.AddShape(new MediaPolygonGuideShape(new Vector(3) { new PointReal(0, 0), new PointReal(9, 0), new PointReal(0, 9) }));
                // The animation path is left out. The rectangle and the guide are each listed with
                // the Canvas layer name.
                string[] expected = new[] { rect, guide }.Select(oid => string.Format(Strings.Selected_Object__0_when_Layer__1, layer.LoadShape(oid).Name, "Canvas")).ToArray();
                ComboBoxEdit combo = new ComboBoxEdit();
                ListBoxControl list = new ListBoxControl();
                ShapeEditorHelpers.FillShapeComboBox(combo);
                ShapeEditorHelpers.FillShapeListBox(list);
                Assert.Equal(expected, combo.Properties.Items.Cast<string>());
                Assert.Equal(expected, list.Items.Cast<string>());
            }
        }
    }
}
