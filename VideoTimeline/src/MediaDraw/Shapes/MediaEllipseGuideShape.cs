namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// An ellipse drawn as a guide (no fill, dashed outline, no inside text): an area that clips
    /// the canvas.
    /// </summary>
    public class MediaEllipseGuideShape : MediaEllipseShape
    {
        public MediaEllipseGuideShape()
        {
            MediaEffects.SetGuideStyle(this);
            TextShape = null;
        }
    }
}
