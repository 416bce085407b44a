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
    /// Snow: Rate flakes a second (the event's shape, at half to one and a half its size) fall
    /// from the top edge of the guide at half the Speed to the Speed (pixels per second), drifting
    /// sideways with the Wind give or take a quarter of the Speed, until they leave the frame.
    /// </summary>
    public class EventParticleSnow : EventBaseZoneEmitter
    {
        private int _Rate = 40;
        private int _Speed = 60;
        private int _Wind = 10;

        public EventParticleSnow(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Snow";
        }

        #region Public properties
        public int Rate { get { return _Rate; } set { _Rate = value; } }
        public int Speed { get { return _Speed; } set { _Speed = value; } }
        public int Wind { get { return _Wind; } set { _Wind = value; } }
        #endregion

        protected override int[] Settings
        {
            get { return new[] { _Rate, _Speed, _Wind }; }
            set { _Rate = value[0]; _Speed = value[1]; _Wind = value[2]; }
        }

        protected override void BuildEmitter(Emitter emitter, Renderer renderer)
        {
            RectangleF guide = GuideBounds();
            emitter.Counter = new Steady(_Rate, _Rate);
            emitter.AddInitializer(new Position(new LineZone(guide.Location, new PointF(guide.Right, guide.Top))));
            emitter.AddInitializer(new Velocity(new RectangleZone(RectangleF.FromLTRB(_Wind - _Speed / 4f, _Speed / 2f, _Wind + _Speed / 4f, _Speed))));
            emitter.AddInitializer(new ScaleInit(0.5f, 1.5f));
            emitter.AddInitializer(ColorsInit());
            emitter.AddAction(new Move());
            emitter.AddAction(new DeathOffScreen());
        }
    }
}
