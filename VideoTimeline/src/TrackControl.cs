/*
 * Draws timeline tracks and their items into an off-screen bitmap and copies that bitmap onto a
 * Windows Forms control. Repaint and RepaintRect rebuild the bitmap: SyncBackBuffer sizes it, the
 * background is cleared, and PaintTracks draws each visible track's enabled items through the
 * Grapher's world-to-pixel mapping. OnPaint then copies the bitmap and draws short-lived marks on
 * top of it: overlays, the rubber list (emptied after each paint), the ruler selection band and
 * the current, mouse-over and playing time lines. BeginUpdate/EndUpdate and the repainting flag
 * hold back redraws during batches of changes. World X is milliseconds, and world Y starts at zero
 * and drops by TrackHeight for each track index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.Overlays;
using VideoTimeline.ThreadSafeCollections;
using VideoTimeline.TrackItems;
using VideoTimeline.TracksCore;
using VideoTimeline.Undo;


namespace VideoTimeline
{
	// Control class declaration
	public class TrackControl : Control
	{
		// The private back buffer.
		Image _BackBuffer;
		/// <summary>
		/// Graphics bound to _BackBuffer. It is disposed and set to null whenever the bitmap is
		/// replaced, and SyncBackBuffer rebuilds it.
		/// </summary>
		Graphics _gxOff;
		// The private Grapher.
		Grapher _Grapher;
		/// <summary>
		/// Hit tolerance in pixels per axis, set in SetupSystem to one sixteenth of the screen DPI;
		/// at 96 DPI that is 6 pixels.
		/// </summary>
		Point _GuideSnapAperture;
		double _GridSnapSepX;
		double _GridSnapSepY;
		/// <summary>
		/// Supplies the tracks and the track height; when it is null, painting skips all tracks and
		/// AdjustTrackItemsPosition does nothing.
		/// </summary>
		TracksSource _TracksSource;
	  bool _SnapToGuides = true;
	  bool _SnapToGrid = true;
	  DrawCursor _DrawCursor = new DrawCursor();
	  Color _TrackSeparatorColor = Color.Black;
	  Color _TrackSeparatorShadowColor = Color.FromArgb(0x4c, 0x4d, 0x50);
	  bool _StackedSelect = true;
	  /// <summary>
	  /// Shapes drawn over the back buffer by OnPaint and cleared right after each paint, so a
	  /// caller must add them again before every refresh that should show them.
	  /// </summary>
	  TrackRubberList _RubberList = new TrackRubberList();

    PixelFormat _PixelFormat = PixelFormat.Format32bppArgb;
    InterpolationMode _InterpolationMode = InterpolationMode.HighQualityBilinear;
    SmoothingMode _SmoothingMode = SmoothingMode.AntiAlias;
    /// <summary>
    /// Playback position. While it is nonzero and a ruler is attached, OnPaint only copies the
    /// buffer and draws the playing line.
    /// </summary>
    TimeSpan _PlayingTimeline = TimeSpan.Zero;
    TrackUndoPool _Undo;
    TrackRedoPool _Redo;
    TracksSelection _Selection;
    /// <summary>
    /// ORed into each RubberItem's control point flag by the Add2RubberList overloads, so setting
    /// it shows control points for every rubber item.
    /// </summary>
    bool _ControlPointsVisible;
    bool _TransformPointsVisible;

    private IContainer components;

    /// <summary>
    /// Key under which AfterPaint handlers are stored in the control's Events list.
    /// </summary>
    static readonly object AfterPaintEventKey = new object(); // for designer
    /// <summary>
    /// Key under which TrackItemDblClick handlers are stored in the control's Events list.
    /// </summary>
    static readonly object TrackItemDblClickEventKey = new object(); // for designer
    /// <summary>
    /// PaintOverlays locks this list while it renders, so code that changes the list from another
    /// thread has to lock the same object.
    /// </summary>
    internal ThreadSafeList<TrackOverlay> _Overlays = new ThreadSafeList<TrackOverlay>();

    public TrackControl()
		{
			InitializeComponent();
			// SetupSystem has to run after InitializeComponent and builds the Grapher before any
			// property can read it.
			SetupSystem();
		}

		/// <summary>
		/// Builds the Grapher from the screen DPI, sets the paint styles, creates the undo/redo
		/// pools and the tracks source, and computes the snap aperture last because it reads
		/// Grapher.DpiX.
		/// </summary>
		private void SetupSystem()
		{
      // A screen Graphics from a null window handle is used only to read the DPI and is disposed
      // at the end of the block.
      using (var gx = Graphics.FromHwnd(IntPtr.Zero))
      {
        _Grapher = new Grapher(gx.DpiX, gx.DpiY);
        _Grapher.Change += new EventHandler(Grapher_Change);
      }

      // With an empty Size, the viewport and the back buffer are left for later; BestFitView and
      // SyncBackBuffer set them once the control has a size.
      if (!Size.IsEmpty)
      {
        _Grapher.SetViewPort(Size);
      }


      Text = string.Empty;
			BackColor = Color.FromArgb(46, 48, 51);
			TabStop = true;

      _PixelFormat = PixelFormat.Format32bppArgb;
      _InterpolationMode = InterpolationMode.HighQualityBilinear;

      _Undo = new TrackUndoPool(this);
      _Redo = new TrackRedoPool(this);

      // Opaque and AllPaintingInWmPaint stop the system from erasing the background, because
      // OnPaint covers the whole client area itself.
      SetStyle(ControlStyles.UserPaint |
        ControlStyles.Opaque |
        ControlStyles.ResizeRedraw |
        ControlStyles.SupportsTransparentBackColor |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.DoubleBuffer |
        ControlStyles.OptimizedDoubleBuffer,
        true);
      // Turns off the ResizeRedraw style set just above, so a resize does not invalidate on its
      // own; OnSizeChanged refits the view and repaints instead.
      ResizeRedraw = false;

      if (!Size.IsEmpty)
      {
				_BackBuffer = new Bitmap(Size.Width, Size.Height, _PixelFormat);
      }

      _TracksSource = new TracksSource(this);
      _TracksSource.TracksCountChanged += new EventHandler(TracksSource_TracksCountChanged);

			// For example, 96 DPI on both axes gives an aperture of (6, 6).
			_GuideSnapAperture = new Point((int)(Grapher.DpiX / 16), (int)(Grapher.DpiY / 16));
		}

    private void TracksSource_TracksCountChanged(object sender, EventArgs e)
    {

    }

    private void Grapher_Change(object sender, EventArgs e)
    {

    }

   [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Grapher Grapher
    {
      get
      {
        return _Grapher;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image BackBuffer
    {
      // Builds the bitmap on first read. It can still return null when the control is under 2
      // pixels in width or height.
      get
      {
        if (_BackBuffer == null)
        {
          SyncBackBuffer();
        }
        return _BackBuffer;
      }
      // The old bitmap is disposed before it is replaced, and the forced collections release its
      // native memory right away. _gxOff is dropped with it and rebuilt by SyncBackBuffer.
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

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Graphics gxOff
    {
      // Null until SyncBackBuffer has made a buffer, and null again after the buffer is replaced
      // or the pixel format changes.
      get
      {
        return _gxOff;
      }
    }

    public bool SnapToGuides
    {
      get
      {
        return _SnapToGuides;
      }
      set
      {
        _SnapToGuides = value;
      }
    }

    [Browsable(false)]
    public Point GuideSnapAperture
    {
      get
      {
        return _GuideSnapAperture;
      }
      set
      {
        _GuideSnapAperture = value;
      }
    }

    public bool SnapToGrid
    {
      get
      {
        return _SnapToGrid;
      }
      set
      {
        _SnapToGrid = value;
      }
    }

    public double GridSnapSepX
    {
      get
      {
        return _GridSnapSepX;
      }
      set
      {
        _GridSnapSepX = value;
      }
    }

    public double GridSnapSepY
    {
      get
      {
        return _GridSnapSepY;
      }
      set
      {
        _GridSnapSepY = value;
      }
    }

    /// <summary>
    /// Rebuilds the back buffer at the control's current size with a new Graphics on it, and
    /// returns true when a bitmap was made. If either side is under 2 pixels it returns false and
    /// keeps the old bitmap; _gxOff has already been disposed by then, so it is null after such a
    /// return. For example, a 1x300 control gets no buffer.
    /// </summary>
    public bool SyncBackBuffer()
    {
      if (_gxOff != null)
      {
        _gxOff.Dispose();
        _gxOff = null;
      }

      Size csize = Size;
      int backBufferWidth = 0;
      int backBufferHeight = 0;
      // Reading Width or Height of a disposed Bitmap throws, so both sizes fall back to zero in
      // that case.
      try
      {
        backBufferWidth  = _BackBuffer != null ? _BackBuffer.Width : 0;
        backBufferHeight = _BackBuffer != null ? _BackBuffer.Height : 0;
      }
      catch
      {
        // if _BackBuffer is disposed.
      }

      if (_gxOff != null)
      {
        if (csize.Width < 2 || csize.Height < 2 ||
          (backBufferWidth == csize.Width &&
          backBufferHeight == csize.Height))
        {
          return false;
        }
      }

      if (csize.Width < 2 || csize.Height < 2)
      {
        return false;
      }

      // release image if exists.
			if (_BackBuffer != null)
      {
        _BackBuffer.Dispose();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
      }

			// The bitmap uses the chosen PixelFormat and its Graphics gets the chosen
			// InterpolationMode, so changing either setting means building a new buffer.
			_BackBuffer = new Bitmap(csize.Width, csize.Height, _PixelFormat);

			_gxOff = Graphics.FromImage(_BackBuffer);
      _gxOff.InterpolationMode = _InterpolationMode;

      // The new bitmap is filled with the control's background before any track is drawn on it.
      Miscel.ClearCanvas(_gxOff, this.ClientRectangle, this);
      return true;
    }

    public TracksSource TracksSource
    {
      get
      {
        return _TracksSource;
      }
      set
      {
        _TracksSource = value;
      }
    }

    [DefaultValue(typeof(PixelFormat), "Format32bppArgb")]
    public PixelFormat PixelFormat
    {
      get
      {
        return _PixelFormat;
      }
      // The back buffer is made again in the new format.
      set
      {
        if (_PixelFormat == value)
          return;
        _PixelFormat = value;
        // Assigning null through BackBuffer disposes the old bitmap and its Graphics. Repaint then
        // finds the buffer null, builds a new one in the new format through SyncBackBuffer and
        // redraws the tracks.
        BackBuffer = null;
        Repaint();

        Refresh();
      }
    }

    [DefaultValue(typeof(InterpolationMode), "HighQualityBilinear")]
    public InterpolationMode InterpolationMode
    {
      get
      {
        return _InterpolationMode;
      }
      set
      {
        if (_InterpolationMode == value)
          return;

        _InterpolationMode = value;

        // Disposing and clearing the bitmap makes the next BackBuffer read or Repaint call
        // SyncBackBuffer, which applies the new mode to a fresh Graphics.
        if (_BackBuffer != null)
        {
          _BackBuffer.Dispose();
          _BackBuffer = null;
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DrawCursor DrawCursor
    {
      get
      {
        return _DrawCursor;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TrackUndoPool Undo
    {
      get
      {
        return _Undo;
      }
      set
      {
        _Undo = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TrackRedoPool Redo
    {
      get
      {
        return _Redo;
      }
      set
      {
        _Redo = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TracksSelection Selection
    {
      get
      {
        // Created on first read, so the getter never returns null. RepaintRect reads the field
        // directly and can pass null, which PaintTracks treats as nothing selected.
        return _Selection ?? (_Selection = new TracksSelection(this));
      }
      set
      {
        _Selection = value;
      }
    }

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

    public event EventHandler SelectionChanged;

    [DefaultValue(typeof(SmoothingMode), "AntiAlias")]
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
    /// Copies the buffer to the target at (0,0) without scaling and holds a lock on the bitmap
    /// object during the copy. It returns without drawing when no buffer can be built.
    /// </summary>
    public void DrawBackBufferTo(Graphics graphics)
    {
      if (_BackBuffer == null)
      {
        SyncBackBuffer();
      }
      if (_BackBuffer == null)
      {
        return;
      }

      lock (_BackBuffer)
      {
        graphics.DrawImageUnscaled(_BackBuffer, 0, 0);
      }
    }

    protected bool DesignModeInConstruct
    {
      get
      {
        // The license usage mode reports design time even inside the constructor, before
        // DesignMode is set.
        return (LicenseManager.UsageMode == LicenseUsageMode.Designtime);
      }
    }

    /// <summary>
    /// Picks one of several paths. At design time it only fills the back color. With an empty view
    /// it only clears the rubber list. During playback it copies the buffer and draws the playing
    /// line. While updating it shows the buffer as it is. Without a TracksSource it shows the
    /// buffer and the overlays. Otherwise it snaps items to their rows, repaints the buffer if any
    /// moved, copies it, draws overlays, rubber shapes, the ruler selection and time lines, and
    /// raises AfterPaint.
    /// </summary>
    protected override void OnPaint(PaintEventArgs pe)
    {
      if (DesignModeInConstruct || DesignMode || Grapher == null)
      {
        using (Brush bkgrBrush = new SolidBrush(base.BackColor))
        {
          pe.Graphics.FillRectangle(bkgrBrush, pe.ClipRectangle);
        }
        base.OnPaint(pe);
        return;
      }

      if (BackBuffer == null)
      {
        SyncBackBuffer();
        if (BackBuffer == null)
        {
          base.OnPaint(pe);
          return;
        }
      }

      // Smoothing applies to what is drawn on screen over the buffer, not to the buffer's own
      // contents.
      pe.Graphics.SmoothingMode = _SmoothingMode;

      // The whole client area is cleared first, so any part the buffer does not cover shows the
      // background.
      Miscel.ClearCanvas(pe.Graphics, this.ClientRectangle, this);

      RectReal view = Grapher.CurrentParams.VisualWindow;
      if (view.IsEmpty()) // can be, at Size.Empty, for instance
      {
        ClearRubberList();
        base.OnPaint(pe);
        return;
      }

      // In this path the overlays, rubber shapes and ruler marks are skipped, so each playback
      // frame costs one bitmap copy and one line.
      if (_TimelineRuler != null && _PlayingTimeline != TimeSpan.Zero)
      {
        DrawBackBufferTo(pe.Graphics);

        // The playing time in milliseconds maps to a pixel X. The Y value does not matter because
        // the line spans the full client height.
        PointF pt = Grapher.RealToPointF(new PointReal(_PlayingTimeline.TotalMilliseconds, 0));
        if (pt.X >= 0)
        {
          // The line is drawn on every paint, or a repaint at the same time would erase it.
          if (pt.X <= ClientSize.Width)
          {
            using (Pen penLive = new Pen(_TimelineRuler.CurrentFrameColor, 2))
            {
              pe.Graphics.DrawLine(penLive, pt.X, 0, pt.X, ClientSize.Height);
            }
            // Remembers where the line was drawn; the PlayingTimeline setter resets this to Empty.
            _PlayingTimelineLastPos = pt;
          }
        }
        base.OnPaint(pe);
        return;
      }   

      // The buffer may be stale here because Repaint and RepaintRect do nothing while updating.
      if (IsUpdating)
      {
        DrawBackBufferTo(pe.Graphics);
        base.OnPaint(pe);
        return;
      }

      if (_TracksSource == null)
        {
          ClearRubberList();
          DrawBackBufferTo(pe.Graphics);
          
          if( Grapher != null )
          {
           PaintOverlays( Grapher, pe.Graphics, view );
          }

          base.OnPaint(pe);
          return;
        }

      // Snapping items to their rows can change stored positions; when it does, Repaint redraws
      // the buffer before it is copied to the screen.
      if (AdjustTrackItemsPosition())
      {
        Repaint();
      }

      DrawBackBufferTo(pe.Graphics);
      base.OnPaint(pe);

      if (Grapher != null)
      {
        PaintOverlays(Grapher, pe.Graphics, view);
      }

      // Rubber shapes are drawn once and then removed, so each batch shows for a single paint.
      if (_RubberList.Count > 0)
      {
        if (Grapher != null)
        {
          _RubberList.Draw(Grapher, pe.Graphics, view);
        }
        _RubberList.Clear();
      }

      if (_TimelineRuler != null)
      {
        // A zero start and a zero end together mean no selection. Otherwise a band with alpha 64
        // in the rubber color spans it; for example, a start at pixel 100 and an end at 149 give a
        // rectangle 50 pixels wide.
        if (_TimelineRuler.SelectionStart != TimeSpan.Zero || _TimelineRuler.SelectionEnd != TimeSpan.Zero)
        {
          Color colRub = Globals.Preferences.RubberColor;
          using (Pen penRubber = new Pen(colRub, 1))
          {
            using (Brush brush = new SolidBrush(Color.FromArgb(64, colRub.R, colRub.G, colRub.B)))
            {
              PointF pt1 = Grapher.RealToPointF(new PointReal(_TimelineRuler.SelectionStart.TotalMilliseconds, 0));
              PointF pt2 = Grapher.RealToPointF(new PointReal(_TimelineRuler.SelectionEnd.TotalMilliseconds, 0));
              Rectangle rect = new Rectangle((int)pt1.X, 0, (int)(pt2.X - pt1.X + 1), ClientSize.Height);
              pe.Graphics.DrawRectangle(penRubber, rect);
              pe.Graphics.FillRectangle(brush, rect);
            }
          }
        }

        if (_TimelineRuler.Visible)
        {
          // The ruler is invalidated together with the track area so both show the same state.
          _TimelineRuler.Invalidate();
        }

        // The current-frame line is drawn only when its pixel X lies between 0 and the client
        // width.
        PointF pt0 = Grapher.RealToPointF(new PointReal(_TimelineRuler.CurrentTimeline.TotalMilliseconds, 0));
        if (pt0.X >= 0)
        {
          if (pt0.X <= ClientSize.Width)
          {
            using (Pen penLive = new Pen(_TimelineRuler.CurrentFrameColor, 2))
            {
              pe.Graphics.DrawLine(penLive, pt0.X, 0, pt0.X, ClientSize.Height);
            }
          }
        }

        // A zero mouse-over time means the pointer is not over the ruler, and no hover line is
        // drawn.
        if (_TimelineRuler.MouseOverTimeline != TimeSpan.Zero)
        {
          pt0 = Grapher.RealToPointF(new PointReal(_TimelineRuler.MouseOverTimeline.TotalMilliseconds, 0));
          if (pt0.X >= 0)
          {
            if (pt0.X <= ClientSize.Width)
            {
              using (Pen penMouseOver = new Pen(_TimelineRuler.MouseOverFrameColor, 2))
              {
                pe.Graphics.DrawLine(penMouseOver, pt0.X, 0, pt0.X, ClientSize.Height);
              }
            }
          }
        }
      }
            // AfterPaint handlers see everything the control has drawn except the banner and the
            // top border line.
            OnAfterPaint(pe);
            ShowTrialBanner(pe.Graphics, this.ClientRectangle);

            if (BorderStyle == BorderStyle.None)
            {
                // Draw an single top border for the trial banner.
                using (Pen penWindowFrame = new Pen(SystemColors.WindowFrame))
                {
                    pe.Graphics.DrawLine(penWindowFrame, new Point(0, 0), new Point(ClientSize.Width, 0));
                }
            }
        }

    public TimeSpan PlayingTimeline
    {
      get
      {
        return _PlayingTimeline;
      }
      // The last drawn position is reset with each new time.
      set
      {
        // Setting TimeSpan.Zero takes OnPaint out of the playback path on the next paint.
        _PlayingTimeline = value;
        _PlayingTimelineLastPos = PointF.Empty;
      }
    }

    public void OnSelectionChanged()
    {
      if (SelectionChanged != null)
      {
        SelectionChanged(this, EventArgs.Empty);
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThreadSafeList<TrackOverlay> Overlays
    {
      get
      {
        return _Overlays;
      }
    }

    /// <summary>
    /// Renders the visible overlays in list order while holding the list's lock, so an overlay
    /// later in the list draws on top of earlier ones.
    /// </summary>
    public void PaintOverlays(Grapher grapher, Graphics graphics, RectReal viewArea)
    {
      lock (Overlays)
      {
        foreach (TrackOverlay overlay in Overlays)
        {
          if (overlay.Visible)
          {
            overlay.Render(grapher, graphics, viewArea, ShapeDrawMode.Simple);
          }
        }
      }
    }

    public bool OnIsSelectionChanged()
    {
      // True when at least one SelectionChanged handler is attached.
      return SelectionChanged != null;
    }

    PointF _PlayingTimelineLastPos = PointF.Empty;
    /// <summary>
    /// While true, Refresh, Repaint and RepaintRect do nothing, and OnPaint shows the cached buffer
    /// unless playback is active.
    /// </summary>
    bool _IsUpdating;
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

    public override void Refresh()
    {
      // Only Refresh is held back; Invalidate is not overridden and still queues paints during an
      // update.
      if (IsUpdating)
      {
        return;
      }
      base.Refresh();
    }

    public void RefreshRect(RectReal viewArea)
    {
      // Converts the world rectangle to pixels and invalidates just that area. The back buffer is
      // not redrawn.
      this.Invalidate(Grapher.RealToRect(viewArea));
    }

    public void BeginUpdate()
    {
      // Calls do not nest: one CancelUpdate or EndUpdate clears the flag no matter how many
      // BeginUpdate calls came before.
      _IsUpdating = true;
    }

    public void CancelUpdate()
    {
      // Clears the flag without a refresh, so the screen keeps its old content until the next
      // paint.
      _IsUpdating = false;
    }

    public virtual void EndUpdate()
    {
      _IsUpdating = false;
      // Refresh repaints the screen from the buffer. The buffer itself is redrawn only if
      // OnPaint's row snapping changes an item.
      Refresh();
    }

    public event EventHandler TracksSourceChanged;

    public void OnTracksSourceChanged()
    {
      if (TracksSourceChanged != null)
      {
        TracksSourceChanged(this, EventArgs.Empty);
      }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      // Keeps the left-edge time and the current top (trackIndex -1) while the size changes.
      // BestFitView resets the viewport to the new size and repaints. Nothing is done without a
      // parent, with an empty client size, in design mode or while disposing.
      if (Grapher != null && Parent != null)
      {
        if (!ClientSize.IsEmpty && !Disposing && !IsDisposed && !DesignMode)
        {
          BestFitView(Grapher.CurrentParams.VisualWindow.Xmin, -1);
        }
      }
      base.OnSizeChanged(e);
    }

    /// <summary>
    /// Fits a window with the same world width as the current view. It starts at msecs, clamped to
    /// zero, or at the current left edge when msecs is negative. A track index of zero or more puts
    /// that track's top at the window top, while -1 keeps the current top. For example, trackIndex
    /// 2 with TrackHeight 40 gives top -80, and a 200 pixel client gives bottom -280.
    /// </summary>
    public void BestFitView(double msecs, int trackIndex)
    {
      var realParams = Grapher.CurrentParams;
      RectReal visual = realParams.VisualWindow;

      // The viewport is set first so that Window maps the new rectangle onto the current pixel
      // size.
      Grapher.SetViewPort(Size);

      var begin = (msecs >= 0) ? Math.Max(0, msecs) : visual.Xmin; 
      var end = begin + visual.Width;

      var top = trackIndex >= 0 ? Math.Min(0, -TracksSource.TrackHeight * trackIndex) : visual.Ymax;
      var bottom = top - ClientSize.Height;
      RectReal fitView = new RectReal(begin, bottom, end, top);
      Grapher.Window(fitView);
      Repaint();
    }

    /// <summary>
    /// Shifts the view by world deltas while keeping its size. The left edge is held at zero or
    /// more and the top at zero or less. For example, a view from 100 to 600 ms panned by -300
    /// would start at -200; side becomes -200, and the result spans 0 to 500.
    /// </summary>
    public void Panning(double deltaX, double deltaY)
    {
      RectReal visual = Grapher.CurrentParams.VisualWindow;

      double begin = visual.Emin.X + deltaX;
      double side = 0;
      if (begin < 0)
      {
        side = begin;
        begin -= side;
      }
      double end = visual.Emax.X + deltaX - side;

      double top = visual.Emax.Y + deltaY;
      side = 0;
      if (top > 0)
      {
        side = top;
        top -= side;
      }
      double bottom = visual.Emin.Y + deltaY - side;

      var newView = new RectReal(begin, bottom, end, top);
      Grapher.SetViewTo(newView);
      Repaint();
    }

    /// <summary>
    /// For each visible track it draws the separator lines and, if the track is open, the enabled,
    /// undeleted items that intersect the view. Items are sorted by TrackStart so later ones paint
    /// over earlier ones. An item whose Oid is in that track's selection draws in Selected mode.
    /// Where an item starts before the previous one ends, a cross line in the item's pen style
    /// marks the overlap.
    /// </summary>
    public void PaintTracks(Grapher grapher, Graphics graphics, RectReal view, TracksSelection selection)
    {
      if (_TracksSource == null || _TracksSource.Tracks.Count == 0 || !_TracksSource.IsOpened || view.IsEmpty())
      {
        return;
      }

      RectReal linkArea = view;
			bool drawStates = true;
			List<int> selOids = null;
			// A null or empty selection means nothing is drawn as selected.
			bool useSelection = selection != null ? selection.Count > 0 : false;

			TrackItem item;
      List<BaseTrackItem> orderedItems = new List<BaseTrackItem>();

      using (Pen penTrackSeparator = new Pen(_TrackSeparatorColor))
      using (Pen penTrackSeparatorShadow = new Pen(_TrackSeparatorShadowColor))
      {
      foreach (Track track in _TracksSource.Tracks)
			{
        var back = this.GetBackgroundTrack(track);

        // Tracks outside the view are skipped before their separators are drawn.
        if (!Globals.IsRectVisible(back.Bounds, view)) continue;

        Rectangle rect = grapher.RealToRect(back.Bounds);
        // The separator sits on the bottom pixel row of the track, and its shadow sits one pixel
        // below it.
        graphics.DrawLine(penTrackSeparator, new Point(0, rect.Bottom), new Point(ClientSize.Width, rect.Bottom));
        graphics.DrawLine(penTrackSeparatorShadow, new Point(0, rect.Bottom + 1), new Point(ClientSize.Width, rect.Bottom + 1));

        // A closed track shows only its separator lines.
        if (!track.IsOpened)
				{
					continue;
				}

        selOids = null;
        if (useSelection)
        {
          selection.TryGetValue(track, out selOids);
        }

        orderedItems.Clear();

        var storages = track.GetTrackItemStorageEnumerator();
        foreach (TrackItemStorage storage in storages)
        {
          if (storage.IsDeleted || !Globals.IsRectVisible(storage.Bounds, view))
          {
            continue;
          }

          // Each storage entry loads a fresh item. The storage Oid is copied onto it because the
          // selection lookup below matches on Oid.
          item = storage.LoadTrackItem();
          if (item.Enabled)
          {
            item.Oid = storage.Oid;
            orderedItems.Add((BaseTrackItem)item);
          }
        }

        if (orderedItems.Count == 0)
        {
          continue;
        }

        // this ensures track items to be drawn starting from first to last.
        var sorted = orderedItems.OrderBy((ti) => ti.TrackStart).ToList();

        for (int nItem = 0; nItem < sorted.Count; nItem++)
        {
          var current = sorted[nItem];

          // Selected mode applies only when the track's selected oid list contains this item's
          // Oid.
          ShapeDrawMode shapeDrawMode = (drawStates && selOids != null && selOids.IndexOf(current.Oid) >= 0) ?
                ShapeDrawMode.Selected : ShapeDrawMode.Simple;
          current.Draw(track, grapher, graphics, linkArea, shapeDrawMode);

          if (nItem > 0)
          {
            var previous = sorted[nItem - 1];
            // For a video-audio pair, the overlap test and the cross line use the first sub-item's
            // times and bounds rather than the pair's own.
            if (current is VideoAudioTrackItem)
              current = ((VideoAudioTrackItem)current).TrackItems[0] as BaseTrackItem;

            if (previous is VideoAudioTrackItem)
              previous = ((VideoAudioTrackItem)previous).TrackItems[0] as BaseTrackItem;

            // For example, a previous item ending at 5000 ms and a current item starting at 4000
            // ms overlap, so a cross line is drawn.
            if (current.TrackStart < previous.TrackEnd)
            {
              // Six points form three two-point parts, starting at indices 0, 2 and 4: two
              // diagonals crossing the overlap between the current item's start and the previous
              // item's end, and a vertical line at the previous item's end.
              var crossLine = new PolylineTrackItem(new PointReal[] 
                { current.Bounds.Emin, previous.Bounds.Emax,
                new PointReal(current.Bounds.Xmin, current.Bounds.Ymax),
                new PointReal(previous.Bounds.Xmax, previous.Bounds.Ymin),
                new PointReal(previous.Bounds.Xmax, previous.Bounds.Ymax),
                new PointReal(previous.Bounds.Xmax, previous.Bounds.Ymin)
              });
              
              crossLine.Points.Parts.Add(0);
              crossLine.Points.Parts.Add(2);
              crossLine.Points.Parts.Add(4);

              crossLine.PenStyle.CopyFrom(current.PenStyle);

              crossLine.Draw(track, grapher, graphics, linkArea, shapeDrawMode);
            }
          }
				}
			}
      }

      // The banner is drawn into the buffer only when painting with this control's own Grapher,
      // not with one passed in by a caller.
      if (grapher == Grapher)
      {
        ShowTrialBanner(graphics, Grapher.RealToRect(view));
      }
    }

    const string _TrialBanner = "Video AnimEditor Timeline Control - Evaluation Edition";

		/// <summary>
		/// Writes the banner text once in 8-point Tahoma at pixel (0,0) of the target, with no
		/// offset from the rectangle's X or Y.
		/// </summary>
		private void ShowTrialBanner(Graphics graphics, Rectangle clientRect)
		{
			string buf = _TrialBanner;
			Color textColor = Color.FromArgb(247, 226, 154);
			using (Brush brush = new SolidBrush(textColor))
			{
				using (Font font = new Font("Tahoma", 8, System.Drawing.FontStyle.Regular))
				{
					int y = 0;
					bool left2Right = false;

					SizeF size = graphics.MeasureString(buf, font);
					int step = clientRect.Height / 4;

					for (int i = 0; i < 1; i++)
					{
						int textY = y;
						int textX = 0;
						if (left2Right)
						{
							textX = clientRect.Width - (int)size.Width;
						}
						else
						{
							textX = 0;
						}
						graphics.DrawString(buf, font, brush, textX, textY);

						left2Right = !left2Right;
						y += step;
					}
				}
			}
		}

		protected virtual void OnAfterPaint(PaintEventArgs e)
    {
      // Handlers are looked up in the Events list each time the event is raised, so handlers added
      // through AfterPaint are the ones called.
      PaintEventHandler paintHandler = Events[AfterPaintEventKey] as PaintEventHandler;
      if (paintHandler != null)
        paintHandler(this, e);
    }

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

    BorderStyle _BorderStyle = BorderStyle.FixedSingle;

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
        // Only undefined enum values throw. UpdateStyles then reapplies CreateParams, so the new
        // border shows on the live window.
        if (_BorderStyle != value && !Enum.IsDefined(typeof(BorderStyle), value))
        {
          throw new InvalidEnumArgumentException("value", (int)value, typeof(BorderStyle));
        }
        _BorderStyle = value;

        this.UpdateStyles();
      }

    }

    protected override CreateParams CreateParams
    {
      get
      {
        // Both border bits are cleared first; FixedSingle then adds WS_BORDER and Fixed3D adds
        // WS_EX_CLIENTEDGE, so None keeps neither.
        const int WS_EX_CLIENTEDGE = 0x00000200;

        const int WS_BORDER = 0x00800000;

        CreateParams createParams = base.CreateParams;

        createParams.ExStyle &= (~WS_EX_CLIENTEDGE);
        createParams.Style &= (~WS_BORDER);

        switch (_BorderStyle)
        {
          case BorderStyle.FixedSingle:
            createParams.Style |= WS_BORDER;
            break;

          case BorderStyle.Fixed3D:
            createParams.ExStyle |= WS_EX_CLIENTEDGE;
            break;
        }

        return createParams;
      }
    }

    Color _BackColor2 = Color.Empty;
    public Color BackColor2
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

    /// <summary>
    /// With Solid, ClearBackground can clear the whole view with BackColor in one call.
    /// </summary>
    FillStyle _BackgroundFillStyle = FillStyle.Solid;
    [DefaultValue(typeof(FillStyle), "Solid")]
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

    QuickGradientLinearDirection _BackgroundLinearGradientDirection = QuickGradientLinearDirection.Diagonal;
    [DefaultValue(typeof(QuickGradientLinearDirection), "Diagonal")]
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

    /// <summary>
    /// The FindTrackItem overloads all delegate to Utils.FindTrackItem with this control for world
    /// coordinates. The ones without foundNumPointIndex discard the point index.
    /// </summary>
    public bool FindTrackItem(double x, double y, out Track foundTrack, out int foundOid, out int foundNumPointIndex, List<string> selectedLayers)
    {
      return Utils.FindTrackItem(this, x, y, out foundTrack, out foundOid, out foundNumPointIndex, selectedLayers);
    }

		public bool FindTrackItem(double x, double y, out Track foundTrack, out int foundOid)
		{
			return Utils.FindTrackItem(this, x, y, out foundTrack, out foundOid, out _);
		}

    public bool FindTrackItem(double x, double y, List<TrackOidPair> list)
    {
      return Utils.FindTrackItem(this, x, y, list);
    }

    public bool FindTrackItem(double x, double y, List<TrackOidPair> list, List<int> ignoreShapes)
    {
      return Utils.FindTrackItem(this, x, y, list, ignoreShapes);
    }

    public bool FindTrackItem(double x, double y, out Track foundTrack, out int foundOid, List<TrackOidPair> list)
    {
      // This overload passes GuideSnapAperture.X as the hit tolerance and no layer name.
      return Utils.FindTrackItem(this, x, y, GuideSnapAperture.X, null, out foundTrack, out foundOid, out _, list);
    }

    public bool FindTrackItem(double x, double y, out Track foundTrack, out int foundOid, out int foundNumPointIndex)
    {
      return Utils.FindTrackItem(this, x, y, out foundTrack, out foundOid, out foundNumPointIndex);
    }

		public bool FindTrackItem(double x, double y, int aperture, string layerName, out Track foundTrack, out int foundOid, out int foundNumPointIndex, List<TrackOidPair> list)
		{
			return Utils.FindTrackItem(this, x, y, aperture, layerName, out foundTrack, out foundOid, out foundNumPointIndex, list);
		}

		public bool FindTrackItem(double x, double y, int aperture, string layerName, out Track resultTrack, out int resultOid, out int resultNumPointIndex, List<TrackOidPair> list, FindOptions options)
		{
      return Utils.FindTrackItem(this, x, y, aperture, layerName, out resultTrack, out resultOid, out resultNumPointIndex, list, options);
		}

		public void ClearRubberList()
		{
			_RubberList.Clear();
		}

		public void Add2RubberList(TrackItem trackItem, bool showDisabledControlPoints, bool forceShowControlPoints, bool showTransformPoints)
		{
			// The control and transform point flags are ORed with the control-wide visibility
			// switches, so those switches can only turn points on.
			_RubberList.Add(new RubberItem(trackItem, showDisabledControlPoints, forceShowControlPoints || ControlPointsVisible, showTransformPoints || TransformPointsVisible));
		}

		public void Add2RubberList(List<TrackItem> list, bool showDisabledControlPoints, bool forceShowControlPoints, bool showTransformPoints)
		{
			for (int i = 0; i < list.Count; i++)
			{
				_RubberList.Add(new RubberItem(list[i], showDisabledControlPoints, forceShowControlPoints || ControlPointsVisible, showTransformPoints || TransformPointsVisible));
			}
		}

		public void Add2RubberList(List<TrackItem> list, Color color, bool showDisabledControlPoints, bool forceShowControlPoints, bool showTransformPoints)
		{
			for (int i = 0; i < list.Count; i++)
			{
				_RubberList.Add(new RubberItem(list[i], color, showDisabledControlPoints, forceShowControlPoints || ControlPointsVisible, showTransformPoints || TransformPointsVisible));
			}
		}

		/// <summary>
		/// With eachColor, each item is drawn in its own pen color and items without a PenStyle are
		/// left out. Without it, the call falls back to the overload that uses no color.
		/// </summary>
		public void Add2RubberList(List<TrackItem> list, bool eachColor, bool showDisabledControlPoints, bool forceShowControlPoints, bool showTransformPoints)
		{
			if (false == eachColor)
			{
				Add2RubberList(list, showDisabledControlPoints, forceShowControlPoints, showTransformPoints);
				return;
			}

			for (int i = 0; i < list.Count; i++)
			{
				TrackItem ti = list[i];
				if (ti.PenStyle != null)
				{
					_RubberList.Add(new RubberItem(ti, ti.PenStyle.Color, showDisabledControlPoints, forceShowControlPoints || ControlPointsVisible, showTransformPoints || TransformPointsVisible));
				}
			}
		}

		/// <summary>
		/// Adds a RubberTrackItem only if no listed entry matches by TrackItemEquals. A failed
		/// TryGet ends the scan, and the item is then treated as not listed.
		/// </summary>
		public void Add2RubberList(TrackItem trackItem)
		{
			// add only not contained in list
			bool alreadyListed = false;
			for (int i = 0; i < _RubberList.Count; i++)
			{
				if (false == _RubberList.TryGet(i, out IRubberDraw rd))
				{
					break;
				}
				if (rd.TrackItemEquals(trackItem))
				{
					alreadyListed = true;
					break;
				}
			}

			if (alreadyListed)
				return;

			_RubberList.Add(new RubberTrackItem(trackItem));
		}

		public void Add2RubberList(RubberItem item)
		{
			_RubberList.Add(item);
		}

		public void Add2RubberList(RubberDrawSelection item)
		{
			_RubberList.Add(item);
		}

		public void Add2RubberList(RubberDrawImage item)
		{
			_RubberList.Add(item);
		}

		public void Add2RubberList(TrackOidPair item)
		{
			_RubberList.Add(item);
		}

		public void Add2RubberList(List<TrackItem> list)
		{
			// The whole list is wrapped as a single rubber entry, with no duplicate check.
			_RubberList.Add(new RubberTrackItemList(list));
		}

		bool _HideVertexNumber = false;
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

    [Description("This event is fired when a shape is double clicked on the map.")]
    public event TrackItemSelectEventHandler TrackItemDblClick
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

    public void OnTrackitemDblClick(Track track, int oid)
    {
      // Handlers are fetched from the Events list under TrackItemDblClickEventKey and receive the
      // track and item oid.
      TrackItemSelectEventHandler trackItemDblClickEventHandler = Events[TrackItemDblClickEventKey] as TrackItemSelectEventHandler;
      if (trackItemDblClickEventHandler != null)
      {
				trackItemDblClickEventHandler(this, new TrackItemEventArgs(track, oid));
      }
    }

    public void RefreshIfRubberList()
    {
      // Refreshes only when rubber shapes are waiting, since OnPaint is what draws and then clears
      // them.
      if (_RubberList.Count > 0)
      {
        this.Refresh();
      }
    }

    public void InvalidateIfRubberList()
    {
      // Same check as RefreshIfRubberList, but it queues the paint instead of painting at once.
      if (_RubberList.Count > 0)
      {
        this.Invalidate();
      }
    }

    public event EventHandler Repainting;

    public void OnRepainting()
    {
      if (Repainting != null)
      {
        Repainting(this, EventArgs.Empty);
      }
    }

    public event EventHandler Repainted;

    public void OnRepainted()
    {
      if (Repainted != null)
      {
        Repainted(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Set between BeginRepaint and EndRepaint. RepaintRect returns false while it is set, so a
    /// Repainting handler cannot start a nested repaint.
    /// </summary>
    bool _IsRepainting = false;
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

    public void EndRepaint()
    {
      // The flag is cleared before Repainted is raised, so a Repainted handler may start a new
      // repaint.
      _IsRepainting = false;
      OnRepainted();
    }

    public void BeginRepaint()
    {
      _IsRepainting = true;
      OnRepainting();
    }

    /// <summary>
    /// Redraws the whole current view into the back buffer and then repaints the ruler. Nothing
    /// happens while updating.
    /// </summary>
    public void Repaint()
    {
      if (_IsUpdating)
      {
        return;
      }

      if (_BackBuffer == null)
      {
        SyncBackBuffer();
      }

      RepaintRect(Grapher.CurrentParams.VisualWindow);
      if (TimelineRuler != null)
        TimelineRuler.Repaint();
    }

    TimelineRuler _TimelineRuler;
    [Description("The timeline ruler.")]
    public TimelineRuler TimelineRuler
    {
      get
      {
        return _TimelineRuler;
      }
      set
      {
        // Moves the Disposed subscription from the old ruler to the new one, so when a ruler is
        // disposed the reference is cleared and painting stops using it.
        if (value == _TimelineRuler) return;
        if (_TimelineRuler != null) _TimelineRuler.Disposed -= new EventHandler(TimelineRulerDisposed);
        if (value != null) value.Disposed += new EventHandler(TimelineRulerDisposed);
        _TimelineRuler = value;
      }
    }

    void TimelineRulerDisposed(object sender, EventArgs e)
    {
      _TimelineRuler = null;
    }

    /// <summary>
    /// Clips the view to the current visual window, resizes the buffer to the control if needed,
    /// and repaints it between BeginRepaint and EndRepaint. Returns false for a null or empty view,
    /// an empty clip, no buffer, an empty size, or while updating or already repainting.
    /// </summary>
    public bool RepaintRect(RectReal? view)
    {
      if ( BackBuffer == null || _IsRepainting || _IsUpdating || Size.IsEmpty || !view.HasValue || view.Value.IsEmpty())
      {
        return false;
      }

      if (view.HasValue)
      {
        RectReal currVisualWindow = Grapher.CurrentParams.VisualWindow;

        // For example, a view spanning 0 to 10000 ms against a window from 2000 to 6000 ms is cut
        // to 2000 to 6000 ms, provided the Y extents also overlap.
        if (view.Value.Xmin < currVisualWindow.Xmin ||
          view.Value.Ymin < currVisualWindow.Ymin ||
          view.Value.Xmax > currVisualWindow.Xmax ||
          view.Value.Ymax > currVisualWindow.Ymax)
        {
          view = view.Value.IntersectRect(currVisualWindow);
          if (view.Value.IsEmpty())
          {
            return false;
          }
        }
      }

      Size size = Size;

      // ensure a sizeable BackBuffer.
      if( size.Width >= 2 && size.Height >= 2 )
      {
        if (_BackBuffer.Width != size.Width || _BackBuffer.Height != size.Height)
        {
          SyncBackBuffer();
        }
      }

      BeginRepaint();
      try
			{
				// The finally block clears the repaint flag, raises Repainted and invalidates even
				// if drawing throws.
				return RepaintRect(Grapher, view, true);
			}
      finally
      {
        EndRepaint();
        this.Invalidate();
      }
    }

    /// <param name="view">View world coordinates to repaint. Use RectReal.MaxValue for all extents views.</param>
    /// <param name="clear">Clear back buffer.</param>
    public bool RepaintRect(Grapher grapher, RectReal? view, bool clear)
    {
      if (_TracksSource == null) return false;

      if (view.HasValue)
      {
        RectReal visualWindow = grapher.CurrentParams.VisualWindow;

        if (view.Value.Emin.X < visualWindow.Emin.X ||
          view.Value.Emin.Y < visualWindow.Emin.Y ||
          view.Value.Emax.X > visualWindow.Emax.X ||
          view.Value.Emax.Y > visualWindow.Emax.Y)
        {
          view = view.Value.IntersectRect(visualWindow);
          if (view.Value.IsEmpty())
          {
            return false;
          }
        }
      }

      if (_gxOff == null)
      {
        SyncBackBuffer();
      }

      if (clear)
      {
        ClearBackground(grapher, _gxOff, view);
      }

      PaintTracks(grapher, _gxOff, grapher.CurrentParams.VisualWindow, _Selection);
      this.Invalidate();
      return true;
    }

    public void ClearBackground(Grapher grapher, Graphics graphics, RectReal? area)
    {
        // A null area means the grapher's whole visual window.
        var viewArea = area.HasValue ? area.Value : grapher.CurrentParams.VisualWindow;
        Rectangle rect = grapher.RealToRect(viewArea);

      // A solid fill over the whole view, or an area that maps to an empty pixel rectangle, clears
      // the whole target with BackColor. Otherwise only the area's pixel rectangle is filled with
      // the control's background.
      if (BackgroundFillStyle == FillStyle.Solid && viewArea == grapher.CurrentParams.VisualWindow || rect.IsEmpty)
      {
        graphics.Clear(BackColor);
        return;
      }

      Miscel.ClearCanvas(graphics, rect, this);
    }

    // returns null if there is no tracks source.
    public BackgroundTrack GetBackgroundTrack(Track track)
    {
      if (_TracksSource == null)
      {
        return null;
      }

      int nTrack = track.Index;
      var yTop  = 0 - nTrack * TracksSource.TrackHeight;
      var yBottom = yTop - TracksSource.TrackHeight;

      PointReal pMin = new PointReal(_Grapher.CurrentParams.VisualWindow.Xmin, yBottom);
      PointReal pMax = new PointReal(_Grapher.CurrentParams.VisualWindow.Xmax, yTop);
      return new BackgroundTrack(pMin, pMax);
    }

    // Return if any modification was made.
    private bool AdjustTrackItemsPosition()
    {
      if (_TracksSource == null)
      {
        return false;
      }

      bool modified = false;
      var trackItems = new Dictionary<int, TrackItem>();

      for (int nTrack = 0; nTrack < _TracksSource.Tracks.Count; nTrack++)
      {
        TrackItem item;
        double upper;
        double lower;

        this.TracksSource.GetTrackItemYPos(nTrack, out lower, out upper);

        Track track = _TracksSource.Tracks[nTrack];
        var storageEnumerator = track.GetTrackItemStorageEnumerator();
        foreach (TrackItemStorage tiStorage in storageEnumerator)
        {
          if (tiStorage.IsDeleted) continue;

          int trackItemID = tiStorage.TrackItemID;
          // One item per TrackItemID is created once and reloaded from each storage entry instead
          // of being allocated again for every entry.
          if (!trackItems.TryGetValue(trackItemID, out item))
          {
            item = TimelineGlobals.CreateTrackItem(trackItemID, tiStorage.NumPoints);
            trackItems.Add(trackItemID, item);
          }
          tiStorage.LoadTrackItem(item);

          if (item is GroupTrackItem)
          {
            for (int nSubItem = 0; nSubItem < ((GroupTrackItem)item).TrackItems.Count; nSubItem++)
            {
              TrackItem subItem = ((GroupTrackItem)item).TrackItems[nSubItem];
              double upperSub;
              double lowerSub;
              this.TracksSource.GetTrackItemYPos(nTrack + nSubItem, out lowerSub, out upperSub);

              // Exact equality with the row bounds means the sub-item is already in place and is
              // skipped.
              if (subItem.Bounds.Ymin == lowerSub && subItem.Bounds.Ymax == upperSub)
              {
                continue;
              }

              if (subItem.Points.Count == 2)
              {
                subItem.BeginUpdate();
                subItem.Points[0] = new PointReal(subItem.Points[0].X, lowerSub);
                subItem.Points[1] = new PointReal(subItem.Points[1].X, upperSub);
                subItem.EndUpdate();
                modified = true;
              }
            }
            // The group's bounds are recomputed from its moved sub-items before the group is
            // stored.
            if (modified)
            {
              item.UpdateBounds();
              tiStorage.UpdateTrackItem(item);
            }
          }
          else
          {
            if (item.Bounds.Ymin == lower && item.Bounds.Ymax == upper)
            {
              continue;
            }

            if (item.Points.Count == 2)
            {
              item.BeginUpdate();
              item.Points[0] = new PointReal(item.Points[0].X, lower);
              item.Points[1] = new PointReal(item.Points[1].X, upper);
              item.EndUpdate();
              tiStorage.UpdateTrackItem(item);
              modified = true;
            }
          }
        }
      }

      return modified;
    }

    /// <summary>
    /// Returns the single selected item, loaded from its track, along with that track and its oid.
    /// Unless exactly one item is selected, it returns null with track null and oid 0.
    /// </summary>
    public TrackItem GetCurrentOneSelectedTrackItem(out Track track, out int oid)
    {
      track = null;
      oid = 0;
      if (Selection.SelectedCount != 1)
      {
        return null;
      }
      foreach (var pr in Selection)
      {
        track = pr.Key;
        oid = pr.Value[0];
        return pr.Key.LoadTrackItem(oid);
      }
      return null;
    }

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		protected override void Dispose(bool disposing)
		{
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
	}
}
