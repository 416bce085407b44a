/*
 * Provides the abstract base for shapes drawn on a track. Each item owns a point vector and a
 * cached bounding rectangle, and the vector's Change callback runs UpdateBounds to keep that
 * rectangle current. An optional 2D matrix is kept apart from the points until ApplyTransform
 * writes it into them. Subclasses supply geometry and styling through virtual hooks, and spatial
 * tests, drawing and picking all read DrawPoints and Bounds. Copy and Clone work by binary
 * round-trip through SaveToStream and LoadFromStream, so both must read and write the same fields
 * in the same order, and batched edits belong between BeginUpdate and EndUpdate.
 */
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
/// Base class for track shapes. A subclass changes its geometry by overriding GetDrawPoints,
/// GetBounds and GetControlPoints, and its styling through the Get/Set style hooks.
/// </summary>
public abstract class DrawTrackItem : ICloneable
{
    /// <summary>
    /// The item's identifier. It is written and read by the stream methods, while Tag and Tag2 are
    /// not serialized and so are lost on CopyFrom and Clone.
    /// </summary>
    private int _Oid = 0;
    private int _Tag2 = 0;
    private object _Tag = null;
    /// <summary>
    /// Null until assigned. After a load it becomes String.Empty whenever the saved name flag was
    /// 0.
    /// </summary>
    private string _Name = null;

    /// <summary>
    /// The item's own point list, allocated in the constructor. Its Change callback is wired to
    /// UpdateBounds.
    /// </summary>
    Vector _Points;
    /// <summary>
    /// Starts as RectReal.Invalid. UpdateBounds refreshes it with the raw point box, or with that
    /// box run through the transform matrix when one is set.
    /// </summary>
    protected RectReal _Bounds;
    IntegerList _SelectedVertices;
    ControlPointType _ControlPointsToShow;
    /// <summary>
    /// Null stands for no transform. The TransformMatrix setter turns an identity matrix into null,
    /// so HasTransform reports false for it.
    /// </summary>
    MatrixReal _TransformMatrix;

    /// <summary>
    /// The base returns -1. TrackItemID reads only this hook, so a subclass overrides it to report
    /// its own value.
    /// </summary>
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

    /// <summary>
    /// The order here matters. Initialize runs before the Change callback is attached, so point
    /// edits made inside Initialize do not trigger UpdateBounds. Initialize is virtual and called
    /// from the constructor, so an override runs before the subclass's own constructor body.
    /// </summary>
    public DrawTrackItem(int numpts, bool cangrow)
    {
        _Bounds = RectReal.Invalid;
        _Points = new Vector(numpts);
        _Points.CanGrow = cangrow;
        Initialize();
        _Points.Change = new ValueChanged(UpdateBounds);
    }

    /// <summary>
    /// The base returns the raw points. DrawPoints, Perimeter, Area, Centroid and most spatial
    /// tests go through this hook, so overriding it changes the geometry they all use.
    /// </summary>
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

    /// <summary>
    /// Bounds reads and writes through these two hooks, so a subclass can compute or store bounds
    /// differently.
    /// </summary>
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

    /// <summary>
    /// The base has no pen style: it returns null and ignores assignment. Styled subclasses
    /// override both hooks.
    /// </summary>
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

