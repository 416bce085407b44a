using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.FlintSharp.Actions;
using VideoTimeline.FlintSharp.Counters;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Initializers;
using VideoTimeline.FlintSharp.Zones;
using VideoTimeline.MediaDriver;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Fountain: Rate drops a second (the event's shape) spray up from the bottom edge of the
    /// guide at 80 to 100 percent of the Speed (pixels per second), up to Spread degrees either
    /// side of straight up, and fall back under a Gravity (pixels per second per second) until
    /// they leave the frame.
    /// </summary>
    public class EventParticleFountain : EventBaseZoneEmitter
    {
        private int _Rate = 100;
        private int _Speed = 300;
        private int _Spread = 15;
        private int _Gravity = 300;

        public EventParticleFountain(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Fountain";
        }

        #region Public properties
        public int Rate { get { return _Rate; } set { _Rate = value; } }
        public int Speed { get { return _Speed; } set { _Speed = value; } }
        public int Spread { get { return _Spread; } set { _Spread = value; } }
        public int Gravity { get { return _Gravity; } set { _Gravity = value; } }
        #endregion

        protected override int[] Settings
        {
            get { return new[] { _Rate, _Speed, _Spread, _Gravity }; }
            set { _Rate = value[0]; _Speed = value[1]; _Spread = value[2]; _Gravity = value[3]; }
        }

        protected override void BuildEmitter(Emitter emitter, Renderer renderer)
        {
            RectangleF guide = GuideBounds();
            emitter.Counter = new Steady(_Rate, _Rate);
            emitter.AddInitializer(new Position(new LineZone(new PointF(guide.Left, guide.Bottom), new PointF(guide.Right, guide.Bottom))));
            // Straight up on the frame is -90 degrees, Y pointing down.
            emitter.AddInitializer(new Velocity(new DiscSectorZone(PointF.Empty, _Speed, _Speed * 0.8f, -90 - _Spread, -90 + _Spread)));
            emitter.AddInitializer(ColorsInit());
            emitter.AddAction(new Accelerate(0, _Gravity));
            emitter.AddAction(new Move());
            emitter.AddAction(new DeathOffScreen());
        }
    }
}
