using System.IO;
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
    /// JS Particles: Rate particles a second (the event's shape) are born at random points inside
    /// the guide, and the JavaScript Script steers them: its function update(p, dt) is called for
    /// each particle on every frame and may set its velocity (p.VelocityX, p.VelocityY, pixels
    /// per second) and colour (p.Color, an ARGB number), reading p.X, p.Y and p.Age (seconds);
    /// see ScriptAction. They die when they leave the frame or the script sets p.IsDead.
    /// </summary>
    public class EventJsParticles : EventBaseZoneEmitter
    {
        private int _Rate = 50;
        private string _Script = "function update(p, dt) {\n  p.VelocityX = 50 * Math.sin(p.Age * 4);\n  p.VelocityY = -60;\n}";

        public EventJsParticles(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "JS Particles";
        }

        #region Public properties
        public int Rate { get { return _Rate; } set { _Rate = value; } }
        public string Script { get { return _Script; } set { _Script = value; } }
        #endregion

        protected override int[] Settings
        {
            get { return new[] { _Rate }; }
            set { _Rate = value[0]; }
        }

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            _Script = ReadName(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            WriteName(writer, _Script);
        }
        #endregion

        protected override void BuildEmitter(Emitter emitter, Renderer renderer)
        {
            emitter.Counter = new Steady(_Rate, _Rate);
            emitter.AddInitializer(new Position(new RectangleZone(GuideBounds())));
            emitter.AddInitializer(ColorsInit());
            emitter.AddAction(new Age());
            emitter.AddAction(new ScriptAction(_Script));
            emitter.AddAction(new Move());
            emitter.AddAction(new DeathOffScreen());
        }
    }
}
