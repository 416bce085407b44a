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
    /// Spark: Rate sparks a second (the event's shape, at a third of its size) fly every way from
    /// the middle of the guide at a quarter of the Speed to the Speed (pixels per second), slowed
    /// fast by the air and pulled down, and die out within Lifetime milliseconds.
    /// </summary>
    public class EventParticleSpark : EventBaseZoneEmitter
    {
        private int _Rate = 150;
        private int _Speed = 300;
        private int _Lifetime = 500;

        public EventParticleSpark(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Spark";
        }

        #region Public properties
        public int Rate { get { return _Rate; } set { _Rate = value; } }
        public int Speed { get { return _Speed; } set { _Speed = value; } }
        public int Lifetime { get { return _Lifetime; } set { _Lifetime = value; } }
        #endregion

        protected override int[] Settings
        {
            get { return new[] { _Rate, _Speed, _Lifetime }; }
            set { _Rate = value[0]; _Speed = value[1]; _Lifetime = value[2]; }
        }

        protected override void BuildEmitter(Emitter emitter, Renderer renderer)
        {
            RectangleF guide = GuideBounds();
            emitter.Counter = new Steady(_Rate, _Rate);
            emitter.AddInitializer(new Position(new PointZone(new PointF(guide.X + guide.Width / 2, guide.Y + guide.Height / 2))));
            emitter.AddInitializer(new Velocity(new DiscZone(PointF.Empty, _Speed, _Speed / 4f)));
            emitter.AddInitializer(new Lifetime(_Lifetime / 2000f, _Lifetime / 1000f));
            emitter.AddInitializer(new ScaleInit(1 / 3f, 1 / 3f));
            emitter.AddInitializer(ColorsInit());
            emitter.AddAction(new Age());
            emitter.AddAction(new LinearDrag(1));
            emitter.AddAction(new Accelerate(0, 200));
            emitter.AddAction(new Move());
        }
    }
}
