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
    /// Fireworks: every Period milliseconds, from the start, a burst of Quantity particles (the
    /// event's shape) at a random point inside the guide: they fly out every way at half the
    /// Speed to the Speed (pixels per second), slowed by the air and pulled down, and go out
    /// after Lifetime milliseconds.
    /// </summary>
    public class EventParticleFireworks : EventBaseZoneEmitter
    {
        private int _Period = 800;
        private int _Quantity = 60;
        private int _Speed = 150;
        private int _Lifetime = 1500;

        public EventParticleFireworks(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Fireworks";
        }

        #region Public properties
        public int Period { get { return _Period; } set { _Period = value; } }
        public int Quantity { get { return _Quantity; } set { _Quantity = value; } }
        public int Speed { get { return _Speed; } set { _Speed = value; } }
        public int Lifetime { get { return _Lifetime; } set { _Lifetime = value; } }
        #endregion

        protected override int[] Settings
        {
            get { return new[] { _Period, _Quantity, _Speed, _Lifetime }; }
            set { _Period = value[0]; _Quantity = value[1]; _Speed = value[2]; _Lifetime = value[3]; }
        }

        protected override void BuildEmitter(Emitter emitter, Renderer renderer)
        {
            emitter.Counter = new Pulse(_Period / 1000f, _Quantity);
            emitter.AddInitializer(new Position(new RectangleZone(GuideBounds()), _Quantity));
            emitter.AddInitializer(new Velocity(new DiscZone(PointF.Empty, _Speed, _Speed / 2f)));
            emitter.AddInitializer(new Lifetime(_Lifetime / 1000f, _Lifetime / 1000f));
            emitter.AddInitializer(ColorsInit());
            emitter.AddAction(new Age());
            emitter.AddAction(new LinearDrag(0.5f));
            emitter.AddAction(new Accelerate(0, 50));
            emitter.AddAction(new Move());
        }
    }
}
