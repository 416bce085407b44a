using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Icm.MediaGis.Core;
using Icm.MediaGis.WinForms.Actions;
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

        public MainForm()
        {
            Size = new Size(1280, 800);
            StartPosition = FormStartPosition.CenterScreen;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&New", null, (s, e) => NewDocument());
            file.DropDownItems.Add("&Open...", null, (s, e) => OpenDocument());
            file.DropDownItems.Add("&Save", null, (s, e) => SaveDocument(false));
            file.DropDownItems.Add("Save &As...", null, (s, e) => SaveDocument(true));
            menu.Items.Add(file);
            menu.Items.Add(CreateEditMenu());
            menu.Items.Add(CreateDrawMenu());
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
            _DrawTrackControl.Grapher.SetViewTo(new RectReal(0, -1, 60000, 0));

            Controls.Add(events);
            Controls.Add(timeline);
            Controls.Add(menu);
            MainMenuStrip = menu;
            AddAnimatorPreview();
            AddCanvas();
            MapContext.Current = new MapContext(this, _DrawEditorControl, _LayersControl);
            NewDocument();
        }

        #region Captions

        public string ApplicationCaption
        {
            get { return _ApplicationCaption; }
            set { _ApplicationCaption = value; UpdateCaption(); }
        }

        public string ApplicationDocumentCaption
        {
            get { return _ApplicationDocumentCaption; }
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
            ApplicationDocumentCaption = string.Empty;
        }

        public void OpenDocument(string fileName)
        {
            TracksSource.Open(fileName);
            EditFirstAnimatorItem();
            ApplicationDocumentCaption = Path.GetFileName(fileName);
        }

        public void SaveDocument(string fileName)
        {
            StoreAnimatorItem();
            TracksSource.Save(fileName);
            ApplicationDocumentCaption = Path.GetFileName(fileName);
        }

        private void OpenDocument()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = TimelineFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenDocument(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// A document without a file name is always saved as a new file.
        /// </summary>
        private void SaveDocument(bool saveAs)
        {
            if (!saveAs && !string.IsNullOrEmpty(TracksSource.FileName))
            {
                SaveDocument(TracksSource.FileName);
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = TimelineFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SaveDocument(dialog.FileName);
                }
            }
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
        /// The canvas edits the clip's document, or an empty one when there is no clip.
        /// </summary>
        private void EditAnimatorItem(Track track, AnimatorTrackItem item)
        {
            _AnimatorTrack = track;
            _AnimatorItem = item;
            MemoryCad canvas = item != null ? item.Cad : new MemoryCad();
            _DrawEditorControl.Edit(canvas);
            _LayersControl.PopulateLayers();
            ShowShapeEvents(canvas, AnimatorTrackItem.LoadShapeEvents);
            ShowAnimatorFrame();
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
        /// Renders the clip's frame at the current time, at the movie's size.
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
                    _AnimatorItem.BlendImageAtSampleTime(TracksSource, _AnimatorTrack, _AnimatorTrack.Index, grapher, g, _TimelineRuler.CurrentTimeline, null, true, ref frame);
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
            edit.DropDownItems.Add(new ToolStripMenuItem("&Undo", null, (s, e) => _DrawEditorControl.Undo.Undo(), Keys.Control | Keys.Z));
            edit.DropDownItems.Add(new ToolStripMenuItem("&Delete", null, (s, e) => _DrawEditorControl.DeleteSelection(), Keys.Delete));
            return edit;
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
            ShowShapeEvents(_DrawEditorControl.DataSource, AnimatorTrackItem.LoadShapeEvents);
            ShowAnimatorFrame();
        }

        #endregion

        #region Timeline and event tracks

        public TimelineRuler TimelineRuler
        {
            get { return _TimelineRuler; }
        }

        public DrawTimelineRuler DrawTimelineRuler
        {
            get { return _DrawTimelineRuler; }
        }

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
        /// Shows one row per event of the canvas's shapes; loadEvents gives the events of a shape
        /// (AnimatorTrackItem.LoadShapeEvents).
        /// </summary>
        public void ShowShapeEvents(DataSource canvas, Func<Layer, IShapeEnumerator, List<EventBase>> loadEvents)
        {
            _DrawTrackControl.Selection.Clear();
            _DrawTrackControl.Source.Clear();
            _DrawTrackControl.Source.AddRange(DrawTrack.FromCanvas(canvas, loadEvents));
            // A fresh back buffer, so no bar of the rows before stays on it.
            _DrawTrackControl.SyncBackBuffer();
            _DrawTrackControl.Repaint();
        }

        /// <summary>
        /// A bar dragged or stretched gives its event new times, stored with the shape's events.
        /// </summary>
        private void DrawTrackControl_TrackItemChanged(object sender, DrawTrackItemChangingEventArgs e)
        {
            e.Track.Event.Delay = e.NewBounds.Xmin;
            e.Track.Event.Duration = e.NewBounds.Width;
            e.Track.SaveEvents();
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
        /// events when its editor is closed with OK. Nothing happens with no shape selected.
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
                ShowShapeEvents(_DrawEditorControl.DataSource, AnimatorTrackItem.LoadShapeEvents);
            }
        }

        /// <summary>
        /// A double-clicked bar opens its event again; it is stored with its shape on OK.
        /// </summary>
        private void DrawTrackControl_TrackItemDblClick(object sender, DrawTrackItemEventArgs e)
        {
            if (EditEvent(e.Track.Event))
            {
                e.Track.SaveEvents();
                _DrawTrackControl.Repaint();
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
            using (Form dialog = new Form { Text = VideoTimeline.MediaDraw.MediaGlobals.GetShapeEventCaption(ev.GetType()), ClientSize = new Size(360, 420), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false })
            {
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                // The fill control is added first, so the buttons dock below it.
                dialog.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = settings });
                dialog.Controls.Add(buttons);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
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
