using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.DrawTracks;

namespace VideoTimeline.Engine
{
    public static class Miscel
    {
        public static void ClearCanvas(Graphics g, Rectangle rect, TrackControl control)
        {
            ClearCanvas(g, rect, control.BackColor, control.BackColor2, control.BackgroundFillStyle, control.BackgroundLinearGradientDirection);
        }

        public static void DrawClearCanvas(Graphics g, Rectangle rect, DrawTrackControl control)
        {
            ClearCanvas(g, rect, control.BackColor, control.BackColor2, control.BackgroundFillStyle, control.BackgroundLinearGradientDirection);
        }

        /// <summary>
        /// Paints rect with a control's background: backColor, or a gradient from backColor to
        /// backColor2 (backColor when empty) as fillStyle and direction say. FillStyle.None leaves
        /// the canvas as it is.
        /// </summary>
        private static void ClearCanvas(Graphics g, Rectangle rect, Color backColor, Color backColor2, FillStyle fillStyle, QuickGradientLinearDirection direction)
        {
            BrushStyle style = new BrushStyle();
            style.Color = backColor;
            style.Style = fillStyle;
            style.QuickGradientParameters.ToColor = backColor2.IsEmpty ? backColor : backColor2;
            style.QuickGradientParameters.QuickGradientLinearDirection = direction;
            using (Brush brush = style.CreateGradientBrush(rect))
            {
                if (brush != null)
                {
                    g.FillRectangle(brush, rect);
                }
            }
        }
    }
}
