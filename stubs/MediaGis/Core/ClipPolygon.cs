// Stand-in for the Icm.MediaGis CAD engine: polygon clipping, handed on to the Clipper2 library.
using System;
using Clipper2Lib;

namespace Icm.MediaGis.Core
{
    public static class ClipPolygon
    {
        private static PathsD Paths(ShapeList shapes)
        {
            PathsD paths = new PathsD();
            foreach (BaseShape shape in shapes)
            {
                foreach (var ring in shape.DrawPoints.Rings(shape.TransformMatrix))
                {
                    PathD path = new PathD();
                    ring.ForEach(p => path.Add(new PointD(p.X, p.Y)));
                    paths.Add(path);
                }
            }
            return paths;
        }

        /// <summary>
        /// Combines the outlines of subject with those of clip (Exclude: subject minus clip) and
        /// adds one closed polygon per resulting outline to result, in the registry's polygon type
        /// with the pen and brush of the first subject shape. options is not used.
        /// </summary>
        public static void PolygonClip(PolygonClipOperation op, ShapeList subject, ShapeList clip, ShapeList result, object options)
        {
            ClipType type = op == PolygonClipOperation.Union ? ClipType.Union
                : op == PolygonClipOperation.Intersection ? ClipType.Intersection
                : op == PolygonClipOperation.Exclude ? ClipType.Difference : ClipType.Xor;
            PathsD solution = Clipper.BooleanOp(type, Paths(subject), Paths(clip), FillRule.NonZero, 6);
            BaseShape first = subject[0];
            foreach (PathD path in solution)
            {
                BaseShape polygon = Globals.CreateShape(Globals.PolygonIndex, path.Count + 1);
                polygon.Points.BeginUpdate();
                foreach (PointD p in path)
                {
                    polygon.Points.Add(p.x, p.y);
                }
                polygon.Points.Add(path[0].x, path[0].y);
                polygon.Points.EndUpdate();
                if (first.PenStyle != null) polygon.PenStyle.CopyFrom(first.PenStyle);
                if (first.BrushStyle != null) polygon.BrushStyle.CopyFrom(first.BrushStyle);
                result.Add(polygon);
            }
        }
    }
}
