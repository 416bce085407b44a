/*
 * Where a sequence zooms: to a shape, or out to the full stage.
 */
namespace VideoTimeline.MediaDraw.EventsDef
{
    public enum SequenceTargetZoom
    {
        ZoomToShape,
        ZoomToFullStage
    }
}
