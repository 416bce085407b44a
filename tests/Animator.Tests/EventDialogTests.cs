/*
 * Drives the editor's event dialogs end to end. Each test builds the main form, puts shapes on the
 * first layer of the current map and selects the last one, then opens a dialog from the Events
 * menu or by reopening the newest timeline bar. It sets the dialog's private controls through
 * reflection and checks what the shape has stored. Canvas, AddEvent, Reopen and Stored all work on
 * the global map context and the one form, so Canvas must run before AddEvent, and results are
 * read through Stored only after the dialog has closed. Message boxes are answered OK by a handler
 * that each test instance installs and clears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Animator.MediaDrawEditor;
using Animator.MediaDrawEditor.GlobalEditors;
using Animator.MediaDrawEditor.GlobalEditors.UserControls;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.DrawTracks;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.TrackItems;
using Xunit;
using static Animator.Tests.EditorWindowTests;

namespace Animator.Tests
{
    /// <summary>
    /// Implements IDisposable because xUnit builds a new instance for each test and disposes it
    /// afterwards, so the static message box handler lives for exactly one test.
    /// </summary>
    public class EventDialogTests : IDisposable
    {
        // Adding an event draws the frame, which tells the refusal of an event without its guide.
        public EventDialogTests() => XtraMessageBox.ShowHandler = text => DialogResult.OK;

        /// <summary>
        /// Clearing the static handler stops one test's OK answer, or the recording handler set by
        /// the polygon guide test, from reaching tests in other classes.
        /// </summary>
        public void Dispose() => XtraMessageBox.ShowHandler = null;

        /// <summary>
        /// Reads a private instance field by its exact name. A wrong name makes GetField return
        /// null, and the call then throws NullReferenceException; a wrong T throws
        /// InvalidCastException.
        /// </summary>
        static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Copies the combo's entries into an array so that xUnit compares them element by element
        /// with the expected labels.
        /// </summary>
        static object[] Items(ComboBoxEdit combo) => combo.Properties.Items.ToArray();

        // The canvas's layer with the shapes added and the last one selected, as the window has it.
        static Layer Canvas(out int oid, params BaseShape[] shapes)
        {
            // Always the first layer of the current cad. The expected guide labels in the tests
            // below begin with "Canvas", which is this layer's name.
            Layer layer = MapContext.Current.Cad.Layers[0];
            // oid ends as the id of the last shape added, which is the shape the events attach to.
            // With no shapes given, it stays 0.
            oid = 0;
            foreach (BaseShape shape in shapes)
                oid = layer.AddShape(shape);
            // The dialogs opened next attach their event to this selected shape, which is why
            // Stored can read the event back by oid.
            MapContext.ActiveMap.Selection.Add(layer, oid);
            return layer;
        }

        /// <summary>
        /// Three points shared by the polygon guides and animation paths. Each call builds a new
        /// Vector, so no two shapes share one point list.
        /// </summary>
        static Vector Triangle() => new Vector(4) { new PointReal(0, 0), new PointReal(9, 0), new PointReal(0, 9) };

        // Adds the event through the Events menu, acting on its dialog.
        static void AddEvent<T>(MainForm form, string group, string caption, Action<T> act) where T : Form
        {
            // Matches the top menu by its text, mnemonic ampersand included. Single throws if the
            // caption is missing or appears twice.
            var events = (ToolStripMenuItem)form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "E&vents");
            // The group is found by the submenu item's Name through the string indexer, but the
            // entry is matched by its Text. A missing group yields null, and the next member
            // access throws.
            ToolStripItem item = ((ToolStripMenuItem)events.DropDownItems[group]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == caption);
            // The click is passed without being invoked, so Drive can run it together with the
            // action on the dialog of type T.
            Drive(item.PerformClick, act);
        }

        // Opens the last event bar again, as a double click does.
        static void Reopen<T>(MainForm form, Action<T> act) where T : Form
        {
            // Single requires the form to hold exactly one timeline track control.
            var tracks = All(form).OfType<DrawTrackControl>().Single();
            // Source.Last() is the newest bar, so Reopen always edits the event added or edited
            // most recently.
            Drive(() => tracks.OnTrackitemDblClick(tracks.Source.Last(), 0), act);
        }

        /// <summary>
        /// Reloads the shape's events from the layer each time, so assertions see what was saved
        /// rather than the dialog's object. The newest event is last, and a wrong T throws
        /// InvalidCastException.
        /// </summary>
        static T Stored<T>(Layer layer, int oid) where T : EventBase => (T)AnimatorTrackItem.LoadShapeEvents(layer, oid).Last();

        [Fact]
        public void ChangePropertyShowsTheEditorOfThePickedPropertyAndStoresItsValueInTheDialogsFormat()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                // The rectangle is the only shape, so oid names it.
                Layer layer = Canvas(out int oid, Rect(0, 0, 10, 10));
                // The grid is turned on here so the dialog can be seen turning it off while it is
                // open, and the window can be seen restoring it afterwards.
                Globals.Preferences.GridInfo.ShowGrid = true;
                // Picks the property and gives its editor the value.
                Action<Frm_EventChangeProperty> pick<TEditor>(string property, Action<TEditor> set) => dialog =>
                {
                    Assert.False(Globals.Preferences.GridInfo.ShowGrid);
                    var list = Get<ListBoxControl>(dialog, "listBoxControl1");
                    // Selecting a list item swaps the editor shown in panelControl1. The Single
                    // lookup that follows therefore finds only the editor for this property.
                    list.SelectedItem = list.Items.Cast<Frm_EventChangeProperty.ChangePropertyItem>().Single(i => i.Property == property);
                    set(Get<PanelControl>(dialog, "panelControl1").Controls.OfType<TEditor>().Single());
                    Get<TextEdit>(dialog, "textEditDelay").EditValue = 1.5;
                    Press(dialog, DialogResult.OK);
                };
                // Red entered in the colour editor is stored as the text of its ARGB integer, as
                // the next assertion shows.
                AddEvent(form, "Shape", "Change Property", pick<UserControl_Color>("GridColor", c => c.EnterControl(Color.Red)));
                Assert.Equal(Color.Red.ToArgb().ToString(), Stored<EventChangeProperty>(layer, oid).PropertyValue);
                Assert.Equal(1.5, Stored<EventChangeProperty>(layer, oid).Delay);
                // The grid is shown again once the dialog has closed.
                Assert.True(Globals.Preferences.GridInfo.ShowGrid);
                Reopen<Frm_EventChangeProperty>(form, dialog =>
                {
                    // Reopening loads the stored text back into the colour editor.
                    Assert.Equal(Color.Red.ToArgb(), Get<PanelControl>(dialog, "panelControl1").Controls.OfType<UserControl_Color>().Single().Color.ToArgb());
                    // The pick helper is called directly on the reopened dialog to switch the same
                    // event to another property.
                    pick<UserControl_LineStyle>("PenLineStyle", c => c.EnterControl(LineStyle.Dash))(dialog);
                });
                // Enum values are stored as the text of their integer value.
                Assert.Equal(((int)LineStyle.Dash).ToString(), Stored<EventChangeProperty>(layer, oid).PropertyValue);
                // Booleans are stored as the text "True" or "False".
                Reopen(form, pick<UserControl_BooleanEditor>("IsGridVisible", c => c.EnterControl("", true)));
                Assert.Equal("True", Stored<EventChangeProperty>(layer, oid).PropertyValue);
                Reopen(form, pick<UserControl_ChangeText>("ChangeText", c => c.EnterControl("hello")));
                var stored = Stored<EventChangeProperty>(layer, oid);
                // Both name and value come from the last pick and replace the earlier ones on the
                // same event.
                Assert.Equal(new[] { "ChangeText", "hello" }, new[] { stored.PropertyName, stored.PropertyValue });
                // Cancel keeps the old value, though another pick has cleared it in the dialog.
                Reopen<Frm_EventChangeProperty>(form, dialog =>
                {
                    Get<ListBoxControl>(dialog, "listBoxControl1").SelectedIndex = 3;
                    Press(dialog, DialogResult.Cancel);
                });
                // The bar's event is saved again with its shape's other events.
                Assert.Equal("hello", ((EventChangeProperty)All(form).OfType<DrawTrackControl>().Single().Source.Last().Event).PropertyValue);
                // Reopening edits the one event in place; none of the three reopens or the cancel
                // added a second event.
                Assert.Single(AnimatorTrackItem.LoadShapeEvents(layer, oid));
            }
        }

        [Fact]
        public void ClipRegionListsThePolygonAndEllipseGuidesAndStoresTheChoiceTimingAndEasing()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                // Only the polygon and ellipse guides should be listed. The area guide is there to
                // be left out, and the rectangle, added last, is the selected shape.
                Layer layer = Canvas(out int oid, new MediaPolygonGuideShape(Triangle()), new MediaEllipseGuideShape(),
                    new MediaAreaGuideShape(new PointReal(0, 0), new PointReal(5, 5)), Rect(0, 0, 10, 10));
                AddEvent<Frm_EventClipRegion>(form, "Shape", "Clip Region", dialog =>
                {
                    var shapes = Get<ComboBoxEdit>(dialog, "cbxShapes");
                    // Each label joins the layer name and the guide's name with a comma, and this
                    // is the same form the event keeps in ClippingShapeName.
                    Assert.Equal(new[] { "Canvas,PolygonGuide1", "Canvas,EllipseGuide1" }, Items(shapes));
                    shapes.SelectedIndex = 1;
                    Get<TextEdit>(dialog, "txtBeginTime").EditValue = 2.5;
                    // The fraction in 1000.25 checks that the end time is not rounded.
                    Get<TextEdit>(dialog, "txtEndTime").EditValue = 1000.25;
                    // The easing combo's index equals the EasingFunction value, so casting the
                    // enum picks Bounce.
                    Get<UserControl_Easing>(dialog, "UserControl_Easing1").Controls.OfType<ComboBox>().Single().SelectedIndex = (int)EasingFunction.Bounce;
                    Press(dialog, DialogResult.OK);
                });
                var ev = Stored<EventClipRegion>(layer, oid);
                Assert.Equal("Canvas,EllipseGuide1", ev.ClippingShapeName);
                // The begin box becomes Delay and the end box becomes Duration exactly as entered:
                // 2.5 and 1000.25, not 1000.25 minus 2.5.
                Assert.Equal(new[] { 2.5, 1000.25 }, new[] { ev.Delay, ev.Duration });
                Assert.Equal(EasingFunction.Bounce, ev.EasingFunction);
            }
        }

        [Fact]
        public void ParticleStarFieldListsTheAreaGuidesAndStoresColoursFromTheColourDialogAndItsSettings()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                // Two area guides with the same corners, a polygon guide between them that must
                // not be listed, and the rectangle to select last.
                Layer layer = Canvas(out int oid, new MediaAreaGuideShape(new PointReal(0, 0), new PointReal(5, 5)),
                    new MediaPolygonGuideShape(Triangle()), new MediaAreaGuideShape(new PointReal(0, 0), new PointReal(5, 5)), Rect(0, 0, 10, 10));
                AddEvent<Frm_EventParticleStarField>(form, "Particles", "StarField", dialog =>
                {
                    var zone = Get<ComboBoxEdit>(dialog, "cbZoneArea");
                    // Only area guides are listed. Here a backslash separates layer and guide,
                    // unlike the comma of the clip dialog and the dot of the transform dialog.
                    Assert.Equal(new[] { "Canvas\\AreaGuide1", "Canvas\\AreaGuide2" }, Items(zone));
                    zone.SelectedIndex = 1;
                    foreach (var (edit, color) in new[] { ("edInitColor1", Color.Red), ("edInitColor2", Color.Blue) })
                        Drive<Frm_ColorEditor>(((Button)Get<ColorEdit>(dialog, edit).Controls[0]).PerformClick, colors =>
                        {
                            colors.Controls.OfType<ColorEdit>().Single().Color = color;
                            // 128 becomes the alpha of the chosen colour, as the
                            // Color.FromArgb(128, ...) assertion after the dialog shows.
                            colors.Controls.OfType<SpinEdit>().Single().Value = 128;
                            Press(colors, DialogResult.OK);
                        });
                    // The X and Y limit boxes end up as the event's VelocityX and VelocityY: 7 and
                    // 3.
                    Get<SpinEdit>(dialog, "edLimitXmax").EditValue = 7;
                    Get<SpinEdit>(dialog, "edLimitXmin").EditValue = 3;
                    Get<SpinEdit>(dialog, "sedRunAheadMilliseconds").Value = 500;
                    Get<ComboBoxEdit>(dialog, "cbParticleType").SelectedIndex = (int)ParticleType.Star;
                    // Index 2 picks a composite operation other than the default source-over.
                    Get<ComboBoxEdit>(dialog, "cbBackgroundCompositeOperation").SelectedIndex = 2;
                    Press(dialog, DialogResult.OK);
                });
                var ev = Stored<EventParticleStarField>(layer, oid);
                // Comparing ToArgb values includes alpha and ignores the colour's name, which
                // Color equality would also compare.
                Assert.Equal(new[] { Color.FromArgb(128, Color.Red).ToArgb(), Color.FromArgb(128, Color.Blue).ToArgb() }, new[] { ev.ColorInit1.ToArgb(), ev.ColorInit2.ToArgb() });
                Assert.Equal(new[] { 7, 3, 500 }, new[] { ev.VelocityX, ev.VelocityY, ev.RunAhead });
                Assert.Equal("Canvas\\AreaGuide2", ev.ZoneAreaGuide);
                Assert.Equal(ParticleType.Star, ev.ParticleType);
                Assert.NotEqual("source-over", ev.CompositeOperation);
            }
        }

        [Fact]
        public void TransformToAreaGuideListsGuidesAndPathsStoresTheChoicesAndApplyMoveEnablesTheMoveGroup()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                // An area guide, an animation path, a polygon guide that neither list should take,
                // and the rectangle, selected last.
                Layer layer = Canvas(out int oid, new MediaAreaGuideShape(new PointReal(0, 0), new PointReal(5, 5)),
                    new MediaAnimationPathShape(Triangle()), new MediaPolygonGuideShape(Triangle()), Rect(0, 0, 10, 10));
                AddEvent<Frm_EventTransformToAreaGuide>(form, "Shape", "Transform to Area Guide", dialog =>
                {
                    // Labels in these combos put a dot between layer and shape name.
                    Assert.Equal(new[] { "Canvas.AreaGuide1" }, Items(Get<ComboBoxEdit>(dialog, "cmbAreaGuide")));
                    Assert.Equal(new[] { "Canvas.AnimationPath1" }, Items(Get<ComboBoxEdit>(dialog, "cmbAnimationPath")));
                    Get<ComboBoxEdit>(dialog, "cmbAreaGuide").SelectedIndex = 0;
                    Get<ComboBoxEdit>(dialog, "cmbAnimationPath").SelectedIndex = 0;
                    // Unchecking Apply move disables the Move group at once, while the dialog is
                    // still open.
                    Get<CheckEdit>(dialog, "chkApplyMove").Checked = false;
                    Assert.False(Get<LayoutControlGroup>(dialog, "layoutGroupMove").Enabled);
                    Get<CheckEdit>(dialog, "chkApplyScale").Checked = false;
                    // Apply rotate is left as the dialog set it, and the assertion after OK reads
                    // it as true.
                    Get<CheckEdit>(dialog, "chkFollowPath").Checked = true;
                    Get<ComboBoxEdit>(dialog, "cmbAnimationType").SelectedIndex = 1;
                    Press(dialog, DialogResult.OK);
                });
                var ev = Stored<EventTransformToAreaGuide>(layer, oid);
                Assert.Equal(new[] { "Canvas.AreaGuide1", "Canvas.AnimationPath1" }, new[] { ev.AreaGuide, ev.AnimationPath });
                Assert.Equal(new[] { false, false, true, true }, new[] { ev.ApplyMove, ev.ApplyScale, ev.ApplyRotate, ev.FollowPath });
                // Index 1 of the type combo maps directly to AnimationType value 1.
                Assert.Equal((AnimationType)1, ev.AnimationType);
                // Opened with Apply move off, the Move group starts disabled.
                Reopen<Frm_EventTransformToAreaGuide>(form, dialog =>
                {
                    Assert.False(Get<LayoutControlGroup>(dialog, "layoutGroupMove").Enabled);
                    Press(dialog, DialogResult.Cancel);
                });
            }
        }

        [Fact]
        public void TransformToPolygonGuideListsThePolygonGuidesStoresTheChosenOneAndTheWindowTellsWhenTheEventCannotFindIt()
        {
            var shown = new List<string>();
            // Replaces the constructor's handler with one that records every message, so the text
            // the frame raises can be checked.
            XtraMessageBox.ShowHandler = text => { shown.Add(text); return DialogResult.OK; };
            using (MainForm form = Program.CreateMainForm())
            {
                // An ellipse guide that must not be listed, a polygon guide, and the rectangle,
                // selected last.
                Layer layer = Canvas(out int oid, new MediaEllipseGuideShape(), new MediaPolygonGuideShape(Triangle()), Rect(0, 0, 10, 10));
                object[] items = null;
                AddEvent<Frm_EventTransformToPolygonGuide>(form, "Shape", "Transform to Polygon Guide", dialog =>
                {
                    var guides = Get<ComboBoxEdit>(dialog, "comboBoxEdit_Guide");
                    // The entries are kept outside the dialog action so the stored value can be
                    // compared with the exact label.
                    items = Items(guides);
                    guides.SelectedIndex = 0;
                    Get<TextEdit>(dialog, "textEdit_Start").EditValue = 0.5;
                    Press(dialog, DialogResult.OK);
                });
                Assert.Single(items);
                // The event stores the chosen combo entry unchanged.
                Assert.Equal(items[0], Stored<EventTransformToPolygonGuide>(layer, oid).PolygonGuide);
                Assert.Equal(0.5, Stored<EventTransformToPolygonGuide>(layer, oid).Delay);
                // The label the dialog stores for the guide is one the event's lookup doesn't take
                // here: the frame at a time inside the event tells so and the window stays.
                MapContext.ActiveMap.TimelineRuler.CurrentTimeline = TimeSpan.FromSeconds(1);
                // Single also proves the message appeared exactly once.
                Assert.StartsWith("Polygon guide shape not found", shown.Single());
            }
        }

        [Fact]
        public void WithNoGuideOnTheCanvasEachListIsEmptyAndOKStoresAnEmptyChoice()
        {
            // Each tuple holds the menu group, the caption, the private names of the dialog's
            // guide combos, and the event properties those combos fill, in matching order.
            var dialogs = new[]
            {
                ("Shape", "Clip Region", new[] { "cbxShapes" }, new[] { "ClippingShapeName" }),
                ("Particles", "StarField", new[] { "cbZoneArea" }, new[] { "ZoneAreaGuide" }),
                ("Shape", "Transform to Area Guide", new[] { "cmbAreaGuide", "cmbAnimationPath" }, new[] { "AreaGuide", "AnimationPath" }),
                ("Shape", "Transform to Polygon Guide", new[] { "comboBoxEdit_Guide" }, new[] { "PolygonGuide" }),
            };
            using (MainForm form = Program.CreateMainForm())
            {
                // Only a rectangle is on the canvas, so no guide list has anything to offer.
                Layer layer = Canvas(out int oid, Rect(0, 0, 10, 10));
                foreach (var (group, caption, lists, choices) in dialogs)
                {
                    // AddEvent<Form> accepts whichever dialog class the entry opens.
                    AddEvent<Form>(form, group, caption, dialog =>
                    {
                        Assert.All(lists, list => Assert.Empty(Items(Get<ComboBoxEdit>(dialog, list))));
                        Press(dialog, DialogResult.OK);
                    });
                    // Each pass adds a new event to the same shape, so the last one loaded is the
                    // one just created.
                    EventBase ev = AnimatorTrackItem.LoadShapeEvents(layer, oid).Last();
                    // Properties are read by name through reflection and must equal the empty
                    // string.
                    Assert.All(choices, choice => Assert.Equal("", ev.GetType().GetProperty(choice).GetValue(ev)));
                }
            }
        }

        [Fact]
        public void GaussianBlurOpensItsStartAndEndParametersForEditingInItsGrid()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                // An image shape, which is the only shape and so the selected one.
                Layer layer = Canvas(out int oid, new MediaImageShape());
                AddEvent<Form>(form, "Shape", "Gaussian Blur", dialog =>
                {
                    PropertyGrid grid = All(dialog).OfType<PropertyGrid>().Single();
                    GridItem root = grid.SelectedGridItem;
                    // Walking Parent up from the selected row reaches the grid's root, whichever
                    // row happens to be selected.
                    while (root.Parent != null)
                        root = root.Parent;
                    // Property rows are two levels below the root: its children are categories,
                    // and their children are properties. ToDictionary throws if a label appears
                    // twice.
                    var rows = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).ToDictionary(r => r.Label);
                    foreach (var (name, radius) in new[] { ("ParamsStart", 2), ("ParamsEnd", 8) })
                    {
                        // Radius is a sub-row under each parameters row.
                        GridItem row = rows[name].GridItems.Cast<GridItem>().Single(r => r.Label == "Radius");
                        Assert.False(row.PropertyDescriptor.IsReadOnly);
                        // SetValue gets the parameters object itself as the component, so the
                        // change lands on the event's ParamsStart or ParamsEnd.
                        row.PropertyDescriptor.SetValue(rows[name].Value, radius);
                    }
                    Press(dialog, DialogResult.OK);
                });
                var blur = Stored<EventImageGaussianBlur>(layer, oid);
                Assert.Equal(new[] { 2, 8 }, new[] { blur.ParamsStart.Radius, blur.ParamsEnd.Radius });
            }
        }

        [Fact]
        public void AnEventWithoutADialogIsEditedInAPropertyGridAndStoredOnOKOnly()
        {
            using (MainForm form = Program.CreateMainForm())
            {
                Layer layer = Canvas(out int oid, Rect(0, 0, 10, 10));
                // Animate through its adapter, whose rows name the event's settings.
                var edits = new Dictionary<string, string> { { "StartTime", "1.5" }, { "EndTime", "4" }, { "AnimationPath", "P" },
                    { "AnimationKind", AnimationType.UseObjectAsFirstAnimatePoint.ToString() }, { "Reverse", "True" }, { "AutoShowObject", "True" }, { "FollowPathAngle", "True" } };
                AddEvent<Form>(form, "Shape", "Animate", dialog =>
                {
                    PropertyGrid grid = All(dialog).OfType<PropertyGrid>().Single();
                    // The grid shows an adapter, not the event, and the adapter's rows are the
                    // names in edits.
                    Assert.IsType<Animator.MediaDrawEditor.Support.EventAnimateAdapter>(grid.SelectedObject);
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null)
                        root = root.Parent;
                    var rows = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).ToDictionary(r => r.Label);
                    foreach (var edit in edits)
                        rows[edit.Key].PropertyDescriptor.SetValue(grid.SelectedObject, rows[edit.Key].PropertyDescriptor.Converter.ConvertFromInvariantString(edit.Value));
                    Press(dialog, DialogResult.OK);
                });
                AddEvent<Form>(form, "Shape", "Show", dialog =>
                {
                    // For Show, the grid edits the event object directly.
                    var show = (EventShow)All(dialog).OfType<PropertyGrid>().Single().SelectedObject;
                    show.Delay = 40;
                    Press(dialog, DialogResult.OK);
                });
                // Reopen targets the Show bar because it is the newest.
                Reopen<Form>(form, dialog =>
                {
                    // The reopened dialog shows the stored Delay of 40.
                    Assert.Equal(40, ((EventBase)All(dialog).OfType<PropertyGrid>().Single().SelectedObject).Delay);
                    ((EventBase)All(dialog).OfType<PropertyGrid>().Single().SelectedObject).Delay = 80;
                    // The 80 set before Cancel must not reach storage.
                    Press(dialog, DialogResult.Cancel);
                });
                List<EventBase> events = AnimatorTrackItem.LoadShapeEvents(layer, oid);
                // Two events in the order they were added, since Cancel added none.
                Assert.Equal(new[] { typeof(EventAnimate), typeof(EventShow) }, events.Select(e => e.GetType()));
                var animate = (EventAnimate)events[0];
                // StartTime and EndTime land in t1 and t2, and "P" lands in AnimationPath. This
                // shows how the adapter's rows map onto the event's fields.
                Assert.Equal(new object[] { 1.5, 4.0, "P", AnimationType.UseObjectAsFirstAnimatePoint, true, true, true },
                    new object[] { animate.t1, animate.t2, animate.AnimationPath, animate.AnimationType, animate.Reverse, animate.AutoShowObject, animate.FollowPathAngle });
                Assert.Equal(40, events[1].Delay);
                // The bars read delays 0 and 40: Animate kept its default, and Show kept its saved
                // value, not the cancelled 80.
                Assert.Equal(new[] { 0.0, 40 }, All(form).OfType<DrawTrackControl>().Single().Source.Select(t => t.Event.Delay));
            }
        }
    }
}
