using System;
using System.Collections.Generic;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.FlintSharp.Actions;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.MediaDraw.CustomParticles;
using VideoTimeline.MediaDriver;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Custom Particles: an emitter the user puts together from a Counter and a list of
    /// Initializers (with their zones), in that order, drawing the event's shape for each
    /// particle. Every particle ages (dying at its lifetime, if it has one), turns, is sped up by
    /// (AccelerationX, AccelerationY) pixels per second per second, slowed by Drag (a share of
    /// its speed a second) and moves, until it leaves the frame.
    /// </summary>
    public class EventCustomParticles : EventBaseEmitter
    {
        private CounterInfo _Counter = new CounterInfo();
        private List<InitializerInfo> _Initializers = new List<InitializerInfo>();
        private float _AccelerationX;
        private float _AccelerationY;
        private float _Drag;

        public EventCustomParticles(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Custom Particles";
        }

        #region Public properties
        public CounterInfo Counter { get { return _Counter; } }
        public List<InitializerInfo> Initializers { get { return _Initializers; } }
        public float AccelerationX { get { return _AccelerationX; } set { _AccelerationX = value; } }
        public float AccelerationY { get { return _AccelerationY; } set { _AccelerationY = value; } }
        public float Drag { get { return _Drag; } set { _Drag = value; } }
        #endregion

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            _Counter.LoadFromStream(reader);
            _Initializers.Clear();
            for (int n = reader.ReadInt32(); n > 0; n--)
            {
                InitializerInfo info = new InitializerInfo();
                info.LoadFromStream(reader);
                _Initializers.Add(info);
            }
            _AccelerationX = reader.ReadSingle();
            _AccelerationY = reader.ReadSingle();
            _Drag = reader.ReadSingle();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            _Counter.SaveToStream(writer);
            writer.Write(_Initializers.Count);
            foreach (InitializerInfo info in _Initializers)
            {
                info.SaveToStream(writer);
            }
            writer.Write(_AccelerationX);
            writer.Write(_AccelerationY);
            writer.Write(_Drag);
        }
        #endregion

        protected override void BuildEmitter(Emitter emitter, Renderer renderer)
        {
            if (_Counter.Id == CounterId.ImageCounter)
            {
                AddShapeBlocks(emitter, Math.Max(1, (int)_Counter.Max));
            }
            else
            {
                emitter.Counter = _Counter.CreateCounter();
            }
            foreach (InitializerInfo info in _Initializers)
            {
                emitter.AddInitializer(info.CreateInitializer(ShapeCentre()));
            }
            emitter.AddAction(new Age());
            emitter.AddAction(new Rotate());
            emitter.AddAction(new Accelerate(_AccelerationX, _AccelerationY));
            emitter.AddAction(new LinearDrag(_Drag));
            emitter.AddAction(new Move());
            emitter.AddAction(new DeathOffScreen());
        }
    }
}
