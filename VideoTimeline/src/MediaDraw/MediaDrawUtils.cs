using System;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.MediaDraw.Shapes.MoreShapes;

namespace VideoTimeline.MediaDraw
{
    /// <summary>
    /// Names and texts of the media shapes.
    /// </summary>
    public static class MediaDrawUtils
    {
        /// <summary>
        /// Put before the public name and a number in the names given to new shapes, which are
        /// then "Rectangle1", "Rectangle2", ...
        /// </summary>
        public const string NewShapePrefix = "";

        /// <summary>
        /// The name the kind of shape is registered under (as "Rectangle"); the type's own name
        /// for a kind not registered.
        /// </summary>
        public static string GetShapePublicName(Type shapeType)
        {
            int index = Globals.GetShapeIndex(shapeType);
            return index >= 0 ? Globals.RegisteredShapes[index].Name : shapeType.Name;
        }

        /// <summary>
        /// The text of a shape: the shape itself when it is a text in a box, the inside text of
        /// the shapes that carry one (null when they have none), otherwise null.
        /// </summary>
        public static MediaTextExShape GetTextExShape(BaseShape shape)
        {
            if (shape is MediaTextExShape)
            {
                return (MediaTextExShape)shape;
            }
            if (shape is MediaRoundRectangleShape)
            {
                return ((MediaRoundRectangleShape)shape).TextShape;
            }
            if (shape is MediaBaseRectShape)
            {
                return ((MediaBaseRectShape)shape).TextShape;
            }
            if (shape is MediaEllipseShape)
            {
                return ((MediaEllipseShape)shape).TextShape;
            }
            if (shape is MediaArcShape)
            {
                return ((MediaArcShape)shape).TextShape;
            }
            if (shape is MediaPolygonShape)
            {
                return ((MediaPolygonShape)shape).TextShape;
            }
            return null;
        }
    }
}
