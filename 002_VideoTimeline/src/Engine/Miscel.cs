using System.Drawing;
using Icm.MediaGis.Core;

namespace VideoTimeline.Engine
{
    public static class Miscel
    {
        /// <summary>
        /// Paints rect with the control's background: BackColor, or a gradient from BackColor to
        /// BackColor2 (BackColor when empty) as BackgroundFillStyle and its direction say.
        /// FillStyle.None leaves the canvas as it is.
        /// </summary>
        public static void ClearCanvas(Graphics g, Rectangle rect, TrackControl control)
        {
            BrushStyle style = new BrushStyle();
            style.Color = control.BackColor;
            style.Style = control.BackgroundFillStyle;
            style.QuickGradientParameters.ToColor = control.BackColor2.IsEmpty ? control.BackColor : control.BackColor2;
            style.QuickGradientParameters.QuickGradientLinearDirection = control.BackgroundLinearGradientDirection;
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
