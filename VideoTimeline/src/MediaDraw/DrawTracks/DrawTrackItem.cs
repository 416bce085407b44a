using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.RTreeCore;
using FontStyle = Icm.MediaGis.Core.FontStyle;

namespace VideoTimeline.MediaDraw.DrawTracks
{
/// <summary>
/// Abstract base for items drawn on a track: holds the point list, cached bounds, an optional
/// pending transform and selection state, and provides spatial tests, control-point drawing,
/// copying and binary persistence.
/// </summary>
public abstract class DrawTrackItem : ICloneable
{
    private int _Oid = 0;
    private int _Tag2 = 0;
    private object _Tag = null;
    private string _Name = null;

    Vector _Points;
    protected RectReal _Bounds;
    IntegerList _SelectedVertices;
    ControlPointType _ControlPointsToShow;
    MatrixReal _TransformMatrix;

    protected virtual int GetTrackItemID()
    {
        return -1;
    }

    public int TrackItemID
    {
        get
        {
            return GetTrackItemID();
        }
    }

    public int Oid
    {
        get
        {
            return _Oid;
        }
        set
        {
            _Oid = value;
        }
    }

    private Boolean _Enabled = true;

    public Boolean Enabled
    {
        set
        {
            _Enabled = value;
        }
        get
        {
            return (_Enabled);
        }
    }

    public DrawTrack DrawTrack { get; set; }

    public int Tag2
    {
        get
        {
            return _Tag2;
        }
        set
        {
            _Tag2 = value;
        }
    }

    public object Tag
    {
        get
        {
            return _Tag;
        }
        set
        {
            _Tag = value;
        }
    }

    public string Name
    {
        get
        {
            return _Name;
        }
        set
        { _Name = value; }
    }

    public Vector Points
    {
        get
        {
            return _Points;
        }
        set
        {
            _Points = value;
        }
    }

    public DrawTrackItem(int numpts, bool cangrow)
    {
        _Bounds = RectReal.Invalid;
        _Points = new Vector(numpts);
        _Points.CanGrow = cangrow;
        Initialize();
        // The change handler is attached only after Initialize, so points a subclass adds there do
        // not trigger bounds updates through it; bounds stay Invalid until something else calls
        // UpdateBounds.
        _Points.Change = new ValueChanged(UpdateBounds);
    }

