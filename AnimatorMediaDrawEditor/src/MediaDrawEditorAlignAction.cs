/*
 * Moves the shapes selected in the draw editor so they line up on a common edge or centre, centre
 * as a group on the frame, or spread with equal gaps. AlignSelectedShapes loads each selected
 * shape into three lists that share one index, holding the shape, its oid and its layer, and
 * passes them to AlignShapes. AlignShapes records undo, measures the frame and the group centre,
 * runs the equal-spacing pass, then the edge or centre pass, and writes each shape back to its
 * layer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Animator.MediaDrawEditor;
using Animator.MediaDrawEditor.Actions;
using Icm.MediaGis.Core;
using Icm.MediaGis.WinForms;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw;
using VideoTimeline;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// Pairs a shape with a text key; CompareTo orders by that text, so "10" sorts before "9", and
    /// any argument that is not a FormatShape, null included, throws ArgumentException.
    /// </summary>
    public class FormatShape : IComparable
    {
        private string numStr;
        private BaseShape shape;

        public FormatShape(string numStr, BaseShape shape)
        {
            this.numStr = numStr;
            this.shape=shape;
        }

        public string NumStr
        {
            set { numStr = value; }
            get { return numStr; }
        }

        public BaseShape Shape
        {
            set { shape = value; }
            get { return shape; }
        }

        public int CompareTo(object obj)
        {
            if (obj is FormatShape)
            {
                FormatShape f = (FormatShape)obj;
                return numStr.CompareTo(f.NumStr);
            }
            else
                throw new ArgumentException("Object is not FormatShape");
        }
    }
}

namespace Animator.MediaDrawEditor.Support
{
    internal class ShapeAligner
    {
        public ShapeAligner()
        {
        }

        /// <summary>
        /// Format text comes from the string table; the shapes are sorted by their numbers.
        /// </summary>
        private static string FormatNum(double value)
        {
            // The format string is looked up by its numeric id and the value is inserted as
            // argument 0.
            return string.Format(StringLookup.GetString(135842), value);
        }

        /// <summary>
        /// Width and Height take the absolute span of the bounds, so both stay non-negative.
        /// </summary>
        private static double Width(Vector points)
        {
            return Math.Abs(points.Bounds.Emax.X - points.Bounds.Emin.X);
        }

        private static double Height(Vector points)
        {
            return Math.Abs(points.Bounds.Ymax - points.Bounds.Ymin);
        }

        /// <summary>
        /// Ymax is the edge the Top mode aligns to; Ymin and Xmin are the edges the spacing pass
        /// sorts and places by.
        /// </summary>
        private static double Ymax(Vector points)
        {
            return points.Bounds.Emax.Y;
        }

        private static double Ymin(Vector points)
        {
            return points.Bounds.Emin.Y;
        }

        private static double Xmin(Vector points)
        {
            return points.Bounds.Emin.X;
        }

        /// <summary>
        /// Returns at once on an empty selection. Shapes come from the passed control, but the
        /// action check, repaint and refresh go through MapContext.Current.DrawEditorControl.
        /// </summary>
        internal static void AlignSelectedShapes(DrawEditorControl drawEditorControl, AlignMode alignHoriz, AlignMode alignVert)
        {
            if (drawEditorControl.Selection.Count == 0)
            {
                return;
            }

            // If the current action is not the default one, the editor is cleared before the move;
            // if it is, its sizer is hidden and repositioned afterwards.
            MediaDrawDefaultAction defaultAction = MapContext.Current.DrawEditorControl.CurrentAction as MediaDrawDefaultAction;
            if (defaultAction==null)
                MapContext.Current.DrawEditorControl.Clear();

            // The three lists grow together, so index i in each one refers to the same shape, and
            // a layer is repeated once for each shape selected in it.
            List<Layer> layers = new List<Layer>();
            ShapeList Shp = new ShapeList();
            IntegerList Oids = new IntegerList();
            foreach (SelectionLayer sl in drawEditorControl.Selection) // из всех таблиц-слоёв
                for (int i = 0; i < sl.SelectedOids.Count; i++)
                {
                    int oid = sl.SelectedOids[i];
                    BaseShape sh = sl.Layer.LoadShape(oid);
                    Shp.Add(sh);
                    Oids.Add(oid);
                    layers.Add(sl.Layer);
                }

            AlignShapes(drawEditorControl, layers, Shp, Oids, alignHoriz, alignVert);
            MapContext.Current.DrawEditorControl.RepaintAll();
            if (defaultAction != null)
            {
                defaultAction.ShowingSizer = false;
                defaultAction.UpdateSizerPos();
            }
            MapContext.Current.DrawEditorControl.RefreshAll();
        }

        private static void AlignShapes(DrawEditorControl drawEditorControl, List<Layer> layers, ShapeList Shp, IntegerList Oids, AlignMode alignHoriz, AlignMode alignVert)
        {
            if (Shp.Count == 0)
                return;

            // запись в область отмены действий
            drawEditorControl.Undo.BeginUndo(UndoAction.Move);
            // One Move entry per shape, added between BeginUndo and EndUndo before any point is
            // changed.
            for (int i = 0; i < Shp.Count; i++)
                drawEditorControl.Undo.AddUndo(layers[i], Oids[i], UndoAction.Move);
            drawEditorControl.Undo.EndUndo();

            TracksSource tracks = MapContext.Current.DrawEditorControl.TimelineRuler.TrackControl.TracksSource;
            BaseShape baseShape;
            
            // EditingMode.Frame uses a frame from (0,0) to (Width,Height); other modes centre it on
            // the origin, e.g. 640x480 gives -320..320 by -240..240.
            if (MapContext.Current.DrawEditorControl.EditingMode == EditingMode.Frame)
            {
                baseShape = new RectangleShape(new PointReal( 0, 0), new PointReal(tracks.Width, tracks.Height));
            }
            else
            {
                baseShape = new RectangleShape(new PointReal(-tracks.Width / 2.0, -tracks.Height / 2.0), new PointReal(tracks.Width / 2.0, tracks.Height / 2.0));
            }

            // spaceHoriz and spaceVert begin as sums of widths and heights; xBasic and yBasic
            // become the shifts that move the average shape centre onto the frame centre.
            double spaceHoriz = 0, spaceVert = 0, centrXShapes = 0, centrYShapes = 0, xBasic = 0, yBasic = 0;
            if (alignHoriz == AlignMode.Fit || alignHoriz == AlignMode.SpaceEqual
                || alignVert == AlignMode.Fit || alignVert == AlignMode.SpaceEqual)
            {
                for (int i = 0; i < Shp.Count; i++)
                {
                    RectReal bounds = Shp[i].Points.Bounds;
                    centrXShapes += bounds.Xmin + bounds.Width / 2;
                    centrYShapes += bounds.Ymax - bounds.Height / 2;
                    spaceHoriz += bounds.Width;
                    spaceVert += bounds.Height;
                }
                centrXShapes /= Shp.Count;
                centrYShapes /= Shp.Count;
                RectReal frameBounds = baseShape.Points.Bounds;
                // Example: in a -320..320 frame with shape centres at x=100 and x=200, the average
                // is 150 and xBasic is -150, so Fit moves every shape 150 to the left; yBasic has
                // the opposite sign and is subtracted later.
                xBasic = frameBounds.Xmin + frameBounds.Width / 2 - centrXShapes;
                yBasic = centrYShapes - frameBounds.Ymax + frameBounds.Height / 2;
            }
            if (alignHoriz == AlignMode.SpaceEqual || alignVert == AlignMode.SpaceEqual)
            {
                // The same shapes sorted by Xmin and by Ymin; the lambdas compare the numeric
                // bounds, not the text keys.
                List<FormatShape> x = new List<FormatShape>();
                List<FormatShape> y = new List<FormatShape>();

                for (int i = 0; i < Shp.Count; i++)
                {
                    RectReal r = Shp[i].Points.Bounds;
                    x.Add(new FormatShape(FormatNum(r.Xmin), Shp[i]));
                    y.Add(new FormatShape(FormatNum(r.Ymin), Shp[i]));
                }
                x.Sort((a, b) => a.Shape.Points.Bounds.Xmin.CompareTo(b.Shape.Points.Bounds.Xmin));
                y.Sort((a, b) => a.Shape.Points.Bounds.Ymin.CompareTo(b.Shape.Points.Bounds.Ymin));
                // A single shape skips spacing, which also keeps Count − 1 from being zero below.
                if (Shp.Count > 1)
                {
                    if (alignHoriz == AlignMode.SpaceEqual)
                    {
                        // Subtracting the two outer widths leaves spaceHoriz as the summed width
                        // of the inner shapes.
                        FormatShape fLast = x[x.Count - 1];
                        spaceHoriz -= Width(fLast.Shape.Points);
                        FormatShape fFirst = x[0];
                        spaceHoriz -= Width(fFirst.Shape.Points);

                        double gap = Xmin(fLast.Shape.Points) - Xmin(fFirst.Shape.Points) - Width(fFirst.Shape.Points);
                        // The free space between the first shape's right edge and the last shape's
                        // left edge, minus the inner widths, split over Count − 1 intervals; it
                        // can go negative, and the shapes then overlap by equal amounts. Example:
                        // width 10 shapes at Xmin 0, 15 and 50 give (50 − 0 − 10 − 10) / 2 = 15,
                        // so the middle one moves to 25.
                        gap = (gap - spaceHoriz) / (x.Count - 1);

                        double nextXmin = Xmin(fFirst.Shape.Points);

                        // Each shape is shifted so its Xmin equals nextXmin, which then advances
                        // by its width plus gap; the first shape has zero shift and the sums bring
                        // the last one back to its own Xmin, so both outer shapes stay put.
                        for (int i = 0; i < x.Count; i++)
                        {
                            FormatShape f = x[i];
                            double deltaXMin = Xmin(f.Shape.Points) - nextXmin;
                            for (int j = 0; j < f.Shape.Points.Count; j++)
                                f.Shape.Points[j] = Globals.Point2D(f.Shape.Points[j].X - deltaXMin, f.Shape.Points[j].Y);

                            nextXmin = nextXmin + Width(f.Shape.Points) + gap;
                        }
                        x = null;
                    }
                    if (alignVert == AlignMode.SpaceEqual)
                    {
                        FormatShape fLast = y[y.Count - 1];
                        spaceVert -= Height(fLast.Shape.Points);
                        FormatShape fFirst = y[0];
                        spaceVert -= Height(fFirst.Shape.Points);

                        // Same spacing vertically, measured from Ymin and heights of the shapes
                        // sorted by Ymin.
                        double gap = Ymin(fLast.Shape.Points) - Ymin(fFirst.Shape.Points) - Height(fFirst.Shape.Points);
                        gap = (gap - spaceVert) / (y.Count - 1);

                        double nextYmin = Ymin(fFirst.Shape.Points);

                        // As horizontally, the shapes with the smallest and largest Ymin keep it
                        // and the others are shifted in Y only.
                        for (int i = 0; i < y.Count; i++)
                        {
                            FormatShape f = y[i];
                            double deltaYMin = Ymin(f.Shape.Points) - nextYmin;
                            for (int j = 0; j < f.Shape.Points.Count; j++)
                                f.Shape.Points[j] = new PointReal(f.Shape.Points[j].X, f.Shape.Points[j].Y - deltaYMin);
                            nextYmin = nextYmin + Height(f.Shape.Points) + gap;
                        }
                        y = null;
                    }
                }
            }
            // For Left, Center, Right, Top and Bottom, the reference is Shp[0], the first shape
            // loaded, which therefore does not move; Fit shifts every shape by the same amount.
            // SpaceEqual, and a mode that belongs to the other axis, match no case here and leave
            // the shape where it is.
            double x1 = 0, y1 = 0;
            for (int i = 0; i < Shp.Count; i++)
            {
                switch (alignHoriz)
                {
                    case AlignMode.Left:
                        x1 = Xmin(Shp[0].Points);
                        break;
                    case AlignMode.Center:
                        // With Shp[0] at Xmin 10 and width 100, a width 40 shape gets Xmin 10 + 30
                        // = 40 for Center, and 10 + 100 − 40 = 70 for Right, which lines up the
                        // right edges.
                        x1 = Xmin(Shp[0].Points) + (Width(Shp[0].Points) - Width(Shp[i].Points)) / 2;
                        break;
                    case AlignMode.Right:
                        x1 = Xmin(Shp[0].Points) + Width(Shp[0].Points) - Width(Shp[i].Points);
                        break;
                    case AlignMode.Fit:
                        x1 = Xmin(Shp[i].Points) + xBasic;
                        break;
                }
                double deltaX1 = Xmin(Shp[i].Points) - x1;
                switch (alignHoriz)
                {
                    case AlignMode.Left:
                    case AlignMode.Center:
                    case AlignMode.Right:
                    case AlignMode.Fit:
                        for (int j = 0; j < Shp[i].Points.Count; j++)
                            Shp[i].Points[j] = Globals.Point2D(Shp[i].Points[j].X - deltaX1, Shp[i].Points[j].Y);
                        break;
                }
                switch (alignVert)
                {
                    case AlignMode.Top:
                        y1 = Ymax(Shp[0].Points);
                        break;
                    case AlignMode.Center:
                        // Measured from Shp[0]'s Ymax: Top matches Ymax, Bottom matches Ymin by
                        // subtracting the whole height difference, and Center subtracts half of
                        // it.
                        y1 = Ymax(Shp[0].Points) - (Height(Shp[0].Points)- Height(Shp[i].Points)) / 2;
                        break;
                    case AlignMode.Bottom:
                        y1 = Ymax(Shp[0].Points) - (Height(Shp[0].Points) - Height(Shp[i].Points));
                        break;
                    case AlignMode.Fit:
                        y1 = Ymax(Shp[i].Points) - yBasic;
                        break;
                }
                switch (alignVert)
                {
                    case AlignMode.Top:
                    case AlignMode.Center:
                    case AlignMode.Bottom:
                    case AlignMode.Fit:
                        // For Fit, deltaY1 works out to yBasic, so the group moves as one block.
                        double deltaY1 = Ymax(Shp[i].Points) - y1;
                        for (int j = 0; j < Shp[i].Points.Count; j++)
                            Shp[i].Points[j] = Globals.Point2D(Shp[i].Points[j].X, Shp[i].Points[j].Y - deltaY1);
                        break;
                }
            }
            // Bounds are refreshed with the editor's Grapher before each shape is written back
            // under its oid to the layer it came from.
            for (int i = 0; i < Shp.Count; i++)
            {
                Shp[i].UpdateBounds(MapContext.Current.DrawEditorControl.Grapher);
                layers[i].UpdateShape(Oids[i], Shp[i]);
            }
        }
    }
}
