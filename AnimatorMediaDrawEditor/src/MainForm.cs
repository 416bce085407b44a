using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Animator.MediaDrawEditor.AccuDraw;
using Animator.MediaDrawEditor.GlobalEditors;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Icm.MediaGis.Core;
using Icm.MediaGis.WinForms.Actions;
using Animator.MediaDrawEditor.Support;
using VideoTimeline;
using VideoTimeline.MediaDraw.DrawTracks;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MemCad;
using VideoTimeline.TrackItems;
using VideoTimeline.TracksCore;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The editor's main window; its caption shows the application and the open document. The
    /// timeline (a TrackControl under its TimelineRuler) fills the bottom, with the event tracks
    /// of the edited clip's shapes above it, and the File menu creates, opens and saves the
    /// timeline document. The canvas of the animator clip being edited fills the top, between
    /// its layers list on the left and, on the right, the clip's frame at the ruler's current
    /// time. The Edit menu undoes and deletes on the canvas; the Draw menu adds a shape of each
    /// registered kind. MapContext.Current gives these parts to the editor's code.
    /// </summary>
    public class MainForm : Form
    {
        private const string TimelineFilter = "Timeline (*.vtl)|*.vtl";

        private string _ApplicationCaption = Strings.Animator;
        private string _ApplicationDocumentCaption = string.Empty;
        private TimelineRuler _TimelineRuler = new TimelineRuler();
        private TrackControl _TrackControl = new TrackControl();
        private DrawTimelineRuler _DrawTimelineRuler = new DrawTimelineRuler();
        private DrawTrackControl _DrawTrackControl = new DrawTrackControl();
        private PictureBox _AnimatorPreview = new PictureBox();
        private AnimatorTrackItem _AnimatorItem;
        private Track _AnimatorTrack;
        private DrawEditorControl _DrawEditorControl;
        private LayersControl _LayersControl;
        private VGridControl _ShapeGrid = new VGridControl();
        private ShapeEditor _ShapeEditor;
        private Layer _ShapeLayer;
        private int _ShapeOid;
        private BaseShape _Shape;
        private bool _StoringShape;

        public MainForm()
        {
            Size = new Size(1280, 800);
            StartPosition = FormStartPosition.CenterScreen;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = CreateMenu("&File", ("&New", NewDocument), ("&Open...", OpenDocument),
                ("&Save", () => SaveDocument(false)), ("Save &As...", () => SaveDocument(true)));
            menu.Items.Add(file);
            menu.Items.Add(CreateEditMenu());
            menu.Items.Add(CreateDrawMenu());
            AddShapeCommands(menu);
            menu.Items.Add(CreateEventsMenu());

            // The fill control is added first, so the ruler docks above it.
            Panel timeline = new Panel { Dock = DockStyle.Bottom, Height = 240 };
            _TrackControl.Dock = DockStyle.Fill;
            _TimelineRuler.Dock = DockStyle.Top;
            timeline.Controls.Add(_TrackControl);
            timeline.Controls.Add(_TimelineRuler);
            _TimelineRuler.TrackControl = _TrackControl;
            _TrackControl.MouseDown += TrackControl_MouseDown;
            // The view starts at time 0 and shows one minute.
            _TrackControl.Grapher.SetViewTo(new RectReal(0, -1, 60000, 0));

            // The events of the edited clip's shapes, one row each, above the timeline.
            Panel events = new Panel { Dock = DockStyle.Bottom, Height = 160 };
            _DrawTrackControl.Dock = DockStyle.Fill;
            _DrawTimelineRuler.Dock = DockStyle.Top;
            events.Controls.Add(_DrawTrackControl);
            events.Controls.Add(_DrawTimelineRuler);
            _DrawTimelineRuler.DrawTrackControl = _DrawTrackControl;
            _DrawTrackControl.TrackItemChanged += DrawTrackControl_TrackItemChanged;
            _DrawTrackControl.TrackItemDblClick += DrawTrackControl_TrackItemDblClick;
            _DrawTrackControl.MouseWheel += DrawTrackControl_MouseWheel;
            _DrawTrackControl.MouseMove += (s, e) => { if (!_DrawTrackControl.Focused) _DrawTrackControl.Focus(); };
            _DrawTrackControl.Grapher.SetViewTo(new RectReal(0, -1, 60000, 0));

            Controls.Add(events);
            Controls.Add(timeline);
            Controls.Add(menu);
            MainMenuStrip = menu;
            AddAnimatorPreview();
            AddCanvas();
            AddShapeGrid();
            AddDocumentCommands(menu, file);
            MapContext.Current = new MapContext(this, _DrawEditorControl, _LayersControl);
            NewDocument();
        }

        #region Menus

        /// <summary>
        /// A menu of the items given, each running its action when clicked.
        /// </summary>
        private static ToolStripMenuItem CreateMenu(string text, params (string Text, System.Action Click)[] items)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(text);
            foreach (var item in items)
            {
                System.Action click = item.Click;
                menu.DropDownItems.Add(item.Text, null, (s, e) => click());
            }
            return menu;
        }

        #endregion

        #region Captions

        public string ApplicationCaption
        {
            set { _ApplicationCaption = value; UpdateCaption(); }
        }

        public string ApplicationDocumentCaption
        {
            set { _ApplicationDocumentCaption = value; UpdateCaption(); }
        }

        private void UpdateCaption()
        {
            Text = string.IsNullOrEmpty(_ApplicationDocumentCaption)
                ? _ApplicationCaption
                : _ApplicationCaption + " - " + _ApplicationDocumentCaption;
        }

        #endregion

        #region Timeline document

        public void NewDocument()
        {
            TracksSource.New("Track 1");
            AnimatorTrackItem item = new AnimatorTrackItem("Animator 1", TimeSpan.Zero, TimeSpan.FromSeconds(10), 1);
            TracksSource.Tracks[0].AddTrackItem(item);
            EditAnimatorItem(TracksSource.Tracks[0], item);
        }

        public void OpenDocument(string fileName)
        {
            TracksSource.Open(fileName);
            EditFirstAnimatorItem();
        }

        public void SaveDocument(string fileName)
        {
            StoreAnimatorItem();
            TracksSource.Save(fileName);
            ShapeEditorHelpers.UpdateCaptions(false);
        }

        private void OpenDocument()
        {
            string fileName = AskFileName(new OpenFileDialog { Filter = TimelineFilter });
            if (fileName != null)
            {
                OpenDocument(fileName);
            }
        }

        /// <summary>
        /// A document without a file name is always saved as a new file.
        /// </summary>
        private void SaveDocument(bool saveAs)
        {
            string fileName = !saveAs && !string.IsNullOrEmpty(TracksSource.FileName)
                ? TracksSource.FileName
                : AskFileName(new SaveFileDialog { Filter = TimelineFilter });
            if (fileName != null)
            {
                SaveDocument(fileName);
            }
        }

        /// <summary>
        /// The file chosen in the dialog; null when cancelled.
        /// </summary>
        private string AskFileName(FileDialog dialog)
        {
            using (dialog)
            {
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        #endregion

        #region Timeline and event tracks

        private TracksSource TracksSource
        {
            get { return _TrackControl.TracksSource; }
        }

        /// <summary>
        /// A click selects the item under the mouse alone, or nothing.
        /// </summary>
        private void TrackControl_MouseDown(object sender, MouseEventArgs e)
        {
            PointReal p = _TrackControl.Grapher.PointToReal(e.Location);
            Track track;
            int oid;
            _TrackControl.Selection.Clear();
            if (_TrackControl.FindTrackItem(p.X, p.Y, out track, out oid))
            {
                _TrackControl.Selection.Add(track, oid);
            }
        }

        /// <summary>
        /// Shows one row per event of the canvas's shapes.
        /// </summary>
        private void ShowShapeEvents()
        {
            _DrawTrackControl.Selection.Clear();
            _DrawTrackControl.Source.Clear();
            _DrawTrackControl.Source.AddRange(DrawTrack.FromCanvas(_DrawEditorControl.DataSource));
            // A fresh back buffer, so no bar of the rows before stays on it.
            _DrawTrackControl.SyncBackBuffer();
            // The view moves up by the empty space below the last row, so every row that fits shows.
            _DrawTrackControl.Panning(0, Math.Max(0, -RowsBelowView()));
        }

        /// <summary>
        /// How far the last row reaches below the view; negative for empty space below it.
        /// </summary>
        private double RowsBelowView()
        {
            return _DrawTrackControl.Grapher.CurrentParams.VisualWindow.Ymin + _DrawTrackControl.TrackHeight * _DrawTrackControl.Source.Count;
        }

        /// <summary>
        /// The wheel over the rows moves them by one, up to the first row and down to the last;
        /// the rows take the focus whenever the mouse is over them, as the wheel goes to the focus.
        /// </summary>
        private void DrawTrackControl_MouseWheel(object sender, MouseEventArgs e)
        {
            double row = _DrawTrackControl.TrackHeight;
            _DrawTrackControl.Panning(0, e.Delta > 0 ? row : -Math.Min(row, Math.Max(0, RowsBelowView())));
        }

        /// <summary>
        /// A bar dragged or stretched gives its event new times, stored with the shape's events;
        /// the frame shows them.
        /// </summary>
        private void DrawTrackControl_TrackItemChanged(object sender, DrawTrackItemChangingEventArgs e)
        {
            e.Track.Event.Delay = e.NewBounds.Xmin;
            e.Track.Event.Duration = e.NewBounds.Width;
            e.Track.SaveEvents();
            ShowAnimatorFrame();
        }

        #endregion

        #region Animator clip

        /// <summary>
        /// The animator clip being edited, loaded from the document; SaveDocument stores its
        /// canvas back. Null when the document has none.
        /// </summary>
        public AnimatorTrackItem AnimatorItem
        {
            get { return _AnimatorItem; }
        }

        /// <summary>
        /// Docked right, in the top area beside the canvas editor's place.
        /// </summary>
        private void AddAnimatorPreview()
        {
            _AnimatorPreview.Dock = DockStyle.Right;
            _AnimatorPreview.Width = 320;
            _AnimatorPreview.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(_AnimatorPreview);
            _AnimatorPreview.BringToFront();
            _TimelineRuler.CurrentTimelineChanged += (s, e) => ShowAnimatorFrame();
        }

        private void EditFirstAnimatorItem()
        {
            foreach (Track track in TracksSource.Tracks)
            {
                foreach (TrackItemStorage storage in track.GetTrackItemStorageEnumerator())
                {
                    AnimatorTrackItem item = storage.LoadTrackItem() as AnimatorTrackItem;
                    if (item != null)
                    {
                        EditAnimatorItem(track, item);
                        return;
                    }
                }
            }
            EditAnimatorItem(null, null);
        }

        /// <summary>
        /// The canvas edits the clip's document, or an empty one when there is no clip; the
        /// captions and the layers list follow.
        /// </summary>
        private void EditAnimatorItem(Track track, AnimatorTrackItem item)
        {
            _AnimatorTrack = track;
            _AnimatorItem = item;
            MemoryCad canvas = item != null ? item.Cad : new MemoryCad();
            _DrawEditorControl.Edit(canvas);
            ShapeEditorHelpers.UpdateCaptions(true);
            ShowCanvasChanges();
        }

        private void StoreAnimatorItem()
        {
            if (_AnimatorItem != null)
            {
                foreach (TrackItemStorage storage in new TrackItemStorageEnumerator(_AnimatorTrack, _AnimatorItem.Oid))
                {
                    AnimatorTrackItem stored = (AnimatorTrackItem)storage.LoadTrackItem();
                    stored.Cad = _AnimatorItem.Cad;
                    storage.UpdateTrackItem(stored);
                }
            }
        }

        /// <summary>
        /// Renders the clip's frame at the current time, at the movie's size. An event that
        /// refuses to run (its guide not found, its script wrong, ...) is told, and the frame
        /// shown stays as it was.
        /// </summary>
        private void ShowAnimatorFrame()
        {
            Bitmap frame = new Bitmap(TracksSource.Width, TracksSource.Height);
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.Clear(Color.Black);
                if (_AnimatorItem != null)
                {
                    Grapher grapher = new Grapher(g.DpiX, g.DpiY);
                    grapher.SetViewPort(frame.Size);
                    grapher.SetWindow(new RectReal(0, 0, frame.Width, frame.Height));
                    // Events change the canvas they run on, so the frame is rendered from a copy
                    // and the edited canvas stays as drawn.
                    AnimatorTrackItem copy = new AnimatorTrackItem();
                    using (MemoryStream stream = new MemoryStream())
                    {
                        _AnimatorItem.SaveToStream(new BinaryWriter(stream));
                        stream.Position = 0;
                        copy.LoadFromStream(new BinaryReader(stream));
                    }
                    try
                    {
                        copy.RunStartedLayerEvents(_TimelineRuler.CurrentTimeline);
                        copy.BlendImageAtSampleTime(TracksSource, _AnimatorTrack, _AnimatorTrack.Index, grapher, g, _TimelineRuler.CurrentTimeline, null, true, ref frame);
                    }
                    catch (Exception ex)
                    {
                        g.Dispose();
                        frame.Dispose();
                        XtraMessageBox.Show(ex.Message);
                        return;
                    }
                }
            }
            if (_AnimatorPreview.Image != null)
            {
                _AnimatorPreview.Image.Dispose();
            }
            _AnimatorPreview.Image = frame;
        }

        #endregion

        #region Canvas

        /// <summary>
        /// The canvas fills the top area, right of its layers list; it is one of the map controls
        /// of the timeline document, so the actions pushed there run on it.
        /// </summary>
        private void AddCanvas()
        {
            _DrawEditorControl = new DrawEditorControl(_TimelineRuler) { Dock = DockStyle.Fill };
            _DrawEditorControl.CanvasChanged += (s, e) => ShowCanvasChanges();
            _LayersControl = new LayersControl(_DrawEditorControl) { Dock = DockStyle.Left, Width = 160 };
            Controls.Add(_LayersControl);
            _LayersControl.BringToFront();
            Controls.Add(_DrawEditorControl);
            _DrawEditorControl.BringToFront();
            TracksSource.MapControls.Add(new MapControlLink(_DrawEditorControl));
        }

        private ToolStripMenuItem CreateEditMenu()
        {
            ToolStripMenuItem edit = new ToolStripMenuItem("&Edit");
            // Mono drops the keys given to the item's constructor; it keeps those of ShortcutKeys.
            // A shortcut is taken before the text box with the focus sees it, so ProcessCmdKey
            // takes the Delete key instead.
            edit.DropDownItems.Add(new ToolStripMenuItem("&Undo", null, (s, e) => _DrawEditorControl.Undo.Undo()) { ShortcutKeys = Keys.Control | Keys.Z });
            edit.DropDownItems.Add(new ToolStripMenuItem("&Delete", null, (s, e) => DeleteSelection()) { ShortcutKeyDisplayString = "Delete" });
            return edit;
        }

        /// <summary>
        /// The Delete key deletes the selected shapes, unless a text box has the focus (the
        /// AccuDraw values, a grid editor): that keeps the key for its text.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete && !(FromHandle(msg.HWnd) is TextBoxBase))
            {
                DeleteSelection();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Deletes the selected shapes, and the events of the other shapes that refer to them.
        /// </summary>
        private void DeleteSelection()
        {
            foreach (SelectionLayer selected in _DrawEditorControl.Selection)
            {
                foreach (int oid in selected.SelectedOids)
                {
                    ShapeEditorHelpers.RemoveShapeReferences((MemoryCad)_DrawEditorControl.DataSource, selected.Layer, oid);
                }
            }
            _DrawEditorControl.DeleteSelection();
        }

        /// <summary>
        /// One item per registered shape kind: the user then drags the shape's rectangle on the
        /// canvas.
        /// </summary>
        private ToolStripMenuItem CreateDrawMenu()
        {
            ToolStripMenuItem draw = new ToolStripMenuItem("&Draw");
            for (int i = 0; i < Globals.RegisteredShapes.Count; i++)
            {
                int index = i;
                string name = Globals.RegisteredShapes[i].Name;
                draw.DropDownItems.Add(name, null, (s, e) =>
                    TracksSource.Push(new AddShapeAction { Shape = Globals.CreateShape(index, 2) }, true, name, string.Empty));
            }
            return draw;
        }

        /// <summary>
        /// Shapes added, changed or deleted on the canvas show in the event tracks and the frame.
        /// </summary>
        private void ShowCanvasChanges()
        {
            ShowShapeEvents();
            ShowAnimatorFrame();
        }

        #endregion

        #region Shape commands

        /// <summary>
        /// Shape: add a shape by its points or an ellipse guide, and turn the selected shapes
        /// into others. Arrange: align the selected shapes (horizontally, vertically) or space
        /// them equally.
        /// </summary>
        private static void AddShapeCommands(MenuStrip menu)
        {
            menu.Items.Add(CreateMenu("&Shape",
                ("Add &Polyline", ShapeEditorHelpers.BeginAddPolyline),
                ("Add Poly&gon", ShapeEditorHelpers.BeginAddPolygon),
                ("Add &Animation Path", ShapeEditorHelpers.BeginAddAnimationPath),
                ("Add Polygon G&uide", ShapeEditorHelpers.BeginAddPolygonGuide),
                ("Add Polyline Gui&de", ShapeEditorHelpers.BeginAddPolylineGuide),
                ("Add &Ellipse Guide", ShapeEditorHelpers.AddEllipseGuide),
                ("&Text to Polygons", ShapeEditorHelpers.ConvertTextToPolygons),
                ("Polygon &Clip...", ShapeEditorHelpers.ApplyPolygonClip),
                ("To Polygon Guide&s", ShapeEditorHelpers.ConvertToPolygonGuides),
                ("To Animation Pat&hs", ShapeEditorHelpers.ConvertToAnimationPaths),
                ("C&rop to Image", ShapeEditorHelpers.CropSelectionToImage),
                ("Copy to &Layer...", ShapeEditorHelpers.CopySelectedToLayer)));
            List<(string, System.Action)> arrange = new List<(string, System.Action)>();
            foreach (var item in new[] { ("&Left", AlignMode.Left, AlignMode.None), ("&Center", AlignMode.Center, AlignMode.None),
                ("&Right", AlignMode.Right, AlignMode.None), ("&Top", AlignMode.None, AlignMode.Top), ("&Middle", AlignMode.None, AlignMode.Center),
                ("&Bottom", AlignMode.None, AlignMode.Bottom), ("&Fit to Frame", AlignMode.Fit, AlignMode.Fit),
                ("Space &Horizontally", AlignMode.SpaceEqual, AlignMode.None), ("Space &Vertically", AlignMode.None, AlignMode.SpaceEqual) })
            {
                arrange.Add((item.Item1, () => ShapeAligner.AlignSelectedShapes(MapContext.Current.DrawEditorControl, item.Item2, item.Item3)));
            }
            menu.Items.Add(CreateMenu("&Arrange", arrange.ToArray()));
        }

        #endregion

        #region Shape grid

        /// <summary>
        /// The property grid of the canvas's one selected shape, docked right of the canvas.
        /// </summary>
        private void AddShapeGrid()
        {
            _ShapeGrid.Dock = DockStyle.Right;
            _ShapeGrid.Width = 280;
            Controls.Add(_ShapeGrid);
            _ShapeGrid.BringToFront();
            _DrawEditorControl.BringToFront();
            _ShapeGrid.CellValueChanged += ShapeGrid_CellValueChanged;
            _DrawEditorControl.SelectionChanged += (s, e) => ShowSelectedShape();
            _DrawEditorControl.CanvasChanged += (s, e) => ShowShapeChanges();
        }

        /// <summary>
        /// Fills the grid with the rows of the selected shape's kind; none or several selected
        /// leave it empty.
        /// </summary>
        private void ShowSelectedShape()
        {
            _ShapeGrid.Rows.Clear();
            _ShapeEditor = null;
            Selection selection = _DrawEditorControl.Selection;
            if (selection.SelectedCount != 1)
            {
                return;
            }
            _ShapeLayer = selection[0].Layer;
            _ShapeOid = selection[0].SelectedOids[0];
            _Shape = _ShapeLayer.LoadShape(_ShapeOid);
            _ShapeEditor = new ShapeEditor(_Shape);
            _ShapeEditor.Changed += (s, e) =>
            {
                _ShapeLayer.UpdateShape(_ShapeOid, _Shape);
                // The grid's copy is the shape as stored now: it is not read again.
                _StoringShape = true;
                _DrawEditorControl.RepaintAll();
                _StoringShape = false;
            };
            _ShapeEditor.AddRows(Globals.GetShapeIndex(_Shape.GetType()), _ShapeGrid, false, _DrawEditorControl.Grapher);
        }

        /// <summary>
        /// The grid's copy of the shape is read again from its layer, as a move, a command or an
        /// undo may have changed the stored shape; every row then shows it as it is now.
        /// </summary>
        private void ShowShapeChanges()
        {
            if (_ShapeEditor != null && !_StoringShape && _ShapeLayer.LoadShape(_ShapeOid) != null)
            {
                _ShapeLayer.Go(_ShapeOid);
                _ShapeLayer.CurrentRow.LoadShape(_Shape);
                _ShapeLayer.CancelFilter();
                ShowShapeValues(_ShapeGrid.Rows);
            }
        }

        /// <summary>
        /// An edited row sets the ShapeEditor property its field names; a value refused, as a
        /// name another shape has, is told. Every row then shows its property again, as one
        /// edit may change another (a shadow's colour changes its transparency).
        /// </summary>
        private void ShapeGrid_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            PropertyInfo property = ShapeProperty(e.Row);
            if (property == null)
            {
                return;
            }
            try
            {
                property.SetValue(_ShapeEditor, e.Value);
            }
            catch (TargetInvocationException ex) when (ex.InnerException is ArgumentException)
            {
                XtraMessageBox.Show(ex.InnerException.Message);
            }
            ShowShapeValues(_ShapeGrid.Rows);
        }

        private void ShowShapeValues(VGridRows rows)
        {
            foreach (BaseRow row in rows)
            {
                PropertyInfo property = ShapeProperty(row);
                if (property != null)
                {
                    row.Properties.Value = property.GetValue(_ShapeEditor);
                }
                else if (row.Properties.FieldName == SR.Bounds && _ShapeEditor != null)
                {
                    row.Properties.Value = _ShapeEditor.Bounds;
                }
                if (row is CategoryRow)
                {
                    ShowShapeValues(((CategoryRow)row).ChildRows);
                }
            }
        }

        /// <summary>
        /// The ShapeEditor property the row edits; null for a row of no such writable property,
        /// as the group's member row.
        /// </summary>
        private PropertyInfo ShapeProperty(BaseRow row)
        {
            PropertyInfo property = typeof(ShapeEditor).GetProperty(row.Properties.FieldName ?? string.Empty);
            return _ShapeEditor != null && property != null && property.CanWrite ? property : null;
        }

        #endregion

        #region Document commands

        private const string BrushStylesFilter = "Brush styles (*.bst)|*.bst";
        private static readonly string[] MediaExtensions = { ".png", ".jpg", ".bmp", ".gif", ".avi", ".mp4" };

        /// <summary>
        /// File: a new canvas for the edited clip. View: the frame at its own size, the window
        /// sized for it, the layer filter, no selection. Tools: the canvas to the clipboard, the
        /// media files of another folder, the brush styles of the selected shapes. A command is
        /// refused out of the current layer's zoom range; the AccuDraw panel under the layers
        /// list follows the mouse on the canvas.
        /// </summary>
        private void AddDocumentCommands(MenuStrip menu, ToolStripMenuItem file)
        {
            file.DropDownItems.Add("New &Canvas", null, (s, e) => NewCanvas());
            file.DropDownItems.Add("New &Layer", null, (s, e) => NewLayer());
            menu.Items.Add(CreateMenu("&View",
                ("&Actual Frame Size", () => ShapeEditorHelpers.FitViewToTimeline(TracksSource, _DrawEditorControl)),
                ("&Window to Frame Size", () => ShapeEditorHelpers.ResizeFormToClient(this, new Rectangle(0, 0,
                    ClientSize.Width - _DrawEditorControl.ClientSize.Width + TracksSource.Width, ClientSize.Height - _DrawEditorControl.ClientSize.Height + TracksSource.Height))),
                ("&Layer Filter...", ShapeEditorHelpers.ShowLayerFilterDialog),
                ("Select &None", () => { ShapeEditorHelpers.ClearAllSelections(); _DrawEditorControl.OnSelectionChanged(); _DrawEditorControl.Repaint(); })));
            menu.Items.Add(CreateMenu("&Tools",
                ("&Copy Canvas", () => ShapeEditorHelpers.CopyMapToClipboard(_DrawEditorControl)),
                ("Copy &Media Files...", CopyMediaFiles),
                ("&Save Brush Styles...", () => SaveBrushStyles(AskFileName(new SaveFileDialog { Filter = BrushStylesFilter }))),
                ("&Load Brush Styles...", () => LoadBrushStyles(AskFileName(new OpenFileDialog { Filter = BrushStylesFilter })))));
            _DrawEditorControl.BeforeCommand += (s, e) => ShapeEditorHelpers.ValidateZoomRange(e);
            UserControl_AccuDraw accuDraw = new UserControl_AccuDraw { Dock = DockStyle.Bottom };
            _LayersControl.Controls.Add(accuDraw);
            MouseEventHandler follow = (s, e) => ShapeEditorHelpers.UpdateAccuDrawFrame(accuDraw, _DrawEditorControl.Commander);
            _DrawEditorControl.MouseDown += follow;
            _DrawEditorControl.MouseMove += follow;
            follow(this, null);
        }

        /// <summary>
        /// The edited clip gets an empty canvas with the editor's defaults, which names the
        /// shapes added to it as the clip's own canvas does.
        /// </summary>
        private void NewCanvas()
        {
            if (_AnimatorItem == null)
            {
                return;
            }
            MemoryCad canvas = new MemoryCad();
            canvas.AfterInsertShape += AnimatorTrackItem.Cad_AfterInsertShape;
            ShapeEditorHelpers.InitializeDataSource(canvas);
            _AnimatorItem.Cad = canvas;
            EditAnimatorItem(_AnimatorTrack, _AnimatorItem);
        }

        /// <summary>
        /// The edited clip's canvas gets an empty layer with the columns of its first one, named
        /// LayerN with the first N from the layer count up that no layer has; it becomes current.
        /// </summary>
        private void NewLayer()
        {
            if (_AnimatorItem == null)
            {
                return;
            }
            Cad canvas = _AnimatorItem.Cad;
            int n = canvas.Layers.Count + 1;
            while (canvas.Layers.Exists(l => string.Equals(l.Name, "Layer" + n, StringComparison.OrdinalIgnoreCase)))
            {
                n++;
            }
            DBColumnCollection columns = new DBColumnCollection();
            columns.AddRange(canvas.Layers[0].Columns);
            canvas.AddLayer("Layer" + n, columns);
            canvas.CurrentLayerName = "Layer" + n;
            _LayersControl.PopulateLayers();
        }

        /// <summary>
        /// The media files of a chosen folder that the media folder lacks are copied there.
        /// </summary>
        private void CopyMediaFiles()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ShapeEditorHelpers.CopyFilesByExtension(dialog.SelectedPath, VideoTimeline.Engine.TimelineGlobals.Preferences.MediaPath, MediaExtensions);
                }
            }
        }

        /// <summary>
        /// The brush styles of the selected shapes, in selection order (null: no file chosen).
        /// </summary>
        internal void SaveBrushStyles(string fileName)
        {
            ArrayList styles = new ArrayList();
            ForEachSelectedShape(shape => styles.Add(shape.BrushStyle));
            if (fileName != null)
            {
                ShapeEditorHelpers.SaveBrushStyles(styles, fileName, (int)_DrawEditorControl.DoubleBuffer.PixelFormat, styles.Count);
            }
        }

        /// <summary>
        /// The selected shapes take the file's brush styles in turn; a file of no styles changes
        /// none (null: no file chosen).
        /// </summary>
        internal void LoadBrushStyles(string fileName)
        {
            ArrayList styles = new ArrayList();
            int pixelFormat = 0, nColors = 0, next = 0;
            if (fileName != null)
            {
                ShapeEditorHelpers.LoadBrushStyles(styles, fileName, false, ref pixelFormat, ref nColors);
            }
            if (styles.Count > 0)
            {
                ForEachSelectedShape(shape => shape.BrushStyle.CopyFrom((BrushStyle)styles[next++ % styles.Count]), true);
            }
        }

        /// <summary>
        /// Runs act on each selected shape; with store, the shapes are stored back and shown.
        /// </summary>
        private void ForEachSelectedShape(Action<BaseShape> act, bool store = false)
        {
            foreach (SelectionLayer selected in _DrawEditorControl.Selection)
            {
                foreach (int oid in selected.SelectedOids)
                {
                    BaseShape shape = selected.Layer.LoadShape(oid);
                    act(shape);
                    if (store)
                    {
                        selected.Layer.UpdateShape(oid, shape);
                    }
                }
            }
            if (store)
            {
                _DrawEditorControl.RepaintAll();
            }
        }

        #endregion

        #region Event editors

        /// <summary>
        /// One submenu per event group, one item per registered event: the item adds the event to
        /// the selected shape.
        /// </summary>
        private ToolStripMenuItem CreateEventsMenu()
        {
            ToolStripMenuItem events = new ToolStripMenuItem("E&vents");
            foreach (VideoTimeline.MediaDraw.RegisteredEventInfo info in VideoTimeline.MediaDraw.MediaGlobals.RegisteredShapeEvents)
            {
                ToolStripMenuItem group = (ToolStripMenuItem)events.DropDownItems[info.Category];
                if (group == null)
                {
                    group = new ToolStripMenuItem(info.Category) { Name = info.Category };
                    events.DropDownItems.Add(group);
                }
                Type type = info.Type;
                group.DropDownItems.Add(info.Caption, null, (s, e) => AddEvent(type));
            }
            return events;
        }

        /// <summary>
        /// A new event of the type for the first selected shape, stored after the shape's other
        /// events when its editor is closed with OK, and shown in the event rows and the frame.
        /// Nothing happens with no shape selected.
        /// </summary>
        private void AddEvent(Type type)
        {
            SelectionLayer selected = _DrawEditorControl.Selection.Find(s => s.SelectedOids.Count > 0);
            if (selected == null)
            {
                return;
            }
            Layer layer = selected.Layer;
            int oid = selected.SelectedOids[0];
            EventBase ev = VideoTimeline.MediaDraw.MediaGlobals.CreateEventInstance(type, layer, oid);
            if (EditEvent(ev))
            {
                List<EventBase> events = AnimatorTrackItem.LoadShapeEvents(layer, oid);
                events.Add(ev);
                layer.Go(oid);
                AnimatorTrackItem.SaveShapeEvents(layer, events);
                layer.CancelFilter();
                ShowCanvasChanges();
            }
        }

        /// <summary>
        /// A double-clicked bar opens its event again; it is stored with its shape on OK, and the
        /// frame shows it.
        /// </summary>
        private void DrawTrackControl_TrackItemDblClick(object sender, DrawTrackItemEventArgs e)
        {
            if (EditEvent(e.Track.Event))
            {
                e.Track.SaveEvents();
                _DrawTrackControl.Repaint();
                ShowAnimatorFrame();
            }
        }

        /// <summary>
        /// Opens the event's dialog, or a property grid of its settings when it has none (an
        /// Animate event through its adapter); true on OK. Cancel leaves the event as it was.
        /// </summary>
        private bool EditEvent(EventBase ev)
        {
            switch (ev)
            {
                case EventChangeProperty changeProperty:
                    using (var dialog = new GlobalEditors.Frm_EventChangeProperty()) return dialog.EnterDialog(changeProperty) == DialogResult.OK;
                case EventClipRegion clipRegion:
                    using (var dialog = new GlobalEditors.Frm_EventClipRegion()) return dialog.EnterDialog(clipRegion) == DialogResult.OK;
                case EventParticleStarField starField:
                    using (var dialog = new GlobalEditors.Frm_EventParticleStarField()) return dialog.EnterDialog(starField) == DialogResult.OK;
                case EventTransformToAreaGuide areaGuide:
                    using (var dialog = new GlobalEditors.Frm_EventTransformToAreaGuide()) return dialog.EnterDialog(areaGuide) == DialogResult.OK;
                case EventTransformToPolygonGuide polygonGuide:
                    using (var dialog = new GlobalEditors.Frm_EventTransformToPolygonGuide()) return dialog.EnterDialog(polygonGuide) == DialogResult.OK;
                case EventAnimate animate:
                    return ShowSettings(new Support.EventAnimateAdapter(animate), ev);
                default:
                    return ShowSettings(ev, ev);
            }
        }

        /// <summary>
        /// A property grid of the event's settings, with OK and Cancel; true on OK. The grid
        /// changes them at once, so Cancel reads the event back as it was.
        /// </summary>
        private bool ShowSettings(object settings, EventBase ev)
        {
            MemoryStream before = new MemoryStream();
            ev.SaveToStream(new BinaryWriter(before));
            using (Form dialog = new Form())
            {
                dialog.Controls.Add(new PropertyGrid { Bounds = new Rectangle(0, 0, 360, 372), SelectedObject = settings });
                DialogFrame.Apply(dialog, VideoTimeline.MediaDraw.MediaGlobals.GetShapeEventCaption(ev.GetType()), 360, 420);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    return true;
                }
            }
            before.Position = 0;
            ev.LoadFromStream(new BinaryReader(before));
            return false;
        }

        #endregion
    }
}