    protected virtual Vector GetDrawPoints()
    {
        return _Points;
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Vector DrawPoints
    {
        get
        {
            return GetDrawPoints();
        }
    }

    protected virtual RectReal GetBounds()
    {
        return _Bounds;
    }

    protected virtual void SetBounds(RectReal value)
    {
        _Bounds = value;
    }

    public RectReal Bounds
    {
        get
        {
            return GetBounds();
        }
        set
        {
            SetBounds(value);
        }
    }

    public IntegerList SelectedVertices
    {
        get
        {
            return _SelectedVertices;
        }
        set
        {
            _SelectedVertices = value;
        }
    }

    public ControlPointType ControlPointsToShow
    {
        get
        {
            return _ControlPointsToShow;
        }
        set
        {
            _ControlPointsToShow = value;
        }
    }

    protected virtual PenStyle GetPenStyle()
    {
        return null;
    }

    protected virtual void SetPenStyle(PenStyle value)
    {
        return;
    }

    public PenStyle PenStyle
    {
        get
        {
            return GetPenStyle();
        }
        set
        {
            SetPenStyle(value);
        }
    }

    protected virtual BrushStyle GetBrushStyle()
    {
        return null;
    }

    protected virtual void SetBrushStyle(BrushStyle value)
    {
        return;
    }

    public BrushStyle BrushStyle
    {
        get
        {
            return GetBrushStyle();
        }
    }

    protected virtual FontStyle GetFontStyle()
    {
        return null;
    }

    protected virtual void SetFontStyle(FontStyle value)
    {
        return;
    }

    public FontStyle FontStyle
    {
        get
        {
            return GetFontStyle();
        }
        set
        {
            SetFontStyle(value);
        }
    }

    public virtual void Draw(DrawTrack track, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode mode)
    {
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MatrixReal TransformMatrix
    {
        get
        {
            return _TransformMatrix;
        }
        set
        {
            // A null or identity matrix is stored as null, so HasTransform and the null checks
            // elsewhere treat "no transform" and "identity" the same way.
            if (value == null || value.IsEqualTo(MatrixReal.IDENTITY_MATRIX2D))
            {
                _TransformMatrix = null;
            }
            else
            {
                if (_TransformMatrix == null)
                {
                    // The incoming matrix is copied into an owned instance rather than stored by
                    // reference, so a later change to the caller's matrix does not move this item.
                    _TransformMatrix = new MatrixReal(false);
                }
                _TransformMatrix.CopyFrom(value);
            }
            // While the points are inside a BeginUpdate block, the bounds refresh is left to
            // EndUpdate.
            if (!_Points.InUpdate())
            {
                UpdateBounds();
            }
        }
    }

    public void ResetTransform()
    {
        TransformMatrix = null;
    }

    public void TranslateTransform(double tx, double ty)
    {
        // The lazily created matrix starts from the constructor's true flag before the new step is
        // premultiplied into it.
        if (_TransformMatrix == null)
        {
            _TransformMatrix = new MatrixReal(true);
        }
        // Unlike the TransformMatrix setter, the Translate, Rotate, Scale, Skew and Matrix helpers
        // change the matrix in place and do not refresh Bounds; call UpdateBounds or EndUpdate
        // afterwards.
        MatrixReal.Matrix3x3PreMultiply(MatrixReal.Translate2D(tx, ty), _TransformMatrix);
    }

    public void RotateTransform(double angle, PointReal referencePoint)
    {
        if (_TransformMatrix == null)
        {
            _TransformMatrix = new MatrixReal(true);
        }
        // Premultiplying makes this step act after every transform already accumulated.
        MatrixReal.Matrix3x3PreMultiply(MatrixReal.Rotate2D(angle, referencePoint), TransformMatrix);
    }

    public void ScaleTransform(double sx, double sy, PointReal referencePt)
    {
        if (_TransformMatrix == null)
        {
            _TransformMatrix = new MatrixReal(true);
        }
        MatrixReal.Matrix3x3PreMultiply(MatrixReal.Scale2D(sx, sy, referencePt), TransformMatrix);
    }

    public void SkewTransform(double phix, double phiy)
    {
        if (_TransformMatrix == null)
        {
            _TransformMatrix = new MatrixReal(true);
        }
        MatrixReal.Matrix3x3PreMultiply(MatrixReal.Skew2D(phix, phiy), TransformMatrix);
    }

    public void ReflectionTransform()
    {
    }

    public void MatrixTransform(MatrixReal m)
    {
        if (m != null)
        {
            if (_TransformMatrix == null)
            {
                _TransformMatrix = new MatrixReal(true);
            }
            MatrixReal.Matrix3x3PreMultiply(m, TransformMatrix);
        }
    }

    public virtual void ApplyTransform()
    {
        if (_TransformMatrix == null)
        {
            return;
        }
        // If the caller already opened an update block, this method neither closes it nor
        // refreshes bounds; that is left to the caller's EndUpdate.
        bool inUpdate = _Points.InUpdate();
        if (!inUpdate)
        {
            _Points.BeginUpdate();
        }
        for (int index = 0; index < _Points.Count; index++)
        {
            // Each point is moved with the current matrix, so the matrix has to be reset below,
            // after the loop, or the same transform would be applied twice.
            _Points[index] = MatrixReal.TransformPoint2D(_Points[index], TransformMatrix);
        }
        ResetTransform();
        if (!inUpdate)
        {
            _Points.EndUpdate();
            UpdateBounds();
        }
    }

    public virtual double Perimeter
    {
        get
        {
            return DrawPoints.Perimeter(false);
        }
    }

    public virtual double Area
    {
        get
        {
            return Globals.Area2D(DrawPoints);
        }
    }

    public void CopyFrom(DrawTrackItem source)
    {
        // Copying between different concrete types is silently ignored, because a subclass's
        // stream layout only matches its own type.
        if (!source.GetType().Equals(GetType()))
        {
            return;
        }

        // The transform is copied first; later, Bounds is overwritten with the source's value, so
        // the bounds computed from the loaded points are not the final ones.
        TransformMatrix = source.TransformMatrix;

        // The copy round-trips through the item's own binary format, so every field a subclass
        // saves is copied without a separate copy routine.
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        BinaryReader reader = new BinaryReader(stream);
        try
        {
            source.SaveToStream(writer);
            // Writer and reader share one stream; the stream is rewound so the reader starts at
            // the first byte the writer produced.
            writer.BaseStream.Seek(0, SeekOrigin.Begin);
            LoadFromStream(reader);
            Bounds = source.Bounds;
        }
        finally
        {
            writer.Close();
            reader.Close();
            stream.Close();
        }
    }

    public void BeforeDelete(int oid)
    {
    }

    public void BeginUpdate()
    {
        _Points.BeginUpdate();
    }

    public virtual void Centroid(out PointReal p)
    {
        Globals.FindCG(GetDrawPoints(), out p, TimelineGlobals.Preferences.CentroidAsCG);
    }

    bool HasCommonPoint(DrawTrackItem item)
    {
        int i, j;
        Vector m_P = DrawPoints, t_P = item.DrawPoints;

        for (i = 0; i < m_P.Count; i++)
        {
            for (j = 0; j < t_P.Count; j++)
            {
                if (m_P[i] == t_P[j])
                {
                    return true;
                }
            }
        }
        return false;
    }

    bool HasEdgeTouched(DrawTrackItem item)
    {
        // Items whose bounding boxes overlap in either direction are not counted as touching at
        // the edge.
        if (item.Contains(this) || Contains(item))
        {
            return false;
        }
        if (!HasCommonPoint(item))
        {
            double dmin = 0;
            PointReal ptm = new PointReal(0, 0), pti = new PointReal(0, 0);

            Globals.GetMinimumDistance2D(DrawPoints, item.DrawPoints, out dmin, out ptm, out pti);
            // The distance is compared against a tolerance of 1e-6 rather than zero, to absorb
            // floating-point error.
            return (dmin <= 0.000001);
        }
        return false;
    }

    public virtual bool ContainsValidInfo()
    {
        return true;
    }

    internal void DrawControlPoints(bool showDisabled, Grapher grapher, Graphics graphics, RectReal visualWindow, bool transfPts, bool hideVertexNumber, Color penColor, Color fillColor)
    {
        Color pcol = showDisabled ? TimelineGlobals.Preferences.ControlPointsDisabledColor : TimelineGlobals.Preferences.ControlPointsPenColor;
        Color stcol = showDisabled ? TimelineGlobals.Preferences.ControlPointsDisabledFillColor : TimelineGlobals.Preferences.ControlPointNodeStartFillColor;
        Color ecol = showDisabled ? TimelineGlobals.Preferences.ControlPointsDisabledFillColor : TimelineGlobals.Preferences.ControlPointNodeEndFillColor;
        Vector cpts = GetControlPoints();
        if (cpts == null)
        {
            return;
        }

        // A closed outline repeats its first point at the end; the duplicate is skipped so that
        // vertex is not drawn twice.
        bool omit_last = cpts.Count > 1 && cpts[0].FuzzEquals(cpts[cpts.Count - 1]);
        Pen pen = new Pen(pcol, grapher.InchesToDistY(TimelineGlobals.Preferences.RubberPenWeight));

        try
        {
            int w = TimelineGlobals.Preferences.ControlPointsWidth / 2;
            // A selected node is drawn larger by a factor of 20/12; for example, a half-width of 6
            // becomes 10.
            int v = (int)(w * 20.0 / 12.0);
            PointReal p;
            Point c, l = new Point(0, 0);
            for (int i = 0; i < cpts.Count; i++)
            {
                if ((omit_last) && (i == cpts.Count - 1))
                {
                    continue;
                }
                p = MatrixReal.TransformPoint2D(cpts[i], TransformMatrix);
                if (Globals.IsPointInBox2D(p, visualWindow))
                {
                    c = grapher.RealToPoint(p);
                    int ws;
                    ControlPointType pct_p = GetControlPointType(i);
                    // External control points are drawn only when transfPts is set.
                    if (((pct_p & ControlPointType.External) != 0) && !(transfPts))
                    {
                        continue;
                    }
                    // A ControlPointsToShow value of zero means no filter: every type is shown.
                    if (ControlPointsToShow != 0 && (pct_p & ControlPointsToShow) == 0)
                    {
                        continue;
                    }

                    // The larger size applies only to a pure Node that is in SelectedVertices.
                    if ((pct_p == ControlPointType.Node) && (SelectedVertices != null) && (SelectedVertices.IndexOfValue(i) >= 0))
                    {
                        ws = v;
                    }
                    else
                    {
                        ws = w;
                    }

                    if ((pct_p & ControlPointType.Node) != 0)
                    {
                        l = new Point(c.X - ws, c.Y - ws);
                        // ws << 1 doubles the half-width, giving a square of side 2*ws centred on
                        // the point.
                        Rectangle crect = new Rectangle(l.X, l.Y, ws << 1, ws << 1);
                        using (LinearGradientBrush l_brushdia = new LinearGradientBrush(crect, stcol, ecol, LinearGradientMode.Vertical))
                        {
                            graphics.FillRectangle(l_brushdia, crect);
                        }
                    }
                    else
                    {
                        if (pct_p == ControlPointType.External)
                        {
                            l = c;
                            // The External marker is drawn one pixel larger on each side than a
                            // node of the same size, then crossed with two diagonals.
                            Rectangle crect1 = new Rectangle(l.X - ws - 1, l.Y - ws - 1, (ws << 1) + 2, (ws << 1) + 2);
                            using (LinearGradientBrush brushdia = new LinearGradientBrush(crect1, stcol, ecol, LinearGradientMode.Vertical))
                            {
                                graphics.FillRectangle(brushdia, crect1);
                            }
                            graphics.DrawLine(pen, new Point(l.X - ws, l.Y - ws), new Point(l.X + ws, l.Y + ws));
                            graphics.DrawLine(pen, new Point(l.X - ws, l.Y + ws), new Point(l.X + ws, l.Y - ws));
                            graphics.DrawRectangle(pen, crect1);
                        }
                    }
                }
            }
        }
        finally
        {
            if (pen != null) pen.Dispose();
        }
    }

    public void EndUpdate()
    {
        _Points.EndUpdate();
        UpdateBounds();
    }

    public virtual Vector GetControlPoints()
    {
        return _Points;
    }

    public virtual ControlPointType GetControlPointType(int index)
    {
        return ControlPointType.Node;
    }

    public virtual void UpdateControlPoint(int index, ControlPointType pttype, PointReal value)
    {
        // An index past the end is ignored instead of growing the list; a negative index is not
        // checked here.
        if (index > _Points.Count - 1)
        {
            return;
        }
        _Points[index] = value;
    }

    public Boolean HasTransform()
    {
        return (_TransformMatrix != null);
    }

    public virtual void Initialize()
    {
    }

    public Boolean IntersectShape(DrawTrackItem item)
    {
        Vector vt1 = GetDrawPoints();
        Vector vt2 = item.DrawPoints;
        return Globals.VectIntersect(vt2, vt1, null, true, true);
    }

    public virtual Boolean IsClosed()
    {
        return false;
    }

    public virtual Boolean FullyContains(DrawTrackItem item)
    {
        return TrackRTree.Contains_rect(Bounds, item.Bounds);
    }

    public virtual Boolean Contains(DrawTrackItem item)
    {
        return TrackRTree.Overlaps_rect(Bounds, item.Bounds);
    }

    public virtual Boolean Intersects(DrawTrackItem item)
    {
        RectReal rd = TrackRTree.Intersect_rect(Bounds, item.Bounds);
        return rd != RectReal.Invalid;
    }

    public virtual Boolean ContainsCentroid(DrawTrackItem item)
    {
        PointReal p;
        item.Centroid(out p);
        return Globals.IsPointInBox2D(p, Bounds);
    }

    public virtual Boolean Outside(DrawTrackItem item)
    {
        // True for disjoint boxes and for boxes that intersect without this one holding the
        // item's whole box.
        return TrackRTree.Disjoint_rect(Bounds, item.Bounds) || (Intersects(item) && !FullyContains(item));
    }

    public virtual Boolean FullyOutside(DrawTrackItem item)
    {
        return TrackRTree.Disjoint_rect(Bounds, item.Bounds);
    }

    public Boolean IsInsideShape(DrawTrackItem item, Boolean fullInside)
    {
        double dist, dmin = 0.00000001;
        Vector vt1, vt2, vM, vI, pt;
        Boolean all_inside = false, points_inside, has_intersection;

        // A single point is tested by fuzzy equality against another single point, or for lying
        // inside or on a closed item with more than one point.
        if (Points.Parts.Count < 2 && Points.Count == 1)
        {
            if (item.Points.Count == 1)
            {
                return Points[0].FuzzEquals(item.Points[0]);
            }
            else
            {
                return (item is DrawClosedTrackItem) && (item.Points.Count > 1) && ((item.DrawPoints.PointInPolygon2D(Points[0], out dist, 0, item.TransformMatrix) >= -2));
            }
        }

        // Multi-part vectors use the raw Points; single-part ones use DrawPoints.
        vM = (Points.Parts.Count < 2) ? DrawPoints : Points;
        vI = (item.Points.Parts.Count < 2) ? item.DrawPoints : item.Points;
        if ((this is DrawClosedTrackItem) && (item is DrawClosedTrackItem) && (vM.Count > 2) && (vI.Count > 2))
        {
            int vMnop = vM.Parts.Count;
            int vMs = 0;
            int j, i, np = 0;
            int vMip, vMfp;

            if (vMnop < 2)
            {
                vMip = 0;
                vMfp = vM.Count - 1;
            }
            else
            {
                // Parts holds the start index of each part, so a part ends one before the next
                // part's start and the last part runs to Count - 1.
                vMip = (int)vM.Parts[0]; vMfp = (int)(vM.Parts[1] - 1);
            }

            int vIs;
            int vIip, vIfp;
            int vInop;
            bool any_intersection;
            vt1 = new Vector(vM.Count);
            vt2 = new Vector(vI.Count);
            pt = new Vector(2);
            pt.Add(PointReal.Empty);
            pt.Add(PointReal.Empty);
            while (true)
            {
                vt1.Clear();
                for (j = vMip; j <= vMfp; j++)
                {
                    vt1.Add(vM[j]);
                }
                vInop = vI.Parts.Count;
                vIs = 0;
                if (vInop < 2)
                {
                    vIip = 0;
                    vIfp = vI.Count - 1;
                }
                else
                {
                    vIip = (int)vI.Parts[0];
                    vIfp = (int)(vI.Parts[1] - 1);
                }

                while (true)
                {
                    vt2.Clear();
                    for (i = vIip; i <= vIfp; i++)
                    {
                        vt2.Add(vI[i]);
                    }
                    points_inside = true;
                    for (j = 0; j < vt1.Count; j++)
                    {
                        // A code below -2 means this vertex lies outside the other part, so this
                        // pair of parts cannot count as contained.
                        if (vt2.VertLineMethodPointInPolygon2D(vt1[j], out dist, dmin) < -2)
                        {
                            points_inside = false;
                            break;
                        }
                    }
                    if (points_inside)
                    {
                        any_intersection = false;
                        // Each edge of this part is checked against the other part's outline; a
                        // part counts as contained only if all its vertices are inside and no edge
                        // crosses.
                        for (j = 0; j < vt1.Count - 1; j++)
                        {
                            pt[0] = vt1[j];
                            pt[1] = vt1[j + 1];
                            if (Globals.VectIntersect(vt2, pt, null, true, false))
                            {
                                any_intersection = true;
                                break;
                            }
                        }
                        if (!any_intersection)
                        {
                            np++;
                        }
                    }
                    if (vInop < 2)
                        break;
                    vIs++;
                    if (vIs >= vInop)
                        break;
                    vIip = (int)vI.Parts[vIs];
                    vIfp = ((vIs < vInop - 1) ? (int)(vI.Parts[vIs + 1] - 1) : vI.Count - 1);
                }

                if (vMnop < 2)
                    break;
                vMs++;
                if (vMs >= vMnop)
                    break;
                vMip = (int)vM.Parts[vMs];
                vMfp = ((vMs < vMnop - 1) ? (int)(vM.Parts[vMs + 1] - 1) : vM.Count - 1);
            }

            if (vMnop < 2)
            {
                // For a single-part item, it must be contained exactly once; for multi-part items,
                // each part must be contained exactly once, so np must equal the part count.
                if (fullInside)
                    all_inside = (np == 1);
            }
            else
            {
                if (fullInside)
                    all_inside = vMnop == np;
            }
        }
        else if (item is DrawClosedTrackItem)
        {
            int vMnop = vM.Parts.Count;
            int vMs = 0;
            int j, i, p1;
            int nop_t;
            int vMip, vMfp;
            if (vMnop < 2)
            {
                vMip = 0;
                vMfp = vM.Count - 1;
            }
            else
            {
                vMip = (int)vM.Parts[0]; vMfp = (int)(vM.Parts[1] - 1);
            }
            while (true)
            {
                has_intersection = false;
                dist = 0;
                for (j = vMip; j <= vMfp; j++)
                {
                    // has_intersection records whether any vertex of this part lies inside or on
                    // the closed item, where a code of -2 or more means inside or on it.
                    p1 = item.PointCode(vM[j], 0, ref dist, true, true);
                    if (p1 >= -2)
                    {
                        has_intersection = true;
                        break;
                    }
                }
                all_inside = true;
                vt1 = new Vector(2);
                vt2 = new Vector(4);
                int vIs;

                for (j = vMip; j < vMfp; j++)
                {
                    vt1.Clear();
                    vt1.Add(vM[j]);
                    vt1.Add(vM[j + 1]);
                    nop_t = vI.Parts.Count;
                    vIs = 0;
                    int vInp;
                    int vIip, vIfp;
                    if (nop_t < 2)
                    {
                        vInp = 0;
                        vIip = 0;
                        vIfp = vI.Count - 1;
                    }
                    else
                    {
                        vInp = vI.Parts.Count;
                        vIip = (int)vI.Parts[0];
                        vIfp = (int)(vI.Parts[1] - 1);
                    }
                    while (true)
                    {
                        vt2.Clear();
                        for (i = vIip; i <= vIfp; i++)
                        {
                            vt2.Add(vI[i]);
                        }
                        if (Globals.VectIntersect(vt1, vt2, null, true, true))
                        {
                            all_inside = false;
                            break;
                        }

                        if (nop_t < 2)
                            break;
                        vIs++;
                        if (vIs >= vInp)
                            break;
                        vIip = (int)vI.Parts[vIs];
                        vIfp = ((vIs < vInp - 1) ? (int)(vI.Parts[vIs + 1] - 1) : vI.Count - 1);
                    }
                }

                if (fullInside)
                    all_inside = has_intersection && all_inside;
                else
                    all_inside = (has_intersection && all_inside) || (!all_inside);

                // The first part that passes ends the search; the remaining parts are not tested.
                if (all_inside)
                    break;

                if (vMnop < 2)
                    break;
                vMs++;
                if (vMs >= vMnop)
                    break;
                vMip = (int)vM.Parts[vMs];
                vMfp = ((vMs < vMnop - 1) ? (int)(vM.Parts[vMs + 1] - 1) : vM.Count - 1);
            }
        }
        return all_inside;
    }

    public Boolean IsPointInsideMe(PointReal p)
    {
        double dist = 0;
        if (IsClosed())
        {
            return ((DrawPoints.PointInPolygon2D(new PointReal(p.X, p.Y), out dist, 0.00000001, TransformMatrix) >= -2));
        }
        else
        {
            // Open items use the preference's touch limit as the tolerance and an identity matrix,
            // so any pending transform is ignored here, unlike the closed case.
            return ((DrawPoints.PointOnPolyLine2D(new PointReal(p.X, p.Y), ref dist, TimelineGlobals.Preferences.TouchLimit, MatrixReal.IDENTITY_MATRIX2D) >= -1));
        }
    }

    public double GetMinimumDistanceFrom(PointReal p)
    {
        // An item with no points reports a distance of zero, and so does a point inside a closed
        // item.
        if (_Points.Count == 0 || (IsClosed() && IsPointInsideMe(p)))
        {
            return 0;
        }
        else
        {
            if (_Points.Count == 1)
            {
                // The single-point case uses raw Points, not DrawPoints, and ignores the
                // transform.
                return Globals.Dist2D(p, _Points[0]);
            }
            else
            {
                Vector pts = DrawPoints;
                double dist = double.MaxValue;
                // Only vertices are measured, not the segments between them, so a point beside a
                // long edge can report a larger distance than its true gap.
                for (int i = 0; i < pts.Count; i++)
                {
                    double d = Globals.Dist2D(pts[i], p);
                    if (d < dist)
                    {
                        dist = d;
                    }
                }
                return dist;
            }
        }
    }


    /// <summary>Returns true if the shape has any points inside the display panel </summary>
    public Boolean IsVisibleInRect(RectReal Clip)
    {
        return Globals.IsRectVisible(Bounds, Clip);
    }

    protected void LoadBaseDataFromStream(BinaryReader reader)
    {
        // The leading Int16 is the format version, currently written as 100; it has to be read so
        // the fields after it line up.
        reader.ReadInt16();   // Read version : unused yet 

        _Oid = reader.ReadInt32();

        // A flag byte comes before the name; zero means no string follows, and the name loads as
        // empty rather than null.
        _Name = (reader.ReadByte() == 0) ? String.Empty : reader.ReadString();

        _Enabled = (reader.ReadByte() == 0) ? false : true;

        _Points.LoadFromStream(reader);

    }

    public virtual void LoadFromStream(BinaryReader reader)
    {
        LoadBaseDataFromStream(reader);
    }

    protected void SaveBaseDataToStream(BinaryWriter writer)
    {
        // The field order here must match LoadBaseDataFromStream exactly: version, Oid, name flag,
        // optional name, enabled flag, then the points.
        System.Int16 itemVersion = 100;
        writer.Write(itemVersion);
        writer.Write(_Oid);
        Byte empty = (!string.IsNullOrEmpty(Name)) ? (Byte)1 : (Byte)0;

        writer.Write(empty);
        if (empty != 0)
        {
            writer.Write(Name);
        }
        empty = (_Enabled) ? (Byte)1 : (Byte)0;
        writer.Write(empty);
        _Points.SaveToStream(writer);
    }

    public virtual void SaveToStream(BinaryWriter writer)
    {
        SaveBaseDataToStream(writer);
    }

    public void MaxMinExtents(ref double xmin, ref double ymin, ref double xmax, ref double ymax)
    {
        xmin = Bounds.Emin.X;
        ymin = Bounds.Emin.Y;
        xmax = Bounds.Emax.X;
        ymax = Bounds.Emax.Y;
    }

    public virtual int PointCode(PointReal point, double aperture, ref double distance, bool selectPickingInside, bool useDrawPoints)
    {
        // -3 means no point was hit. dst starts above the aperture so that the first point within
        // the aperture is always taken, and later points replace it only if they are strictly
        // closer.
        int pos = -3;
        double dst = aperture + 1;
        Vector l_pts = (useDrawPoints ? DrawPoints : _Points);
        for (Int32 i = 0; i < l_pts.Count; i++)
        {
            if (Globals.IsNearPoint2D(point, MatrixReal.TransformPoint2D(l_pts[i], TransformMatrix), aperture, ref distance))
            {
                if (distance < dst)
                {
                    pos = i;
                    dst = distance;
                    // Besides returning the index, this records the hit in the shared preferences
                    // object as a side effect.
                    TimelineGlobals.Preferences.GNumPoint = i;
                }
            }
        }
        return (pos);
    }

    public bool RotatesClockWise()
    {
        return (_Points.RotatesClockWise());
    }

    public bool TravelDistance(double Distance, out PointReal p, out int Index1, out int Index2)
    {
        return (DrawPoints.TravelDistance(Distance, out p, out Index1, out Index2));
    }

    public virtual void UpdateBounds()
    {
        if ((_Points == null) || _Points.InUpdate())
        {
            return;
        }
        // Bounds are those of the transformed box of the points, so a rotation enlarges them to
        // the axis-aligned box around the rotated rectangle.
        Bounds = (TransformMatrix == null) ? _Points.Bounds : MatrixReal.TransformBoundingBox2D(_Points.Bounds, TransformMatrix);
    }

    public virtual void UpdateExtensionFromControlPts()
    {
        UpdateBounds();
    }

    public object Clone()
    {
        // At least one point of capacity is requested, so an empty item can still be cloned;
        // CopyFrom then loads the actual points.
        DrawTrackItem c = TimelineGlobals.DrawCreateTrackItem(GetType(), Math.Max(1, _Points.Count));
        c.CopyFrom(this);
        return c;
    }

    object ICloneable.Clone()
    {
        return Clone();
    }


}

}