    /// <summary>
    /// The base draws nothing. Subclasses render themselves here.
    /// </summary>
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
        // Null or an identity matrix clears the transform. Any other value is copied with CopyFrom
        // into a matrix this item allocates on first use, so the caller's reference is never
        // stored. Bounds are then recomputed unless the points are inside an update.
        set
        {
            if (value == null || value.IsEqualTo(MatrixReal.IDENTITY_MATRIX2D))
            {
                _TransformMatrix = null;
            }
            else
            {
                if (_TransformMatrix == null)
                {
                    _TransformMatrix = new MatrixReal(false);
                }
                _TransformMatrix.CopyFrom(value);
            }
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

    /// <summary>
    /// Each transform method lazily creates a matrix with MatrixReal(true) and pre-multiplies the
    /// new operation onto it. None of them refresh Bounds, so call UpdateBounds or EndUpdate
    /// afterwards.
    /// </summary>
    public void TranslateTransform(double tx, double ty)
    {
        if (_TransformMatrix == null)
        {
            _TransformMatrix = new MatrixReal(true);
        }
        MatrixReal.Matrix3x3PreMultiply(MatrixReal.Translate2D(tx, ty), _TransformMatrix);
    }

    public void RotateTransform(double angle, PointReal referencePoint)
    {
        if (_TransformMatrix == null)
        {
            _TransformMatrix = new MatrixReal(true);
        }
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

    /// <summary>
    /// A null matrix is ignored and leaves the transform unchanged.
    /// </summary>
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

    /// <summary>
    /// Writes the pending matrix into the points and then clears it. An update is opened only when
    /// none is already open, so the per-point writes and ResetTransform do not each recompute
    /// bounds. If the caller already holds an update, the bounds refresh waits for the caller's
    /// EndUpdate.
    /// </summary>
    public virtual void ApplyTransform()
    {
        if (_TransformMatrix == null)
        {
            return;
        }
        bool inUpdate = _Points.InUpdate();
        if (!inUpdate)
        {
            _Points.BeginUpdate();
        }
        for (int index = 0; index < _Points.Count; index++)
        {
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

    /// <summary>
    /// Copies only when both runtime types are identical, and otherwise does nothing. The matrix is
    /// set first, and everything else moves through a save/load round trip, so only fields covered
    /// by the stream methods are copied. Bounds is assigned last so this item ends with exactly the
    /// source's bounds.
    /// </summary>
    public void CopyFrom(DrawTrackItem source)
    {
        if (!source.GetType().Equals(GetType()))
        {
            return;
        }

        TransformMatrix = source.TransformMatrix;

        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        BinaryReader reader = new BinaryReader(stream);
        try
        {
            source.SaveToStream(writer);
            // The writer and reader share one MemoryStream, so the position must be rewound to 0
            // before reading.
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

    /// <summary>
    /// Pairs with EndUpdate. While an update is open, UpdateBounds returns without doing anything.
    /// </summary>
    public void BeginUpdate()
    {
        _Points.BeginUpdate();
    }

    /// <summary>
    /// Whether a true centroid or a centre of gravity is computed depends on the CentroidAsCG
    /// preference.
    /// </summary>
    public virtual void Centroid(out PointReal p)
    {
        Globals.FindCG(GetDrawPoints(), out p, TimelineGlobals.Preferences.CentroidAsCG);
    }

    /// <summary>
    /// Compares every vertex with every vertex of the item using exact ==, stopping at the first
    /// match. An empty vector on either side gives false.
    /// </summary>
    bool HasCommonPoint(DrawTrackItem item)
    {
        int i, j;
        Vector points = DrawPoints, itemPoints = item.DrawPoints;

        for (i = 0; i < points.Count; i++)
        {
            for (j = 0; j < itemPoints.Count; j++)
            {
                if (points[i] == itemPoints[j])
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false when either item's bounds overlap the other's, or when the two share an exact
    /// vertex. Otherwise the result is true only if the minimum distance between the two point sets
    /// is at most 1e-6.
    /// </summary>
    bool HasEdgeTouched(DrawTrackItem item)
    {
        if (item.Contains(this) || Contains(item))
        {
            return false;
        }
        if (!HasCommonPoint(item))
        {
            double distance = 0;
            PointReal nearestPoint = new PointReal(0, 0), nearestItemPoint = new PointReal(0, 0);

            Globals.GetMinimumDistance2D(DrawPoints, item.DrawPoints, out distance, out nearestPoint, out nearestItemPoint);
            return (distance <= 0.000001);
        }
        return false;
    }

    public virtual bool ContainsValidInfo()
    {
        return true;
    }

    /// <summary>
    /// Draws grab handles for the control points: gradient squares for nodes and crossed boxes for
    /// external points. Disabled colours are used when showDisabled is set, and nothing is drawn
    /// when GetControlPoints returns null.
    /// </summary>
    internal void DrawControlPoints(bool showDisabled, Grapher grapher, Graphics graphics, RectReal visualWindow, bool showTransformPoints, bool hideVertexNumber, Color penColor, Color fillColor)
    {
        Color outlineColor = showDisabled ? TimelineGlobals.Preferences.ControlPointsDisabledColor : TimelineGlobals.Preferences.ControlPointsPenColor;
        Color startFillColor = showDisabled ? TimelineGlobals.Preferences.ControlPointsDisabledFillColor : TimelineGlobals.Preferences.ControlPointNodeStartFillColor;
        Color endFillColor = showDisabled ? TimelineGlobals.Preferences.ControlPointsDisabledFillColor : TimelineGlobals.Preferences.ControlPointNodeEndFillColor;
        Vector controlPoints = GetControlPoints();
        if (controlPoints == null)
        {
            return;
        }

        // When a ring repeats its first point at the end, the last handle is skipped so the same
        // spot is not drawn twice.
        bool skipLast = controlPoints.Count > 1 && controlPoints[0].FuzzEquals(controlPoints[controlPoints.Count - 1]);
        Pen pen = new Pen(outlineColor, grapher.InchesToDistY(TimelineGlobals.Preferences.RubberPenWeight));

        try
        {
            // Sizes are in pixels. For example, a ControlPointsWidth of 12 gives halfWidth 6 and a
            // selected half-width of 6*20/12 = 10, so selected nodes are 20 pixels across instead
            // of 12. Integer division applies here, so a width of 7 gives 3 and 5.
            int halfWidth = TimelineGlobals.Preferences.ControlPointsWidth / 2;
            int selectedHalfWidth = (int)(halfWidth * 20.0 / 12.0);
            PointReal p;
            Point center, location = new Point(0, 0);
            for (int i = 0; i < controlPoints.Count; i++)
            {
                if ((skipLast) && (i == controlPoints.Count - 1))
                {
                    continue;
                }
                // Each point is transformed and then culled against the visual window in world
                // coordinates before it is converted to pixels.
                p = MatrixReal.TransformPoint2D(controlPoints[i], TransformMatrix);
                if (Globals.IsPointInBox2D(p, visualWindow))
                {
                    center = grapher.RealToPoint(p);
                    int halfSize;
                    ControlPointType pointType = GetControlPointType(i);
                    // External control points are drawn only when showTransformPoints is set.
                    if (((pointType & ControlPointType.External) != 0) && !(showTransformPoints))
                    {
                        continue;
                    }
                    // A ControlPointsToShow of 0 shows every type. Any other value acts as a flag
                    // mask the point's type must match.
                    if (ControlPointsToShow != 0 && (pointType & ControlPointsToShow) == 0)
                    {
                        continue;
                    }

                    // The enlarged size is used only when the type is exactly Node and the index
                    // appears in SelectedVertices.
                    if ((pointType == ControlPointType.Node) && (SelectedVertices != null) && (SelectedVertices.IndexOfValue(i) >= 0))
                    {
                        halfSize = selectedHalfWidth;
                    }
                    else
                    {
                        halfSize = halfWidth;
                    }

                    if ((pointType & ControlPointType.Node) != 0)
                    {
                        location = new Point(center.X - halfSize, center.Y - halfSize);
                        // halfSize << 1 doubles the half-width, giving a square of side 2*halfSize centred on
                        // the point.
                        Rectangle nodeRect = new Rectangle(location.X, location.Y, halfSize << 1, halfSize << 1);
                        using (LinearGradientBrush nodeBrush = new LinearGradientBrush(nodeRect, startFillColor, endFillColor, LinearGradientMode.Vertical))
                        {
                            graphics.FillRectangle(nodeBrush, nodeRect);
                        }
                    }
                    else
                    {
                        // An external-only point gets a filled box 2 pixels wider than a node,
                        // crossed by two diagonals and outlined. Types that carry neither the Node
                        // flag nor exactly External draw nothing.
                        if (pointType == ControlPointType.External)
                        {
                            location = center;
                            Rectangle markerRect = new Rectangle(location.X - halfSize - 1, location.Y - halfSize - 1, (halfSize << 1) + 2, (halfSize << 1) + 2);
                            using (LinearGradientBrush markerBrush = new LinearGradientBrush(markerRect, startFillColor, endFillColor, LinearGradientMode.Vertical))
                            {
                                graphics.FillRectangle(markerBrush, markerRect);
                            }
                            graphics.DrawLine(pen, new Point(location.X - halfSize, location.Y - halfSize), new Point(location.X + halfSize, location.Y + halfSize));
                            graphics.DrawLine(pen, new Point(location.X - halfSize, location.Y + halfSize), new Point(location.X + halfSize, location.Y - halfSize));
                            graphics.DrawRectangle(pen, markerRect);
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

    /// <summary>
    /// Always calls UpdateBounds after closing the update. Inside a nested update, that call
    /// returns early.
    /// </summary>
    public void EndUpdate()
    {
        _Points.EndUpdate();
        UpdateBounds();
    }

    /// <summary>
    /// The base uses the raw points as control points and reports every one of them as a Node.
    /// </summary>
    public virtual Vector GetControlPoints()
    {
        return _Points;
    }

    public virtual ControlPointType GetControlPointType(int index)
    {
        return ControlPointType.Node;
    }

    /// <summary>
    /// An index past the last point is ignored. The base also ignores pttype and simply replaces
    /// the point.
    /// </summary>
    public virtual void UpdateControlPoint(int index, ControlPointType pttype, PointReal value)
    {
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

    /// <summary>
    /// Delegates the crossing test between the two DrawPoints sets to Globals.VectIntersect.
    /// </summary>
    public Boolean IntersectShape(DrawTrackItem item)
    {
        Vector points = GetDrawPoints();
        Vector itemPoints = item.DrawPoints;
        return Globals.VectIntersect(itemPoints, points, null, true, true);
    }

    public virtual Boolean IsClosed()
    {
        return false;
    }

    /// <summary>
    /// FullyContains, Contains, Intersects, Outside and FullyOutside test only bounding boxes.
    /// Contains reports an overlap of the two boxes, not containment.
    /// </summary>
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
        RectReal overlap = TrackRTree.Intersect_rect(Bounds, item.Bounds);
        // An empty intersection is signalled by RectReal.Invalid.
        return overlap != RectReal.Invalid;
    }

    /// <summary>
    /// Tests the item's centroid against this item's bounding box, not against its outline.
    /// </summary>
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

    /// <summary>
    /// Decides whether this item lies inside the given item. A single-point item is compared as a
    /// point. When both items are closed, the test works part against part. When only the other
    /// item is closed, it uses vertex hits and edge crossings. In every other case the result is
    /// false.
    /// </summary>
    public Boolean IsInsideShape(DrawTrackItem item, Boolean fullInside)
    {
        double dist, tolerance = 0.00000001;
        Vector ownVertices, itemVertices, ownPoints, itemPoints, pt;
        Boolean all_inside = false, points_inside, has_intersection;

        // Single point: against another single point the test is fuzzy equality. Otherwise the
        // item must be closed with more than one point, and the polygon test must return -2 or
        // higher.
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

        // Multi-part vectors use the raw Points, while single-part ones use DrawPoints.
        ownPoints = (Points.Parts.Count < 2) ? DrawPoints : Points;
        itemPoints = (item.Points.Parts.Count < 2) ? item.DrawPoints : item.Points;
        // Each own part is checked against each item part. The pair counts as contained when no
        // own vertex tests below -2 against the item ring and no own edge crosses that ring.
        if ((this is DrawClosedTrackItem) && (item is DrawClosedTrackItem) && (ownPoints.Count > 2) && (itemPoints.Count > 2))
        {
            int ownPartCount = ownPoints.Parts.Count;
            int ownPart = 0;
            int j, i, containedParts = 0;
            int ownFirst, ownLast;

            if (ownPartCount < 2)
            {
                ownFirst = 0;
                ownLast = ownPoints.Count - 1;
            }
            else
            {
                // Parts holds start indices. Part k spans Parts[k] to Parts[k+1]-1, and the last
                // part ends at Count-1. For example, with Count 10 and Parts [0,4], part 0 is
                // indices 0..3 and part 1 is 4..9.
                ownFirst = (int)ownPoints.Parts[0]; ownLast = (int)(ownPoints.Parts[1] - 1);
            }

            int itemPart;
            int itemFirst, itemLast;
            int itemPartCount;
            bool any_intersection;
            ownVertices = new Vector(ownPoints.Count);
            itemVertices = new Vector(itemPoints.Count);
            // A two-slot vector reused to hold each own edge as it is tested against the item
            // ring.
            pt = new Vector(2);
            pt.Add(PointReal.Empty);
            pt.Add(PointReal.Empty);
            while (true)
            {
                ownVertices.Clear();
                for (j = ownFirst; j <= ownLast; j++)
                {
                    ownVertices.Add(ownPoints[j]);
                }
                itemPartCount = itemPoints.Parts.Count;
                itemPart = 0;
                if (itemPartCount < 2)
                {
                    itemFirst = 0;
                    itemLast = itemPoints.Count - 1;
                }
                else
                {
                    itemFirst = (int)itemPoints.Parts[0];
                    itemLast = (int)(itemPoints.Parts[1] - 1);
                }

                while (true)
                {
                    itemVertices.Clear();
                    for (i = itemFirst; i <= itemLast; i++)
                    {
                        itemVertices.Add(itemPoints[i]);
                    }
                    points_inside = true;
                    for (j = 0; j < ownVertices.Count; j++)
                    {
                        if (itemVertices.VertLineMethodPointInPolygon2D(ownVertices[j], out dist, tolerance) < -2)
                        {
                            points_inside = false;
                            break;
                        }
                    }
                    if (points_inside)
                    {
                        any_intersection = false;
                        for (j = 0; j < ownVertices.Count - 1; j++)
                        {
                            pt[0] = ownVertices[j];
                            pt[1] = ownVertices[j + 1];
                            if (Globals.VectIntersect(itemVertices, pt, null, true, false))
                            {
                                any_intersection = true;
                                break;
                            }
                        }
                        if (!any_intersection)
                        {
                            containedParts++;
                        }
                    }
                    if (itemPartCount < 2)
                        break;
                    itemPart++;
                    if (itemPart >= itemPartCount)
                        break;
                    itemFirst = (int)itemPoints.Parts[itemPart];
                    itemLast = ((itemPart < itemPartCount - 1) ? (int)(itemPoints.Parts[itemPart + 1] - 1) : itemPoints.Count - 1);
                }

                if (ownPartCount < 2)
                    break;
                ownPart++;
                if (ownPart >= ownPartCount)
                    break;
                ownFirst = (int)ownPoints.Parts[ownPart];
                ownLast = ((ownPart < ownPartCount - 1) ? (int)(ownPoints.Parts[ownPart + 1] - 1) : ownPoints.Count - 1);
            }

            if (ownPartCount < 2)
            {
                // For a single-part item, it must be contained exactly once; for multi-part items,
                // each part must be contained exactly once, so containedParts must equal the part count.
                if (fullInside)
                    all_inside = (containedParts == 1);
            }
            else
            {
                if (fullInside)
                    all_inside = ownPartCount == containedParts;
            }
        }
        else if (item is DrawClosedTrackItem)
        {
            int ownPartCount = ownPoints.Parts.Count;
            int ownPart = 0;
            int j, i, code;
            int itemPartCount;
            int ownFirst, ownLast;
            if (ownPartCount < 2)
            {
                ownFirst = 0;
                ownLast = ownPoints.Count - 1;
            }
            else
            {
                ownFirst = (int)ownPoints.Parts[0]; ownLast = (int)(ownPoints.Parts[1] - 1);
            }
            while (true)
            {
                has_intersection = false;
                dist = 0;
                for (j = ownFirst; j <= ownLast; j++)
                {
                    // A vertex counts as a hit when the item's PointCode, with aperture 0 and draw
                    // points, returns -2 or higher.
                    code = item.PointCode(ownPoints[j], 0, ref dist, true, true);
                    if (code >= -2)
                    {
                        has_intersection = true;
                        break;
                    }
                }
                all_inside = true;
                ownVertices = new Vector(2);
                itemVertices = new Vector(4);
                int itemPart;

                // Each own segment is tested against every item part. Any crossing clears
                // all_inside for this part.
                for (j = ownFirst; j < ownLast; j++)
                {
                    ownVertices.Clear();
                    ownVertices.Add(ownPoints[j]);
                    ownVertices.Add(ownPoints[j + 1]);
                    itemPartCount = itemPoints.Parts.Count;
                    itemPart = 0;
                    int itemPartLimit;
                    int itemFirst, itemLast;
                    if (itemPartCount < 2)
                    {
                        itemPartLimit = 0;
                        itemFirst = 0;
                        itemLast = itemPoints.Count - 1;
                    }
                    else
                    {
                        itemPartLimit = itemPoints.Parts.Count;
                        itemFirst = (int)itemPoints.Parts[0];
                        itemLast = (int)(itemPoints.Parts[1] - 1);
                    }
                    while (true)
                    {
                        itemVertices.Clear();
                        for (i = itemFirst; i <= itemLast; i++)
                        {
                            itemVertices.Add(itemPoints[i]);
                        }
                        if (Globals.VectIntersect(ownVertices, itemVertices, null, true, true))
                        {
                            all_inside = false;
                            break;
                        }

                        if (itemPartCount < 2)
                            break;
                        itemPart++;
                        if (itemPart >= itemPartLimit)
                            break;
                        itemFirst = (int)itemPoints.Parts[itemPart];
                        itemLast = ((itemPart < itemPartLimit - 1) ? (int)(itemPoints.Parts[itemPart + 1] - 1) : itemPoints.Count - 1);
                    }
                }

                // With fullInside, a part qualifies when it has a vertex hit and no crossing.
                // Without it, a part also qualifies as soon as any segment crosses the item.
                if (fullInside)
                    all_inside = has_intersection && all_inside;
                else
                    all_inside = (has_intersection && all_inside) || (!all_inside);

                if (all_inside)
                    break;

                if (ownPartCount < 2)
                    break;
                ownPart++;
                if (ownPart >= ownPartCount)
                    break;
                ownFirst = (int)ownPoints.Parts[ownPart];
                ownLast = ((ownPart < ownPartCount - 1) ? (int)(ownPoints.Parts[ownPart + 1] - 1) : ownPoints.Count - 1);
            }
        }
        return all_inside;
    }

    /// <summary>
    /// Closed shapes use a polygon test with tolerance 1e-8 and this item's matrix, and -2 or
    /// higher counts as inside. Open shapes use a polyline test within the TouchLimit preference
    /// and the identity matrix, and -1 or higher counts as a hit.
    /// </summary>
    public Boolean IsPointInsideMe(PointReal p)
    {
        double dist = 0;
        if (IsClosed())
        {
            return ((DrawPoints.PointInPolygon2D(new PointReal(p.X, p.Y), out dist, 0.00000001, TransformMatrix) >= -2));
        }
        else
        {
            return ((DrawPoints.PointOnPolyLine2D(new PointReal(p.X, p.Y), ref dist, TimelineGlobals.Preferences.TouchLimit, MatrixReal.IDENTITY_MATRIX2D) >= -1));
        }
    }

    /// <summary>
    /// Returns 0 for an empty item or for a point inside a closed shape. Otherwise it measures to
    /// vertices only, not to segments. For example, with vertices (0,0) and (10,0) and p at (5,3),
    /// the result is sqrt(34) ≈ 5.83, not 3.
    /// </summary>
    public double GetMinimumDistanceFrom(PointReal p)
    {
        if (_Points.Count == 0 || (IsClosed() && IsPointInsideMe(p)))
        {
            return 0;
        }
        else
        {
            if (_Points.Count == 1)
            {
                return Globals.Dist2D(p, _Points[0]);
            }
            else
            {
                Vector pts = DrawPoints;
                double dist = double.MaxValue;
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

    /// <summary>
    /// Must read exactly what SaveBaseDataToStream writes, in the same order: an Int16 version, an
    /// Int32 oid, a name flag byte with an optional string, an enabled byte, then the points. A
    /// subclass override calls this first and then reads its own fields in the order it saved them.
    /// </summary>
    protected void LoadBaseDataFromStream(BinaryReader reader)
    {
        reader.ReadInt16();   // Read version : unused yet 

        _Oid = reader.ReadInt32();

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
        // The name is written only when it is non-empty, so both null and "" load back as
        // String.Empty.
        System.Int16 itemVersion = 100;
        writer.Write(itemVersion);
        writer.Write(_Oid);
        Byte flag = (!string.IsNullOrEmpty(Name)) ? (Byte)1 : (Byte)0;

        writer.Write(flag);
        if (flag != 0)
        {
            writer.Write(Name);
        }
        flag = (_Enabled) ? (Byte)1 : (Byte)0;
        writer.Write(flag);
        _Points.SaveToStream(writer);
    }

    public virtual void SaveToStream(BinaryWriter writer)
    {
        SaveBaseDataToStream(writer);
    }

    /// <summary>
    /// Reads the extents from Bounds, which already include any transform.
    /// </summary>
    public void MaxMinExtents(ref double xmin, ref double ymin, ref double xmax, ref double ymax)
    {
        xmin = Bounds.Emin.X;
        ymin = Bounds.Emin.Y;
        xmax = Bounds.Emax.X;
        ymax = Bounds.Emax.Y;
    }

    /// <summary>
    /// Returns the index of the vertex nearest to point within the aperture, after applying the
    /// transform, or -3. It also records that index in the global GNumPoint preference.
    /// </summary>
    public virtual int PointCode(PointReal point, double aperture, ref double distance, bool selectPickingInside, bool useDrawPoints)
    {
        // -3 means no point was hit. closest starts above the aperture so that the first point within
        // the aperture is always taken, and later points replace it only if they are strictly
        // closer.
        int pos = -3;
        // For example, with aperture 2, closest starts at 3. A vertex at distance 1.5 sets pos to
        // that index, and a later vertex at 0.5 replaces it.
        double closest = aperture + 1;
        Vector points = (useDrawPoints ? DrawPoints : _Points);
        for (Int32 i = 0; i < points.Count; i++)
        {
            if (Globals.IsNearPoint2D(point, MatrixReal.TransformPoint2D(points[i], TransformMatrix), aperture, ref distance))
            {
                if (distance < closest)
                {
                    pos = i;
                    closest = distance;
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

    /// <summary>
    /// Skipped while an update is open. With a matrix set, the raw point box is transformed as a
    /// whole rather than each point.
    /// </summary>
    public virtual void UpdateBounds()
    {
        if ((_Points == null) || _Points.InUpdate())
        {
            return;
        }
        Bounds = (TransformMatrix == null) ? _Points.Bounds : MatrixReal.TransformBoundingBox2D(_Points.Bounds, TransformMatrix);
    }

    public virtual void UpdateExtensionFromControlPts()
    {
        UpdateBounds();
    }

    /// <summary>
    /// The factory builds an item of the same runtime type with room for at least 1 point, and
    /// CopyFrom then fills it. CopyFrom copies nothing unless the factory returns exactly
    /// GetType().
    /// </summary>
    public object Clone()
    {
        DrawTrackItem c = TimelineGlobals.DrawCreateTrackItem(GetType(), Math.Max(1, _Points.Count));
        c.CopyFrom(this);
        return c;
    }

    /// <summary>
    /// The explicit interface member forwards to the public Clone.
    /// </summary>
    object ICloneable.Clone()
    {
        return Clone();
    }


}

}
