using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.FlintSharp.Actions;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Initializers;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.MediaDriver;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Explode Image: the event's shape, as drawn on the frame, breaks into squares of BlockSize
    /// pixels, each in the colour of its block, which fly straight away from the shape's middle
    /// at between half the Speed and the Speed (pixels per second) until they leave the frame.
    /// The clip still draws the shape itself; a Hide event takes it away.
    /// </summary>
    public class EventExplodeImage : EventBaseEmitter
    {
        private int _BlockSize = 4;
        private int _Speed = 200;

        public EventExplodeImage(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Explode Image";
        }

        #region Public properties
        public int BlockSize { get { return _BlockSize; } set { _BlockSize = value; } }
        public int Speed { get { return _Speed; } set { _Speed = value; } }
        #endregion

        protected override int[] Settings
        {
            get { return new[] { _BlockSize, _Speed }; }
            set { _BlockSize = value[0]; _Speed = value[1]; }
        }

        protected override void BuildEmitter(Emitter emitter, Renderer renderer)
        {
            AddShapeBlocks(emitter, _BlockSize);
            emitter.AddInitializer(new Velocity(ShapeCentre(), _Speed / 2f, _Speed));
            emitter.AddAction(new Move());
            emitter.AddAction(new DeathOffScreen());
            renderer.ParticleShape = new MediaRoundRectangleShape(Grapher.PointToReal(Point.Empty), Grapher.PointToReal(new Point(_BlockSize, _BlockSize)));
        }
    }
}
