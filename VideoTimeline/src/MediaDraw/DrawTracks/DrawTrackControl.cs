/*
 * Draws a vertical stack of timeline tracks into an off-screen bitmap and copies that bitmap to
 * the window. Repaint and RepaintRect render each track's separator lines and its item into the
 * back buffer through the Grapher, which maps real coordinates to pixels: X is in the ruler's
 * milliseconds, and Y goes negative downward one TrackHeight per track. OnPaint then copies that
 * buffer and overlays one-shot rubber-band items, the ruler's time markers and the AfterPaint
 * event. BeginUpdate/EndUpdate and the IsRepainting flag gate this path. SyncBackBuffer rebuilds
 * the bitmap and its Graphics together when the size or pixel format changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;
using Icm;
using Icm.MediaGis.Core;
using VideoTimeline.TrackItems;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    public partial class DrawTrackControl : System.Windows.Forms.Control
    {
        #region Constructor

        /// <summary>
        /// Order matters: the component container is created first, then SetupSystem builds the
        /// Grapher that the other properties and painting rely on.
        /// </summary>
        public DrawTrackControl()
        {
            InitializeComponent();
            SetupSystem();
        }

        /// <summary>
        /// Prepares the Grapher, the paint styles and the first back buffer. A Graphics for the
        /// desktop window (handle zero) is opened only to read the screen DPI and is disposed at
        /// once.
        /// </summary>
        private void SetupSystem()
        {
            // Just to get the result.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                _Grapher = new Grapher(graphics.DpiX, graphics.DpiY);
            }

            // The viewport and the bitmap are sized here only when the control already has a
            // non-empty size; otherwise SyncBackBuffer creates the bitmap on first use.
            if (!Size.IsEmpty)
                Grapher.SetViewPort(Size);

            Text = string.Empty;

            BackColor = Color.FromArgb(46, 48, 51);

            TabStop = true;
            _PixelFormat = PixelFormat.Format32bppArgb;
            _InterpolationMode = InterpolationMode.HighQualityBilinear;
            // With Opaque and AllPaintingInWmPaint there is no separate background erase pass, so
            // OnPaint is responsible for filling every pixel itself.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
                ControlStyles.OptimizedDoubleBuffer, true);
            // Setting ResizeRedraw to false clears the style just enabled above, so resizing does
            // not invalidate automatically; OnSizeChanged refits the view and BestFitView repaints
            // instead.
            ResizeRedraw = false;

            if (!Size.IsEmpty)
                _BackBuffer = new Bitmap(Size.Width, Size.Height, _PixelFormat);

            // The snap aperture is a sixteenth of an inch in pixels; at 96 DPI that gives (6, 6).
            // Its X value is what the list-taking FindTrackItem overload passes as its hit
            // aperture.
            GuideSnapAperture = new Point((int)(Grapher.DpiX / 16f), (int)(Grapher.DpiY / 16f));
        }

        #endregion

        #region Properties

        #region FrameRate

        public double FrameRate
        {
            get; set;
        }

        #endregion
        #region TotalFrames

        public int TotalFrames
        {
            get; set;
        }

        #endregion
        #region TotalTime

        public TimeSpan TotalTime
        {
            get; set;
        }

        #endregion

        #region Properties of Disposable

        #region Grapher

        /// <summary>
        /// Created once in SetupSystem from the screen DPI and not reassigned anywhere in this
        /// class.
        /// </summary>
        private Grapher _Grapher;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Grapher Grapher
        {
            get
            {
                return _Grapher;
            }
        }
        #endregion

        #region GraphicsBitmap

        private Image _BackBuffer = null;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image BackBuffer
        {
            // Reading the property creates the bitmap lazily, so code that tests BackBuffer for
            // null may already have run SyncBackBuffer.
            get
            {
                if (_BackBuffer == null)
                    SyncBackBuffer();
                return _BackBuffer;
            }
            // Assigning disposes the old Graphics and bitmap first, so assigning null forces the
            // next read or SyncBackBuffer to build a fresh buffer. The value is stored as given,
            // with no Graphics attached until SyncBackBuffer runs.
            set
            {
                if (_gxOff != null)
                {
                    _gxOff.Dispose();
                    _gxOff = null;
                }
                if (_BackBuffer != null)
                {
                    _BackBuffer.Dispose();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
                _BackBuffer = value;
            }
        }

        #endregion
        #region gxOff

        /// <summary>
        /// Graphics bound to _BackBuffer that the repaint path draws tracks into; SyncBackBuffer
        /// and the BackBuffer setter dispose it before the bitmap it wraps is replaced.
        /// </summary>
        private Graphics _gxOff = null;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Graphics gxOff
        {
            get
            {
                return _gxOff;
            }
        }

        #endregion

        #endregion

        #region Snap

        #region SnapToGuides

        private bool _SnapToGuides = true;

        public bool SnapToGuides
        {
            get => _SnapToGuides;
            set => _SnapToGuides = value;
        }

        #endregion

        #region GuideSnapAperture

        /// <summary>
        /// Snap tolerance in pixels per axis, set from the DPI in SetupSystem.
        /// </summary>
        private Point _GuideSnapAperture;

        [Browsable(false)]
        public Point GuideSnapAperture
        {
            get => _GuideSnapAperture;
            set => _GuideSnapAperture = value;
        }
        #endregion

        #region SnapToGrid

        private bool _SnapToGrid = true;

        public bool SnapToGrid
        {
            get => _SnapToGrid;
            set => _SnapToGrid = value;
        }
        #endregion
        #region GridSnapSepX

        private double _GridSnapSepX;

        public double GridSnapSepX
        {
            get => _GridSnapSepX;
            set => _GridSnapSepX = value;
        }
        #endregion
        #region GridSnapSepY

        private double _GridSnapSepY;

        public double GridSnapSepY
        {
            get => _GridSnapSepY;
            set => _GridSnapSepY = value;
        }

        #endregion

        #endregion

        #region Methods

        #region SyncBackBuffer

        /// <summary>
        /// Rebuilds the back buffer at the current control size and returns true when a new bitmap
        /// was made. Because _gxOff is disposed and nulled at the start, each call with a size of
        /// at least 2x2 replaces the bitmap even when the size is unchanged. Smaller sizes return
        /// false without creating a bitmap.
        /// </summary>
        public bool SyncBackBuffer()
        {
            if (_gxOff != null)
            {
                _gxOff.Dispose();
                _gxOff = null;
            }

            Size size = Size;
            int w = 0, h = 0;
            try
            {
                // An Image disposed elsewhere throws when Width or Height is read; the empty catch
                // leaves w and h at 0 in that case.
                w = (_BackBuffer != null) ? _BackBuffer.Width : 0;
                h = (_BackBuffer != null) ? _BackBuffer.Height : 0;
            }
            catch
            {
            }

            if (_gxOff != null)
            {
                if ((size.Width < 2 || size.Height < 2) ||
                    (w == size.Width && h == size.Height))
                {
                    return false;
                }
            }

            if (size.Width < 2 || size.Height < 2)
                return false;

            if (_BackBuffer != null)
            {
                _BackBuffer.Dispose();
                _BackBuffer = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            // The new bitmap uses the current _PixelFormat and its Graphics the current
            // _InterpolationMode, so changes to either property take effect only on the next
            // rebuild.
            _BackBuffer = new Bitmap(size.Width, size.Height, _PixelFormat);
            _gxOff = Graphics.FromImage(_BackBuffer);
            _gxOff.InterpolationMode = _InterpolationMode;

            // The fresh bitmap is filled with the control's background at once, so a copy made
            // before the first track paint shows the background.
            VideoTimeline.Engine.Miscel.DrawClearCanvas(_gxOff, ClientRectangle, this);
            return true;
        }
        #endregion

        #endregion

        #region Source

        /// <summary>
        /// Tracks in draw order. The list is created once and exposed by reference, so callers add
        /// and remove tracks directly; nothing here observes the list, and a Repaint is needed to
        /// show changes.
        /// </summary>
        private List<DrawTrack> _Source = new List<DrawTrack>();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DrawTrack> Source
        {
            get {
                return _Source;
            }
        }

        #endregion

        #region SourceBounds
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RectReal SourceBounds
        {
            // Union of the item bounds of every track that has an item; with no tracks or no items
            // the loop never updates it and the result stays RectReal.Invalid.
            get
            {
                RectReal result = RectReal.Invalid;

                DrawBaseTrackItem nTrackItem;
                foreach (DrawTrack t in Source)
                {
                    nTrackItem = t.GetDrawTrackItem(this);
                    if (nTrackItem != null)
                    {
                        Globals.MaxBound(ref result.Emax, nTrackItem.Bounds.Emax);
                        Globals.MinBound(ref result.Emin, nTrackItem.Bounds.Emin);
                    }
                }

                return result;
            }
        }
        #endregion

        #region PixelFormat
        /// <summary>
        /// Indicates the pixel format for the graphics bitmap.
        /// </summary>
        [DefaultValue(PixelFormat.Format32bppArgb)]
        public PixelFormat PixelFormat
        {
            get
            {
                return _PixelFormat;
            }
            // Setting BackBuffer to null disposes the old bitmap. Repaint then rebuilds it through
            // SyncBackBuffer in the new format; while IsUpdating is set, Repaint returns early and
            // the next BackBuffer read does the rebuild instead.
            set
            {
                if (_PixelFormat == value)
                {
                    return;
                }
                _PixelFormat = value;
                // The back buffer is made again in the new format.
                BackBuffer = null;
                Repaint();
                Refresh();
            }
        }

        private PixelFormat _PixelFormat = PixelFormat.Format32bppArgb;
        #endregion

        #region InterpolationMode
        /// <summary>
        /// Indicates the interpolation mode for the graphics bitmap.
        /// </summary>
        [DefaultValue(InterpolationMode.HighQualityBilinear)]
        public InterpolationMode InterpolationMode
        {
            get
            {
                return _InterpolationMode;
            }
            set
            {
                if (_InterpolationMode == value)
                {
                    return;
                }
                _InterpolationMode = value;
                // Only the bitmap is dropped here; the next SyncBackBuffer creates a Graphics that
                // uses the new mode.
                if (_BackBuffer != null)
                {
                    _BackBuffer.Dispose();
                    _BackBuffer = null;
                }
            }
        }

        private InterpolationMode _InterpolationMode;
        #endregion
        #region DrawCursor

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DrawCursor DrawCursor
        {
            get
            {
                return _DrawCursor;
            }
        }

        private DrawCursor _DrawCursor = new DrawCursor();
        #endregion

        #region TrackHeight

        /// <summary>
        /// Height of one track in real Y units: track index i spans Y from -i*TrackHeight down to
        /// -(i+1)*TrackHeight.
        /// </summary>
        private double _TrackHeight = 50d;

        public double TrackHeight
        {
            get
            {
                return _TrackHeight;
            }
            set
            {
                _TrackHeight = value;
            }
        }

        /// <summary>
        /// Gives the vertical band an item is drawn in, inset 3 units below its track's top and 2
        /// above its bottom; y1 is the lower edge, y2 the upper. With height 50, index 0 gives y2 =
        /// -3 and y1 = -48, and index 2 gives y2 = -103 and y1 = -148.
        /// </summary>
        public void GetDrawTrackItemYPos(int index, out double y1, out double y2)
        {
            y2 = -(index * _TrackHeight) - 3;
            y1 = y2 - _TrackHeight + 3 + 2;
        }

        #endregion

        #region Selection

        private DrawTracksSelection _Selection;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DrawTracksSelection Selection
        {
            get {
                // Created lazily on first read. PaintTracks receives _Selection directly from
                // RepaintRect, so before the first read it sees null and draws no track as
                // selected.
                return (_Selection == null) ? (_Selection = new DrawTracksSelection(this)) : _Selection;
            }
            set
            {
                _Selection = value;
            }
        }

        #endregion

        #region TrackSeparatorColor

        private Color _TrackSeparatorColor = Color.Black;

        public Color TrackSeparatorColor
        {
            get
            {
                return _TrackSeparatorColor;
            }
            set
            {
                _TrackSeparatorColor = value;
            }
        }

        #endregion
        #region TrackShapeSeparatorColor

        private Color _TrackShapeSeparatorColor = Color.FromArgb(194, 118, 43);

        public Color TrackShapeSeparatorColor
        {
            get
            {
                return _TrackShapeSeparatorColor;
            }
            set
            {
                _TrackShapeSeparatorColor = value;
            }
        }

        #endregion
        #region TrackSeparatorShadowColor

        private Color _TrackSeparatorShadowColor = Color.FromArgb(76, 77, 80);

        public Color TrackSeparatorShadowColor
        {
            get
            {
                return _TrackSeparatorShadowColor;
            }
            set
            {
                _TrackSeparatorShadowColor = value;
            }
        }

        #endregion

        #region StackedSelect

        private bool _StackedSelect = true;

        [DefaultValue(true)]
        [Description("Defines if overlapped track items are selected in sequential clicks.")]
        public bool StackedSelect
        {
            get
            {
                return _StackedSelect;
            }
            set
            {
                _StackedSelect = value;
            }
        }

        #endregion

        #region ControlPointsVisible

        /// <summary>
        /// Read by every Add2RubberList overload that takes flags: when true, control points are
        /// shown whatever flag the caller passes.
        /// </summary>
        private bool _ControlPointsVisible = false;

        [DefaultValue(false)]
        public bool ControlPointsVisible
        {
            get
            {
                return _ControlPointsVisible;
            }
            set
            {
                _ControlPointsVisible = value;
            }
        }

        #endregion

        #region TransformPointsVisible

        /// <summary>
        /// Like ControlPointsVisible, OR'ed into the transform-point flag of each flag-taking
        /// Add2RubberList overload.
        /// </summary>
        private bool _TransformPointsVisible = false;

        [DefaultValue(false)]
        public bool TransformPointsVisible
        {
            get
            {
                return _TransformPointsVisible;
            }
            set
            {
                _TransformPointsVisible = value;
            }
        }

        #endregion

        #region SelectionChanged!

        public event EventHandler SelectionChanged;

        #endregion

        #region SmoothingMode
        /// <summary>
        /// Indicates the smoothing mode used when painting.
        /// </summary>
        [DefaultValue(SmoothingMode.AntiAlias)]
        public SmoothingMode SmoothingMode
        {
            get
            {
                return _SmoothingMode;
            }
            set
            {
                _SmoothingMode = value;
            }
        }

        /// <summary>
        /// Applied to the window Graphics in OnPaint and to the off-screen Graphics in PaintTracks.
        /// </summary>
        private SmoothingMode _SmoothingMode = SmoothingMode.AntiAlias;
        #endregion
        #region DrawBackBufferTo()

        /// <summary>
        /// Draw the contents of the back buffer to the specified graphics object. If the back
        /// buffer is null it will be created with the current dpi settings.
        /// </summary>
        public void DrawBackBufferTo(Graphics graphics)
        {
            // When the control is under 2x2 pixels SyncBackBuffer creates nothing, and the method
            // then draws nothing.
            if (_BackBuffer == null)
                SyncBackBuffer();
            if (_BackBuffer == null)
                return;

            // The bitmap object itself is the lock, so other code drawing under the same lock is
            // serialized with this copy; SyncBackBuffer does not take this lock when it replaces
            // the bitmap.
            Monitor.Enter(_BackBuffer);
            try
            {
                // Drawn unscaled at the origin because SyncBackBuffer and RepaintRect keep the
                // bitmap at the control's size, so it is copied pixel for pixel.
                graphics.DrawImageUnscaled(_BackBuffer, 0, 0);
            }
            finally
            {
                Monitor.Exit(_BackBuffer);
            }
        }
        #endregion

        #region OnPaint override

        /// <summary>
        /// LicenseManager already reports design time while the constructor runs, before a site is
        /// assigned and DesignMode can become true.
        /// </summary>
        protected bool DesignModeInConstruct
        {
            get
            {
                return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            }
        }

        /// <summary>
        /// Paint order: clear the window, copy the back buffer, draw and discard the rubber
        /// overlays, draw the ruler's current-time and mouse-over lines, raise AfterPaint, draw the
        /// banner, then the top frame line. Every early return still calls base.OnPaint, so Paint
        /// subscribers run.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // In the designer or without a Grapher, only the background is filled.
            if (DesignModeInConstruct || DesignMode || Grapher == null)
            {
                using (Brush backgroundBrush = new SolidBrush(BackColor))
                    pe.Graphics.FillRectangle(backgroundBrush, pe.ClipRectangle);
                base.OnPaint(pe);
                return;
            }

            // Reading BackBuffer already tries SyncBackBuffer, so a null here means the control is
            // smaller than 2x2 pixels.
            if (BackBuffer == null)
            {
                SyncBackBuffer();

                if (BackBuffer == null)
                {
                    base.OnPaint(pe);
                    return;
                }
            }

            pe.Graphics.SmoothingMode = _SmoothingMode;

            Rectangle clientRectangle = ClientRectangle;
            if (clientRectangle.Width != 0 && clientRectangle.Height != 0)
            {
                VideoTimeline.Engine.Miscel.DrawClearCanvas(pe.Graphics, clientRectangle, this);
            }

            // An empty visual window cannot be mapped to pixels; pending rubber items are dropped
            // so they do not appear on a later paint.
            RectReal view = Grapher.CurrentParams.VisualWindow;
            if (view.IsEmpty())
            {
                ClearRubberList();
                base.OnPaint(pe);
                return;
            }

            // While updating, the last rendered buffer is shown unchanged and the rubber items are
            // kept for the first paint after the update ends.
            if (IsUpdating)
            {
                DrawBackBufferTo(pe.Graphics);
                base.OnPaint(pe);
                return;
            }

            if (Source == null || Source.Count == 0)
            {
                ClearRubberList();
                DrawBackBufferTo(pe.Graphics);
                base.OnPaint(pe);
                return;
            }

            DrawBackBufferTo(pe.Graphics);
            base.OnPaint(pe);

            // Rubber items are one-shot: they are drawn over the buffer on this paint and then
            // cleared, so they must be added again before each paint that should show them.
            if (_RubberList.Count > 0)
            {
                if (Grapher != null)
                {
                    _RubberList.Draw(this, Grapher, pe.Graphics, view);
                }
                _RubberList.Clear();
            }

            if (_DrawTimelineRuler != null)
            {
                if (_DrawTimelineRuler.Visible)
                {
                    _DrawTimelineRuler.Invalidate();
                }

                if (_DrawTimelineRuler.Visible)
                {
                    _DrawTimelineRuler.Invalidate();
                }

                // The ruler's current time in milliseconds is mapped to a pixel X; the 2-pixel
                // vertical line is drawn only when that X lies within the client width.
                PointF pCenter = Grapher.RealToPointF(new PointReal(_DrawTimelineRuler.CurrentTimeline.TotalMilliseconds, 0));
                if (pCenter.X >= 0 && pCenter.X <= ClientSize.Width)
                {
                    using (Pen pen = new Pen(_DrawTimelineRuler.CurrentFrameColor, 2.0f))
                        pe.Graphics.DrawLine(pen, pCenter.X, 0, pCenter.X, ClientSize.Height);
                }

                // TimeSpan.Zero means no mouse-over position, so hovering exactly at time zero
                // draws no line.
                if (_DrawTimelineRuler.MouseOverTimeline != TimeSpan.Zero)
                {
                    pCenter = Grapher.RealToPointF(new PointReal(_DrawTimelineRuler.MouseOverTimeline.TotalMilliseconds, 0));
                    if (pCenter.X >= 0 && pCenter.X <= ClientSize.Width)
                    {
                        using (Pen pen = new Pen(_DrawTimelineRuler.MouseOverFrameColor, 2.0f))
                            pe.Graphics.DrawLine(pen, pCenter.X, 0, pCenter.X, ClientSize.Height);
                    }
                }
            }

            // AfterPaint handlers draw over everything except the banner and the top frame line.
            OnAfterPaint(pe);

            ShowTrialBanner(pe.Graphics, ClientRectangle);

            // With BorderStyle.None the window has no frame, so a one-pixel line in the
            // WindowFrame color marks its top edge.
            if (BorderStyle == BorderStyle.None)
            {
                using (Pen penTop = new Pen(Color.FromKnownColor(KnownColor.WindowFrame)))
                    pe.Graphics.DrawLine(penTop, new Point(0, 0), new Point(ClientSize.Width, 0));
            }
        }

        #endregion

        #region OnSelectionChanged

        /// <summary>
        /// Raised with empty arguments; subscribers read Selection themselves.
        /// </summary>
        public void OnSelectionChanged()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True when at least one handler is attached to SelectionChanged.
        /// </summary>
        public bool OnIsSelectionChanged()
        {
            return (SelectionChanged != null);
        }

        #endregion

        #region IsUpdating

        private bool _IsUpdating;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsUpdating
        {
            get
            {
                return _IsUpdating;
            }
            set
            {
                _IsUpdating = value;
            }
        }

        #endregion

        #region Event Handlers

        #region Refresh

        /// <summary>
        /// While IsUpdating is set Refresh does nothing; EndUpdate calls it again once the flag is
        /// cleared.
        /// </summary>
        public override void Refresh()
        {
            if (IsUpdating)
                return;
            base.Refresh();
        }

        /// <summary>
        /// Invalidates only the pixel rectangle of a real-coordinate area; the next OnPaint still
        /// copies the whole buffer, but the paint Graphics is clipped to the invalid region.
        /// </summary>
        public void RefreshRect(RectReal viewArea)
        {
            Rectangle rect = Grapher.RealToRect(viewArea);
            Invalidate(rect);
        }

        #endregion

        #region BeginUpdate

        /// <summary>
        /// Suspends Refresh, Repaint and RepaintRect and makes OnPaint show the last buffer. Calls
        /// do not nest: one EndUpdate or CancelUpdate ends the update however many BeginUpdate
        /// calls came before.
        /// </summary>
        public void BeginUpdate()
        {
            _IsUpdating = true;
        }

        /// <summary>
        /// Clears the flag without refreshing, so the screen keeps its old image until something
        /// else invalidates or repaints.
        /// </summary>
        public void CancelUpdate()
        {
            _IsUpdating = false;
        }

        /// <summary>
        /// Clears the flag and refreshes. Refresh only repaints the window from the existing buffer
        /// and does not call Repaint, so tracks changed during the update show up only after a
        /// Repaint.
        /// </summary>
        public virtual void EndUpdate()
        {
            _IsUpdating = false;
            Refresh();
        }

        #endregion

        #region OnSizeChanged override

        /// <summary>
        /// Keeps the current view's left edge and top and refits its height to the new client size;
        /// BestFitView also resets the viewport and repaints.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (Grapher != null && Parent != null)
                if (!ClientSize.IsEmpty && !Disposing && !IsDisposed && !DesignMode)
                    BestFitView(Grapher.CurrentParams.VisualWindow.Xmin, -1);

            base.OnSizeChanged(e);
        }

        #endregion

        #endregion

        #region BestFitView

        /// <summary>
        /// Resets the viewport to the control size and builds a view of the same width. A
        /// non-negative msecs sets the left edge (at least 0), otherwise Xmin is kept. A
        /// non-negative trackIndex puts that track's top at the view top, otherwise Ymax is kept.
        /// Example: TrackHeight 50, trackIndex 3, client height 200 gives y0 = -150 and y1 = -350.
        /// </summary>
        public void BestFitView(double msecs, int trackIndex)
        {
            RectReal v = Grapher.CurrentParams.VisualWindow;
            Grapher.SetViewPort(Size);
            double x0 = msecs >= 0 ? Math.Max(0, msecs) : v.Xmin;
            double x1 = x0 + v.Width;
            double y0 = trackIndex >= 0 ? Math.Min(0, -_TrackHeight * trackIndex) : v.Ymax;
            // The view height is always ClientSize.Height in real units.
            double y1 = y0 - ClientSize.Height;

            RectReal newView = new RectReal(x0, y1, x1, y0);
            Grapher.Window(newView);
            Repaint();
        }

        #endregion

        #region Panning

        /// <summary>
        /// Shifts the view by real-unit deltas while keeping X at or above 0 and Y at or below 0,
        /// without changing the view size. Y example: Ymin -220, Ymax -20, deltaY 50 gives y1 = 30,
        /// which is clamped to 0 with overshoot 30, so y0 = -200.
        /// </summary>
        public void Panning(double deltaX, double deltaY)
        {
            RectReal v = Grapher.CurrentParams.VisualWindow;
            double x0 = v.Emin.X + deltaX;
            double overshootX = 0;
            // When the left edge would fall below 0, overshootX is removed from both edges.
            // Example: Xmin 100, Xmax 600, deltaX -150 gives x0 = 0 and x1 = 500.
            if (x0 < 0)
            {
                overshootX = x0;
                x0 = x0 - overshootX;
            }
            double x1 = v.Emax.X + deltaX - overshootX;
            double y1 = v.Emax.Y + deltaY;
            double overshootY = 0;
            // Same clamp on the top edge. overshootY is subtracted from both Y edges so the
            // view height is kept.
            if (y1 > 0)
            {
                overshootY = y1;
                y1 = y1 - overshootY;
            }
            double y0 = v.Emin.Y + deltaY - overshootY;

            RectReal newView = new RectReal(x0, y0, x1, y1);

            Grapher.SetViewTo(newView);
            Repaint();
        }

        #endregion

        #region PaintTracks

        /// <summary>
        /// Renders the tracks visible in view into the given Graphics. The grapher parameter lets
        /// the same code draw with another coordinate mapping; the banner is added only when it is
        /// the control's own Grapher.
        /// </summary>
        public void PaintTracks(
            Grapher grapher, 
            Graphics graphics, 
            RectReal view, 
            DrawTracksSelection selection)
        {
            if (Source == null || Source.Count == 0 || view.IsEmpty())
            {
                return;
            }

            graphics.SmoothingMode = SmoothingMode;
            graphics.InterpolationMode = InterpolationMode;

            bool hasSelection = (selection != null) ? (selection.Count > 0) : false;
            using (Pen trackSeparatorPen = new Pen(_TrackSeparatorColor))
                using (Pen trackSeparatorShadowPen = new Pen(_TrackSeparatorShadowColor))
                {
                    foreach (DrawTrack track in Source)
                    {
                        // GetBackgroundTrack returns null only when Source is null, which the
                        // early return above rules out.
                        BackgroundTrack backgroundTrack = GetBackgroundTrack(track);
                        if (Globals.IsRectVisible(backgroundTrack.Bounds, view))
                        {
                            // The separator goes on the band's bottom pixel row and the shadow on
                            // the row below; both span the full client width, not the band's real
                            // X range.
                            Rectangle rect = grapher.RealToRect(backgroundTrack.Bounds);
                            graphics.DrawLine(trackSeparatorPen, new System.Drawing.Point(0, rect.Bottom), new System.Drawing.Point(ClientSize.Width, rect.Bottom));
                            graphics.DrawLine(trackSeparatorShadowPen, new System.Drawing.Point(0, rect.Bottom + 1), new System.Drawing.Point(ClientSize.Width, rect.Bottom + 1));
                            // Border tracks draw over the shadow row in the shape separator color.
                            if (track.IsBorder)
                            {
                                using (Pen trackShapeSeparatorPen = new Pen(_TrackShapeSeparatorColor))
                                    graphics.DrawLine(trackShapeSeparatorPen, new System.Drawing.Point(0, rect.Bottom + 1), new System.Drawing.Point(ClientSize.Width, rect.Bottom + 1));
                            }
                            // A negative EventIndex marks a track with no item; only its separator
                            // lines are drawn.
                            if (track.EventIndex >= 0)
                            {
                                bool isSelected = false;
                                if (hasSelection)
                                    isSelected = (selection.IndexOf(track) >= 0);
                                double y0, y1;
                                GetDrawTrackItemYPos(track.TrackIndex, out y0, out y1);

                                // Item bounds run in X from Event.Delay to Delay + Duration and in
                                // Y over the inset band from GetDrawTrackItemYPos. Items outside
                                // view are skipped before GetDrawTrackItem is asked for them.
                                RectReal trackBounds = new RectReal(track.Event.Delay, y0, track.Event.Delay + track.Event.Duration, y1);
                                if (Globals.IsRectVisible(trackBounds, view))
                                {
                                    DrawBaseTrackItem trackItem = track.GetDrawTrackItem(this);
                                    if (trackItem != null)
                                    {
                                        // Selected tracks draw their item in Selected mode.
                                        // Membership is checked per track with IndexOf, so the
                                        // cost grows with the selection size.
                                        ShapeDrawMode drawMode = (isSelected) ? ShapeDrawMode.Selected : ShapeDrawMode.Simple;
                                        trackItem.Draw(track, grapher, graphics, view, drawMode);
                                    }
                                }
                            }
                        }
                    }
                }
            if (grapher == Grapher)
            {
                ShowTrialBanner(graphics, Grapher.RealToRect(view));
            }
        }

        private String _TrialBanner = "Video Animator Timeline Control - Evaluation Edition";
        /// <summary>
        /// Measures the text so that alternate passes could right-align it in clientRect; with the
        /// loop's single pass the text is drawn once at (0, 0) of the target Graphics.
        /// </summary>
        private void ShowTrialBanner(System.Drawing.Graphics graphics, System.Drawing.Rectangle clientRect)
        {
            // Starting Location
            String banner = _TrialBanner;
            Color col = System.Drawing.Color.FromArgb(247, 226, 154);
            using (Brush myBrush = new SolidBrush(col))
            {
                using (Font drawFont = new Font("Tahoma", 8, System.Drawing.FontStyle.Regular))
                {
                    int currentPos = 0;
                    bool side = false;
                    SizeF Size = graphics.MeasureString(banner, drawFont);
                    int step = clientRect.Height / 4;
                    for (int i = 0; i < 1; i++)
                    {
                        int y = currentPos;
                        int x = (!side) ? 0 : clientRect.Width - (int)Size.Width;
                        graphics.DrawString(banner, drawFont, myBrush, x, y);
                        side = !side;
                        currentPos += step;
                    }
                }
            }
        }

        #endregion

        #region OnAfterPaint

        /// <summary>
        /// Handlers live in the control's Events list under a private static key, like the other
        /// custom events here, so add and remove go through Events.AddHandler and RemoveHandler.
        /// </summary>
        protected virtual void OnAfterPaint(PaintEventArgs e)
        {
            PaintEventHandler handler = Events[AfterPaintEventKey] as PaintEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private static readonly object AfterPaintEventKey = new object();

        [Description("The Paint event is raised before painting map stuff. AfterPaint event is raised after the previous.")]
        public event PaintEventHandler AfterPaint
        {
            add
            {
                Events.AddHandler(AfterPaintEventKey, value);
            }

            remove
            {
                Events.RemoveHandler(AfterPaintEventKey, value);
            }
        }
        #endregion

        #region BorderStyle
        [DefaultValue(BorderStyle.FixedSingle)]
        [Description("The border style configuration for this control.")]
        public BorderStyle BorderStyle
        {
            get
            {
                return _BorderStyle;
            }

            set
            {
                // Only a changed value is validated; an undefined enum value throws
                // InvalidEnumArgumentException. UpdateStyles makes Windows re-read CreateParams,
                // so the frame changes at once.
                if (_BorderStyle != value && !Enum.IsDefined(typeof(BorderStyle), value))
                {
                    throw new InvalidEnumArgumentException("value", (int)value, typeof(BorderStyle));
                }

                _BorderStyle = value;
                UpdateStyles();
            }
        }

        BorderStyle _BorderStyle = BorderStyle.FixedSingle;
        #endregion

        #region CreateParams override
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                // Both frame bits are cleared first, then at most one is set: FixedSingle gives a
                // thin border, Fixed3D a sunken client edge, and None leaves both off.
                System.Windows.Forms.CreateParams cp = base.CreateParams;
                cp.ExStyle &= (~0x00000200); // Turn off WS_EX_CLIENTEDGE.
                cp.Style &= (~0x00800000); // Turn off WS_BORDER.
                switch (_BorderStyle)
                {
                    case System.Windows.Forms.BorderStyle.FixedSingle:
                        cp.Style |= 0x00800000; // Turn on WS_BORDER.
                        break;

                    case System.Windows.Forms.BorderStyle.Fixed3D:
                        cp.ExStyle |= 0x00000200; // Turn on WS_EX_CLIENTEDGE.
                        break;
                }
                return cp;
            }
        }
        #endregion

        #region BackColor2

        private System.Drawing.Color _BackColor2;
        public System.Drawing.Color BackColor2
        {
            get
            {
                return _BackColor2;
            }
            set
            {
                _BackColor2 = value;
            }
        }
        #endregion
        #region BackgroundFillStyle

        /// <summary>
        /// ClearBackground uses Graphics.Clear only for a Solid fill of the whole view; any other
        /// style goes through Miscel.DrawClearCanvas.
        /// </summary>
        private FillStyle _BackgroundFillStyle = FillStyle.Solid;
        [DefaultValue(FillStyle.Solid)]
        public FillStyle BackgroundFillStyle
        {
            get
            {
                return _BackgroundFillStyle;
            }
            set
            {
                _BackgroundFillStyle = value;
            }
        }
        #endregion
        #region BackgroundLinearGradientDirection

        private QuickGradientLinearDirection _BackgroundLinearGradientDirection = QuickGradientLinearDirection.None;
        [DefaultValue(QuickGradientLinearDirection.None)]
        public QuickGradientLinearDirection BackgroundLinearGradientDirection
        {
            get
            {
                return _BackgroundLinearGradientDirection;
            }
            set
            {
                _BackgroundLinearGradientDirection = value;
            }
        }
        #endregion

        #region FindTrackItem
        /// <summary>
        /// Every overload forwards to Engine.Utils.DrawFindTrackItem with this control and
        /// real-coordinate x and y. They differ in which outputs they return and whether an
        /// aperture, layer, result list or options are given.
        /// </summary>
        public bool FindTrackItem(double x, double y, out DrawTrack nTrack, out int oid, out int nPoint, List<string> selectedLayers)
        {
            return VideoTimeline.Engine.Utils.DrawFindTrackItem(this, x, y, out nTrack, out oid, out nPoint, selectedLayers);
        }

        public bool FindTrackItem(double x, double y, out DrawTrack foundTrack, out int foundOid)
        {
            int foundNumPointIndex;
            return VideoTimeline.Engine.Utils.DrawFindTrackItem(this, x, y, out foundTrack, out foundOid, out foundNumPointIndex);
        }

        public bool FindTrackItem(double x, double y, List<DrawTrackOidPair> list)
        {
            return VideoTimeline.Engine.Utils.DrawFindTrackItem(this, x, y, list);
        }

        public bool FindTrackItem(double x, double y, List<DrawTrackOidPair> list, List<int> ignoreShapes)
        {
            return VideoTimeline.Engine.Utils.DrawFindTrackItem(this, x, y, list, ignoreShapes);
        }

        /// <summary>
        /// Uses GuideSnapAperture.X as the hit aperture and no layer name, and discards the point
        /// index.
        /// </summary>
        public bool FindTrackItem(double x, double y, out DrawTrack foundTrack, out int foundOid, List<DrawTrackOidPair> list)
        {
            int foundNumPointIndex;
            return VideoTimeline.Engine.Utils.DrawFindTrackItem(this, x, y, GuideSnapAperture.X, null, out foundTrack, out foundOid, out foundNumPointIndex, list);
        }

        public bool FindTrackItem(double x, double y, out DrawTrack foundTrack, out int foundOid, out int foundNumPointIndex)
        {
            return VideoTimeline.Engine.Utils.DrawFindTrackItem(this, x, y, out foundTrack, out foundOid, out foundNumPointIndex);
        }

        public bool FindTrackItem(double x, double y, int aperture, string layerName, out DrawTrack foundTrack, out int foundOid, out int foundNumPointIndex, List<DrawTrackOidPair> list)
        {
            return VideoTimeline.Engine.Utils.DrawFindTrackItem(this, x, y, aperture, layerName, out foundTrack, out foundOid, out foundNumPointIndex, list);
        }

        public bool FindTrackItem(double x, double y, int aperture, string layerName, out DrawTrack resultTrack, out int resultOid, out int resultNumPointIndex, List<DrawTrackOidPair> list, VideoTimeline.Engine.FindOptions options)
        {
            return VideoTimeline.Engine.Utils.DrawFindTrackItem(this, x, y, aperture, layerName, out resultTrack, out resultOid, out resultNumPointIndex, list, options);
        }
        #endregion

        /// <summary>
        /// Transient overlay items drawn over the back buffer by the next OnPaint and then cleared.
        /// </summary>
        private DrawTrackRubberList _RubberList = new DrawTrackRubberList();

        public void ClearRubberList()
        {
            _RubberList.Clear();
        }

        #region Add2RubberList

        /// <summary>
        /// The control-wide ControlPointsVisible and TransformPointsVisible values are OR'ed into
        /// the caller's flags, so they can turn these points on but never off.
        /// </summary>
        public void Add2RubberList(DrawTrackItem trackItem, bool showDisabledControlPoints, bool forceShowControlPoints, bool showTransformPoints)
        {
            _RubberList.Add(new DrawRubberItem(trackItem, showDisabledControlPoints, forceShowControlPoints || 
                this.ControlPointsVisible, showTransformPoints || this.TransformPointsVisible));
        }

        public void Add2RubberList(List<DrawTrackItem> list, bool showDisabledControlPoints, bool forceShowControlPoints, bool showTransformPoints)
        {
            for (int i = 0; i < list.Count; i++)
            {
                _RubberList.Add(new DrawRubberItem(list[i], showDisabledControlPoints, forceShowControlPoints ||
                    this.ControlPointsVisible, showTransformPoints || this.TransformPointsVisible));
            }
        }

        public void Add2RubberList(List<DrawTrackItem> list, Color color, bool showDisabledControlPoints, bool forceShowControlPoints, bool showTransformPoints)
        {
            for (int i = 0; i < list.Count; i++)
            {
                _RubberList.Add(new DrawRubberItem(list[i], color, showDisabledControlPoints, forceShowControlPoints ||
                    this.ControlPointsVisible, showTransformPoints || this.TransformPointsVisible));
            }
        }

        /// <summary>
        /// With eachColor false this falls back to the default-color overload. With it true, each
        /// item is drawn in its own pen color and items with no PenStyle are left out.
        /// </summary>
        public void Add2RubberList(List<DrawTrackItem> list, bool eachColor, bool showDisabledControlPoints, bool forceShowControlPoints, bool showTransformPoints)
        {
            if (!eachColor)
            {
                Add2RubberList(list, showDisabledControlPoints, forceShowControlPoints, showTransformPoints);
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                DrawTrackItem item = list[i];
                if (item.PenStyle != null)
                    _RubberList.Add(new DrawRubberItem(item, item.PenStyle.Color, showDisabledControlPoints, forceShowControlPoints ||
                        this.ControlPointsVisible, showTransformPoints || this.TransformPointsVisible));
            }
        }

        /// <summary>
        /// Adds the item only if no existing rubber entry reports TrackItemEquals for it. The scan
        /// stops at the first index TryGet cannot read, so entries after it are not checked.
        /// </summary>
        public void Add2RubberList(DrawTrackItem trackItem)
        {
            bool exists = false;

            for (int i = 0; i < _RubberList.Count; i++)
            {
                IDrawRubberDraw rubber;
                if (!_RubberList.TryGet(i, out rubber))
                    break;
                if (rubber.TrackItemEquals(trackItem))
                {
                    exists = true;
                    break;
                }
            }
            if (exists)
                return;

            _RubberList.Add(new DrawRubberTrackItem(trackItem));
        }

        public void Add2RubberList(DrawRubberItem item)
        {
            _RubberList.Add(item);
        }

        public void Add2RubberList(DrawRubberDrawSelection item)
        {
            _RubberList.Add(item);
        }

        public void Add2RubberList(DrawRubberDrawImage item)
        {
            _RubberList.Add(item);
        }

        public void Add2RubberList(DrawTrackOidPair item)
        {
            _RubberList.Add(item);
        }

        /// <summary>
        /// Wraps the whole list in one rubber entry rather than one entry per item.
        /// </summary>
        public void Add2RubberList(List<DrawTrackItem> list)
        {
            DrawRubberTrackItemList item = new DrawRubberTrackItemList(list);
            _RubberList.Add(item);
        }

        #endregion

        #region HideVertexNumber

        /// <summary>
        /// Shape's attribute value.
        /// </summary>
        bool _HideVertexNumber;

        /// <summary>
        /// Hide vertex when reshaping.
        /// </summary>
        [Description("Hide vertex when reshaping.")]
        [DefaultValue(false)]
        public bool HideVertexNumber
        {
            get
            {
                return _HideVertexNumber;
            }
            set
            {
                _HideVertexNumber = value;
            }
        }
        #endregion

        #region Events

        #region TrackItemDblClick
        private static readonly object TrackItemDblClickEventKey = new object();

        [Description("This event is fired when a shape is double clicked on the map.")]
        public event DrawTrackItemSelectEventHandler TrackItemDblClick
        {
            add
            {
                Events.AddHandler(TrackItemDblClickEventKey, value);
            }

            remove
            {
                Events.RemoveHandler(TrackItemDblClickEventKey, value);
            }
        }

        /// <summary>
        /// Raises TrackItemDblClick with arguments built from the track alone.
        /// </summary>
        public void OnTrackitemDblClick(DrawTrack track, int oid)
        {
            DrawTrackItemSelectEventHandler eh = Events[TrackItemDblClickEventKey] as DrawTrackItemSelectEventHandler;
            if (eh != null)
                eh(this, new DrawTrackItemEventArgs(track));
        }
        #endregion
        #region TrackItemChanging

        private static readonly object TrackItemChangingEventKey = new object();

        [Description("This event is fired when a shape is changing.")]
        public event DrawTrackItemChangingEventHandler TrackItemChanging
        {
            add
            {
                Events.AddHandler(TrackItemChangingEventKey, value);
            }

            remove
            {
                Events.RemoveHandler(TrackItemChangingEventKey, value);
            }
        }

        /// <summary>
        /// Handlers receive the track and its proposed new bounds.
        /// </summary>
        public void OnTrackItemChanging(DrawTrack track, RectReal newBounds)
        {
            DrawTrackItemChangingEventHandler eh = Events[TrackItemChangingEventKey] as DrawTrackItemChangingEventHandler;
            if (eh != null)
                eh(this, new DrawTrackItemChangingEventArgs(track, newBounds));
        }
        #endregion
        #region TrackItemChanged

        private static readonly object TrackItemChangedEventKey = new object();

        [Description("This event is fired when a shape is changing.")]
        public event DrawTrackItemChangingEventHandler TrackItemChanged
        {
            add
            {
                Events.AddHandler(TrackItemChangedEventKey, value);
            }

            remove
            {
                Events.RemoveHandler(TrackItemChangedEventKey, value);
            }
        }

        /// <summary>
        /// Shares the handler and argument types of TrackItemChanging but uses its own key, so
        /// subscribers of one event are not called for the other.
        /// </summary>
        public void OnTrackItemChanged(DrawTrack track, RectReal newBounds)
        {
            DrawTrackItemChangingEventHandler eh = Events[TrackItemChangedEventKey] as DrawTrackItemChangingEventHandler;
            if (eh != null)
                eh(this, new DrawTrackItemChangingEventArgs(track, newBounds));
        }
        #endregion

        #endregion

        #region RefreshIfRubberList

        /// <summary>
        /// Refreshes only when rubber items are pending, so they get drawn and cleared; with
        /// nothing pending no paint is forced.
        /// </summary>
        public void RefreshIfRubberList()
        {
            if (_RubberList.Count > 0)
            {
                Refresh();
            }
        }

        #endregion
        #region InvalidateIfRubberList

        /// <summary>
        /// Same test as RefreshIfRubberList, but this only queues a paint instead of painting now.
        /// </summary>
        public void InvalidateIfRubberList()
        {
            if (_RubberList.Count > 0)
            {
                Invalidate();
            }
        }

        #endregion

        #region Repainting

        public event EventHandler Repainting;

        public void OnRepainting()
        {
            if (Repainting != null)
            {
                Repainting(this, EventArgs.Empty);
            }
        }
        #endregion
        #region Repainted

        public event EventHandler Repainted;

        public void OnRepainted()
        {
            if (Repainted != null)
            {
                Repainted(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IsRepainting()

        /// <summary>
        /// Set between BeginRepaint and EndRepaint. RepaintRect returns false while it is set, so a
        /// Repainting handler cannot start a nested repaint.
        /// </summary>
        private bool _IsRepainting;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsRepainting
        {
            get
            {
                return _IsRepainting;
            }
            set
            {
                _IsRepainting = value;
            }
        }

        /// <summary>
        /// The flag is cleared before Repainted is raised, so a handler may start a new repaint.
        /// </summary>
        public void EndRepaint()
        {
            _IsRepainting = false;
            OnRepainted();
        }

        public void BeginRepaint()
        {
            _IsRepainting = true;
            OnRepainting();
        }

        /// <summary>
        /// Full re-render: makes sure a buffer exists, redraws every track in the current visual
        /// window into it, and repaints the linked ruler too. Does nothing while IsUpdating is set.
        /// </summary>
        public void Repaint()
        {
            if (_IsUpdating)
                return;

            if (_BackBuffer == null)
                SyncBackBuffer();

            RepaintRect(Grapher.CurrentParams.VisualWindow);

            if (_DrawTimelineRuler != null)
                _DrawTimelineRuler.Repaint();
        }

        #endregion

        #region DrawTimelineRuler

        private DrawTimelineRuler _DrawTimelineRuler;
        public DrawTimelineRuler DrawTimelineRuler
        {
            get
            {
                return _DrawTimelineRuler;
            }
            // Subscribes to the new ruler's Disposed event and unsubscribes from the old one, so a
            // disposed ruler is dropped here and no longer painted or repainted.
            set
            {
                if (value == _DrawTimelineRuler)
                    return;
                if (_DrawTimelineRuler != null)
                    _DrawTimelineRuler.Disposed -= new EventHandler(TimelineRulerDisposed);
                if (value != null)
                    value.Disposed += new EventHandler(TimelineRulerDisposed);
                _DrawTimelineRuler = value;
            }
        }

        private void TimelineRulerDisposed(object sender, EventArgs e)
        {
            _DrawTimelineRuler = null;
        }

        #endregion

        #region RepaintRect

        /// <summary>
        /// Returns false without drawing when there is no buffer, a repaint is running, updates are
        /// suspended, the control has no size, or the area is empty. The buffer is resized if the
        /// control size changed, then the inner overload draws between BeginRepaint and EndRepaint;
        /// the finally block stops the flag staying set if drawing throws.
        /// </summary>
        public bool RepaintRect(Nullable<RectReal> view)
        {
            if (BackBuffer == null || _IsRepainting || _IsUpdating || Size.IsEmpty || (view.HasValue && view.Value.IsEmpty()))
                return false;
            if (view.HasValue)
            {
                RectReal v = Grapher.CurrentParams.VisualWindow;
                if ((view.Value.Xmin < v.Xmin) || (view.Value.Ymin < v.Ymin) ||
                    (view.Value.Xmax > v.Xmax) || (view.Value.Ymax > v.Ymax))
                {
                    // Clipped to the visual window; for example, a window with X 0..5000 and an
                    // area with X -100..200 leaves 0..200.
                    view = view.Value.IntersectRect(v);
                    if (view.Value.IsEmpty())
                        return false;
                }
            }
            Size size = Size;
            if (size.Width >= 2 && size.Height >= 2)
                if (_BackBuffer.Width != size.Width || _BackBuffer.Height != size.Height)
                    SyncBackBuffer();
            BeginRepaint();
            bool result = false;
            try
            {
                result = RepaintRect(Grapher, view, true);
            }
            finally
            {
                EndRepaint();
                Invalidate();
            }
            return result;
        }
        #endregion
        #region RepaintRect (Draw each component to the main graphics)

        /// <summary>
        /// Clears the given area of the back buffer, or the whole window when view is null, then
        /// paints every visible track across the whole visual window, not just the area, and
        /// invalidates the control. Returns false when there are no tracks or the clipped area is
        /// empty.
        /// </summary>
        public bool RepaintRect(Grapher grapher, Nullable<RectReal> view, bool clear)
        {
            if (Source == null || Source.Count == 0)
                return false;
            if (view.HasValue)
            {
                RectReal v = grapher.CurrentParams.VisualWindow;
                if ((view.Value.Emin.X < v.Emin.X) || (view.Value.Emin.Y < v.Emin.Y) ||
                    (view.Value.Emax.X > v.Emax.X) || (view.Value.Emax.Y > v.Emax.Y))
                {
                    view = view.Value.IntersectRect(v);
                    if (view.Value.IsEmpty())
                        return false;
                }
            }
            // With no Graphics attached SyncBackBuffer runs, and that also replaces the bitmap.
            if (_gxOff == null)
                SyncBackBuffer();
            if (clear)
            {
                ClearBackground(grapher, _gxOff, view);
            }
            PaintTracks(grapher, _gxOff, grapher.CurrentParams.VisualWindow, _Selection);
            Invalidate();
            return true;
        }
        #endregion
        #region ClearBackground

        public void ClearBackground(Grapher grapher, Graphics graphics, Nullable<RectReal> area)
        {
            // A null area means the whole visual window. Clear is used for a Solid fill of the
            // whole window or an area that maps to an empty pixel rectangle; otherwise only that
            // rectangle is redrawn by DrawClearCanvas.
            RectReal realArea = area.HasValue ? area.Value : grapher.CurrentParams.VisualWindow;

            Rectangle rect = grapher.RealToRect(realArea);
            if ((BackgroundFillStyle == FillStyle.Solid && realArea == grapher.CurrentParams.VisualWindow) || rect.IsEmpty)
            {
                graphics.Clear(BackColor);
            }
            else
            {
                VideoTimeline.Engine.Miscel.DrawClearCanvas(graphics, rect, this);
            }
        }

        #endregion

        /// Track index is 0-based, similar to array indices.
        /// Each following track is placed lower than the previous one.
        public BackgroundTrack GetBackgroundTrack(DrawTrack track)
        {
            if (Source == null)
                return null;
            // With height 50, track 2 spans from a top of -100 to a bottom of -150. X spans the
            // current visual window, so whether the band is visible depends on its Y range.
            int currentTrack = track.TrackIndex;
            double nTop = -(currentTrack) * _TrackHeight;
            double nBottom = nTop - _TrackHeight;
            PointReal lowerBound = new PointReal(Grapher.CurrentParams.VisualWindow.Xmin, nBottom);
            PointReal upperBound = new PointReal(Grapher.CurrentParams.VisualWindow.Xmax, nTop);

            BackgroundTrack result = new BackgroundTrack(lowerBound, upperBound);

            return result;
        }

        /// <summary>
        /// Returns the currently selected sub-item if any.
        /// </summary>
        public DrawTrackItem GetCurrentOneSelectedTrackItem(out DrawTrack track)
        {
            // track is set to null first so it is defined on every return; a selection of zero or
            // several tracks returns null.
            track = null;

            if (Selection.Count != 1)
                return null;

            track = Selection[0];
            return track.GetDrawTrackItem(this);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only when disposing is true, and base.Dispose runs
            // after them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The back buffer and its Graphics go with the control.
            if (disposing && _gxOff != null)
                _gxOff.Dispose();
            if (disposing && _BackBuffer != null)
                _BackBuffer.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #endregion
    }
}
