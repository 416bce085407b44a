/*
 * Drives the main form's vertical property grid the way a user does. Mouse-downs on the active
 * canvas select a shape, clicks at computed row positions open editors, and reflection raises
 * protected click and commit handlers. The tests check which rows each kind of shape shows and
 * that edits reach the stored shape and raise CanvasChanged. They also cover brush styles saved
 * and loaded from a file, renaming with a duplicate refused, picking a member of a group, making a
 * group with Draw Group, and the editors' extra buttons. Global state is swapped, then restored in
 * finally blocks: the message box handler and the media path preference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Animator.MediaDrawEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.Shapes;
using Xunit;
using static Animator.Tests.EditorWindowTests;

namespace Animator.Tests
{
    public class ShapeGridTests
    {
        /// <summary>
        /// The form is expected to hold exactly one grid among its direct controls; Single throws
        /// otherwise.
        /// </summary>
        static VGridControl Grid(MainForm form) => form.Controls.OfType<VGridControl>().Single();

        /// <summary>
        /// Flattens the rows depth first, each category row followed by its children, which is the
        /// order the rows are laid out on screen.
        /// </summary>
        static IEnumerable<BaseRow> Shown(VGridRows rows) =>
            rows.SelectMany(r => new[] { r }.Concat(r is CategoryRow c ? Shown(c.ChildRows) : new BaseRow[0]));

        /// <summary>
        /// Only editor rows are kept, so category rows add no field names.
        /// </summary>
        static string[] Fields(MainForm form) => Shown(Grid(form).Rows).OfType<EditorRow>().Select(r => r.Properties.FieldName).ToArray();

        /// <summary>
        /// First throws when no shown row has the field.
        /// </summary>
        static BaseRow Row(MainForm form, string field) => Shown(Grid(form).Rows).First(r => r.Properties.FieldName == field);

        /// <summary>Clicks the row's value as the user does; returns the editor opened (null for a check box).</summary>
        static BaseEdit Open(MainForm form, string field)
        {
            VGridControl grid = Grid(form);
            // The row's position is its count in the flattened list before the first row with this
            // field.
            int index = Shown(grid.Rows).TakeWhile(r => r.Properties.FieldName != field).Count();
            // Each row is taken as font height plus 6 pixels tall, with the value column at the
            // right. For example, index 2 with a 13-pixel font is clicked at y = 2 × 19 + 3 = 41,
            // 20 pixels from the right edge.
            Mouse(grid, "Down", new Point(grid.Width - 20, index * (grid.Font.Height + 6) + 3));
            // A check box row toggles in place and opens no editor, so this returns null;
            // SingleOrDefault throws if more than one editor is open.
            return grid.Controls.OfType<BaseEdit>().SingleOrDefault();
        }

        /// <summary>
        /// On a check box row Open returns null, so setting EditValue throws.
        /// </summary>
        static void Edit(MainForm form, string field, object value) => Open(form, field).EditValue = value;

        /// <summary>Clicks the editor's extra button.</summary>
        static void Press(BaseEdit edit)
        {
            // The extra button is taken to be the editor's last child button.
            Button button = edit.Controls.OfType<Button>().Last();
            // OnClick is protected on Control, so it is invoked by reflection to raise Click as a
            // real click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        }

        static void Select(double x, double y)
        {
            DrawEditorControl canvas = MapContext.ActiveMap;
            // The map position is turned into a control point by the canvas's Grapher before the
            // mouse-down.
            Mouse(canvas, "Down", canvas.Grapher.RealToPoint(new PointReal(x, y)));
        }

        [Fact]
        public void SelectingAShapeFillsTheGridWithTheRowsOfItsKind()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.ActiveMap;
                // A rectangle, a text, an image and an area guide placed side by side, so each can
                // be clicked on its own.
                canvas.AddShape("Canvas", Rect(10, 10, 100, 100));
                canvas.AddShape("Canvas", new MediaTextExShape { Text = "Hi", Width = 80, Height = 40, Points = { [0] = new PointReal(200, 100) } });
                canvas.AddShape("Canvas", new MediaImageShape(new PointReal(300, 10), new PointReal(400, 100), "a.png"));
                canvas.AddShape("Canvas", new MediaAreaGuideShape(new PointReal(450, 10), new PointReal(550, 100)));
                string[] common = { "Name", "Visible", "OutlineEffect", "DropShadowVisible", "DropShadowTransparency", "GlowVisible", "GlowThickness2" };
                Select(50, 50);
                // Assert.Subset takes the shown fields as the superset, so every listed row must
                // appear; other rows may also be shown.
                Assert.Subset(new HashSet<string>(Fields(form)), new HashSet<string>(common.Concat(new[] { "Radius", "Rotangle", "PenColor", "Text", "InsideTextGlowVisible" })));
                // Oid 1 is the first shape added, the rectangle.
                Assert.Equal(canvas.Data.Layers[0].LoadShape(1).Name, Row(form, "Name").Properties.Value);
                Select(240, 80);
                Assert.Subset(new HashSet<string>(Fields(form)), new HashSet<string>(common.Concat(new[] { "Text", "FontHeight", "Alignment", "FormatFlags_NoClip" })));
                Assert.DoesNotContain("Radius", Fields(form));
                Assert.Equal("Hi", Row(form, "Text").Properties.Value);
                Select(350, 50);
                Assert.Subset(new HashSet<string>(Fields(form)), new HashSet<string>(common.Concat(new[] { "ImageName", "ImageUrl", "Opacity", "ChromaType" })));
                Assert.DoesNotContain("PenColor", Fields(form));
                Select(500, 50);
                // The area guide shows exactly these three rows, in this order.
                Assert.Equal(new[] { "Name", "Rotangle", "Visible" }, Fields(form));
                Select(600, 400);
                // A click on empty canvas clears the grid.
                Assert.Empty(Grid(form).Rows);
            }
        }

        [Fact]
        public void EditingARowWritesItsPropertyToTheStoredShapeAndRepaintsTheCanvas()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.ActiveMap;
                Layer layer = canvas.Data.Layers[0];
                int rect = canvas.AddShape("Canvas", Rect(10, 10, 100, 100));
                int text = canvas.AddShape("Canvas", new MediaTextExShape { Text = "Hi", Width = 80, Height = 40, FormatFlags = StringFormatFlags.NoWrap, Points = { [0] = new PointReal(200, 100) } });
                int changes = 0;
                canvas.CanvasChanged += (s, e) => changes++;
                Select(50, 50);
                Edit(form, "PenColor", Color.Blue);
                Edit(form, "DropShadowColor", Color.FromArgb(255, 10, 20, 30));
                // Transparency replaces the alpha of the colour just set: 255 becomes 128 while
                // 10, 20, 30 are kept.
                Edit(form, "DropShadowTransparency", 128m);
                MediaRoundRectangleShape stored = (MediaRoundRectangleShape)layer.LoadShape(rect);
                Assert.Equal(Color.Blue.ToArgb(), stored.PenStyle.Color.ToArgb());
                Assert.Equal(Color.FromArgb(128, 10, 20, 30).ToArgb(), stored.DropShadow.Color.ToArgb());
                // One CanvasChanged per edited row.
                Assert.Equal(3, changes);
                Select(240, 80);
                Edit(form, "Alignment", "Center");
                // Opening the check box row toggles it, so NoClip is added to the NoWrap already
                // set.
                Open(form, "FormatFlags_NoClip");
                MediaTextExShape storedText = (MediaTextExShape)layer.LoadShape(text);
                Assert.Equal(StringAlignment.Center, storedText.Alignment);
                Assert.Equal(StringFormatFlags.NoWrap | StringFormatFlags.NoClip, storedText.FormatFlags);
                // Two more changes, for the alignment and the toggle.
                Assert.Equal(5, changes);
            }
        }

        [Fact]
        public void TheGridShowsAndEditsTheShapeAsAMoveAndLoadedBrushStylesLeftIt()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bst");
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.ActiveMap;
                Layer layer = canvas.Data.Layers[0];
                canvas.AddShape("Canvas", Rect(10, 10, 100, 100, Color.Blue));
                int b = canvas.AddShape("Canvas", Rect(200, 10, 300, 100));
                Select(50, 50);
                // The blue rectangle's brush styles are saved and then loaded onto the second,
                // default rectangle.
                form.SaveBrushStyles(file);
                Select(250, 50);
                form.LoadBrushStyles(file);
                Assert.Equal(Color.Blue.ToArgb(), ((Color)Row(form, "Color").Properties.Value).ToArgb());
                // The drag moves b by about 50 to the right, and the Bounds row must follow the
                // stored shape.
                Drag(canvas, At(canvas, 250, 50), At(canvas, 300, 80));
                Assert.Equal(layer.LoadShape(b).Bounds.ToString(), Row(form, "Bounds").Properties.Value);
                Edit(form, "PenThickness", "3");
                // Closing the editor commits the typed thickness.
                Grid(form).CloseEditor();
                BaseShape stored = layer.LoadShape(b);
                // Moved by about 50 from 200, not put back.
                Assert.Equal(new[] { 250.0, 3 }, new[] { Math.Round(stored.Points.Bounds.Xmin), stored.PenStyle.Thickness });
                // The write after the move keeps both the new position and the loaded blue brush.
                Assert.Equal(Color.Blue.ToArgb(), stored.BrushStyle.Color.ToArgb());
            }
            File.Delete(file);
        }

        [Fact]
        public void TheNameRowRenamesTheShapeInTheClipAndRefusesANameInUse()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                Layer layer = MapContext.ActiveMap.Data.Layers[0];
                int a = MapContext.ActiveMap.AddShape("Canvas", Rect(10, 10, 100, 100));
                MapContext.ActiveMap.AddShape("Canvas", Rect(200, 10, 300, 100));
                string shown = null;
                // The handler records the message text and returns OK, so no dialog waits for a
                // user.
                XtraMessageBox.ShowHandler = text => { shown = text; return DialogResult.OK; };
                try
                {
                    Select(50, 50);
                    Edit(form, "Name", "Box");
                    Assert.Equal("Box", layer.LoadShape(a).Name);
                    Select(250, 50);
                    string name = (string)Row(form, "Name").Properties.Value;
                    // "BOX" differs from "Box" only in case and is refused: the message names it,
                    // both stored names stay, and the row goes back to the old name.
                    Edit(form, "Name", "BOX");
                    Assert.Contains("BOX", shown);
                    Assert.Equal(new[] { "Box", name }, new[] { 1, 2 }.Select(oid => layer.LoadShape(oid).Name));
                    Assert.Equal(name, Row(form, "Name").Properties.Value);
                }
                finally
                {
                    // Reset so other tests see the message box's own handling again.
                    XtraMessageBox.ShowHandler = null;
                }
            }
        }

        [Fact]
        public void TheGroupsMemberComboShowsItsMembersAndChoosingOneShowsAndEditsThatMember()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                Layer layer = MapContext.ActiveMap.Data.Layers[0];
                MediaGroupShape group = new MediaGroupShape { Shapes = { Rect(10, 10, 100, 100), new MediaTextExShape { Text = "Hi", Width = 80, Height = 40, Points = { [0] = new PointReal(200, 100) } } } };
                // The group's bounds are computed from its members before it is added.
                group.UpdateBounds();
                int oid = MapContext.ActiveMap.AddShape("Canvas", group);
                Select(50, 50);
                var members = (RepositoryItemComboBox)Row(form, "Shape").Properties.RowEdit;
                // Members are listed as type name and index within the group.
                Assert.Equal(new[] { "MediaRoundRectangleShape (0)", "MediaTextExShape (1)" }, members.Items.Cast<string>());
                ComboBox list = Open(form, "Shape").Controls.OfType<ComboBox>().Single();
                list.SelectedIndex = 1;
                // SelectedIndex alone does not commit; the protected commit handler is invoked as
                // a user's choice would raise it.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                Assert.Contains("FontHeight", Fields(form));
                // The grid now shows the member's rows, and the group's own Shape row is gone.
                Assert.DoesNotContain("Shape", Fields(form));
                Edit(form, "FontHeight", 30.0);
                Assert.Equal(30f, ((MediaTextExShape)((GroupShape)layer.LoadShape(oid)).Shapes[1]).FontHeightInPoints);
                // The member edited after a move is the moved group's.
                Drag(MapContext.ActiveMap, At(MapContext.ActiveMap, 50, 50), At(MapContext.ActiveMap, 150, 50));
                Edit(form, "FontHeight", 20.0);
                group = (MediaGroupShape)layer.LoadShape(oid);
                // After a 100 drag the first member, which began at 10, sits near 110, and the
                // font edit landed on the moved group.
                Assert.InRange(group.Shapes[0].Points.Bounds.Xmin, 105, 115);
                Assert.Equal(20f, ((MediaTextExShape)group.Shapes[1]).FontHeightInPoints);
            }
        }

        [Fact]
        public void DrawGroupMakesAGroupOfTheSelectedShapesThatShowsIsSelectedByAClickAndListsThemInTheMemberCombo()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                DrawEditorControl canvas = MapContext.ActiveMap;
                int a = canvas.AddShape("Canvas", Rect(10, 10, 100, 100)), b = canvas.AddShape("Canvas", new MediaEllipseShape { Points = { [0] = new PointReal(200, 200), [1] = new PointReal(300, 300) } });
                Layer layer = canvas.Data.Layers[0];
                // b and a are selected together before the Group command.
                EditorWindowTests.Select(canvas, layer, b, a);
                Click(form, "&Draw", "Group");
                // The drag is made on empty canvas, away from both shapes.
                Drag(canvas, At(canvas, 400, 400), At(canvas, 450, 450));
                // The group is taken to be the last row, and the two source rows are gone from the
                // layer.
                int group = layer.GetRowCount();
                Assert.True(layer.LoadShape(a) == null && layer.LoadShape(b) == null);
                var view = new Bitmap(canvas.Width, canvas.Height);
                canvas.DrawToBitmap(view, new Rectangle(Point.Empty, canvas.Size));
                // The rectangle still draws, now as part of the group.
                Assert.Equal(Color.Red.ToArgb(), view.GetPixel(At(canvas, 50, 50).X, At(canvas, 50, 50).Y).ToArgb());
                // 150,150 lies between the rectangle and the ellipse, inside the group's bounds
                // only, and selects the group.
                Select(150, 150);
                Assert.Equal(group, canvas.Selection.Single().SelectedOids.Single());
                var members = (RepositoryItemComboBox)Row(form, "Shape").Properties.RowEdit;
                Assert.Equal(new[] { "MediaRoundRectangleShape (0)", "MediaEllipseShape (1)" }, members.Items.Cast<string>());
            }
        }

        [Fact]
        public void TheEditorButtonsPickAColourFetchAnImageChooseAFileAndEndATextEdit()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            string media = TimelineGlobals.Preferences.MediaPath;
            // Images fetched for a shape are copied into the media path, so it is pointed at a
            // temporary folder and restored in finally.
            TimelineGlobals.Preferences.MediaPath = folder;
            Directory.CreateDirectory(folder);
            using (Bitmap png = new Bitmap(2, 2))
                png.Save(file);
            try
            {
                using (MainForm form = Program.CreateMainForm())
                {
                    // Shown, so an editor gets its buttons.
                    form.Show();
                    Layer layer = MapContext.ActiveMap.Data.Layers[0];
                    int rect = MapContext.ActiveMap.AddShape("Canvas", Rect(10, 10, 100, 100));
                    int image = MapContext.ActiveMap.AddShape("Canvas", new MediaImageShape(new PointReal(300, 10), new PointReal(400, 100), "a.png"));
                    Select(50, 50);
                    // In the colour dialog, green with 100 in the spin box gives green with alpha
                    // 100.
                    Drive<Animator.MediaDrawEditor.GlobalEditors.Frm_ColorEditor>(() => Press(Open(form, "PenColor")), d =>
                    {
                        d.Controls.OfType<ColorEdit>().Single().Color = Color.Green;
                        d.Controls.OfType<SpinEdit>().Single().Value = 100;
                        d.DialogResult = DialogResult.OK;
                    });
                    Assert.Equal(Color.FromArgb(100, Color.Green).ToArgb(), layer.LoadShape(rect).PenStyle.Color.ToArgb());
                    BaseEdit memo = Open(form, "Text");
                    memo.Controls.OfType<TextBox>().Single().Text = "One\nTwo";
                    // Pressing the memo's button ends the edit and writes the multi-line text.
                    Press(memo);
                    Assert.Equal("One\nTwo", MediaDrawUtils.GetTextExShape(layer.LoadShape(rect)).Text);
                    Select(350, 50);
                    BaseEdit name = Open(form, "ImageName");
                    name.EditValue = new Uri(file).AbsoluteUri;
                    // Given a file URI, the button copies the file byte for byte into the media
                    // folder and stores only its file name.
                    Press(name);
                    Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(file))));
                    Assert.Equal(Path.GetFileName(file), ((MediaImageShape)layer.LoadShape(image)).ImageName);
                    // The open-file dialog (Mono's own form): its file name box and Open button.
                    Drive<Form>(() => Press(Open(form, "ImageUrl")), d =>
                    {
                        // The dialog's editable name box is the combo box in DropDown style.
                        d.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        d.AcceptButton.PerformClick();
                    });
                    // The chosen path is stored as its file URI.
                    Assert.Equal(new Uri(file).AbsoluteUri, ((MediaImageShape)layer.LoadShape(image)).ImageUrl);
                }
            }
            finally
            {
                // Restored before the temporary folder and file are deleted.
                TimelineGlobals.Preferences.MediaPath = media;
                Directory.Delete(folder, true);
                File.Delete(file);
            }
        }
    }
}
