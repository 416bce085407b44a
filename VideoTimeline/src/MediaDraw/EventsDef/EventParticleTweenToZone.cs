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
    /// Tween to Zone: Count particles (the event's shape), scattered round the guide up to the
    /// Speed (pixels per second) times the duration away, move in straight lines to random
    /// points inside the guide over the event's duration, at the pace of its easing, and stay.
    /// </summary>
    public class EventParticleTweenToZone : EventBaseZoneEmitter
    {
        private int _Count = 200;
        private int _Speed = 300;

        public EventParticleTweenToZone(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Tween to Zone";
        }

        #region Public properties
        public int Count { get { return _Count; } set { _Count = value; } }
        public int Speed { get { return _Speed; } set { _Speed = value; } }
        #endregion

        protected override int[] Settings
        {
            get { return new[] { _Count, _Speed }; }
            set { _Count = value[0]; _Speed = value[1]; }
        }

        protected override bool Gathers { get { return true; } }

        /// <summary>
        /// Played backwards: the particles leave the guide every way, so they gather into it.
        /// </summary>
        protected override void BuildEmitter(Emitter emitter, Renderer renderer)
        {
            emitter.Counter = new Blast(_Count);
            emitter.AddInitializer(new Position(new RectangleZone(GuideBounds())));
            emitter.AddInitializer(new Velocity(new DiscZone(PointF.Empty, _Speed, 0)));
            emitter.AddInitializer(ColorsInit());
            emitter.AddAction(new Move());
        }
    }
}
