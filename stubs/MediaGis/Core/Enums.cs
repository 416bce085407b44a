// Stand-in for the Icm.MediaGis CAD engine: its enumerations (the values the project uses).
using System;

namespace Icm.MediaGis.Core
{
    /// <summary>
    /// Stored as int in event data: keep the order.
    /// </summary>
    public enum FillStyle { Solid, None, LinearGradient, RadialGradient, BrushStyle }

    public enum LineStyle { Solid, Dash, Dot }

    public enum GradientStyle { None, Solid, Horizontal }

    public enum QuickGradientLinearDirection { None, Left, Diagonal }

    public enum QuickGradientRadialPosition { None, Center, TopLeft }

    public enum ShapeDrawMode { None, Normal, Simple, Selected, Screen, Rendering, Rubber, Draging }

    [Flags]
    public enum ControlPointType { Node = 1, Normal = 2, External = 4 }

    public enum CoordSystem { Relative, RightHanded }

    public enum CoordUnits { Pixels }

    public enum PolygonClipOperation { Union, Intersection, Exclude, Xor }

    /// <summary>
    /// Open draws only the arc; Chord closes it with a straight edge; Pie closes it through the
    /// centre.
    /// </summary>
    public enum ArcStyle { Open, Chord, Pie }
}
