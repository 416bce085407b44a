using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.FlintSharp.Counters;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.MediaDriver;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// A particle event that runs one emitter of its own, as the star field does: the first
    /// BeforeStart builds it (BuildEmitter); each Update brings it to the event's time and draws
    /// its particles with the renderer, which draws the event's shape unless BuildEmitter gives
    /// it another. Played sequentially, the emitter advances by the time since the last frame;
    /// otherwise (scrubbing, the first frame, or a time before the last) it starts again and runs
    /// ahead to the time. It stores, after the base, its version, ParticleType and the event's
    /// whole-number Settings; a subclass stores any other settings after them.
    /// </summary>
    public abstract class EventBaseEmitter : EventBaseParticles
    {
        private BaseShape _Shape;
        private Emitter _Emitter;
        private Renderer _Renderer = new Renderer();
        private float _TimeLast;

        protected EventBaseEmitter(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        /// <summary>
        /// Whether the particles gather where the emitter sends them from: the emitter's time then
        /// runs back from the event's duration to its start as the eased position goes from 0 to
        /// 1, and stays there (a millisecond in, where the particles have just been emitted).
        /// </summary>
        protected virtual bool Gathers { get { return false; } }

        /// <summary>
        /// The event's whole-number settings, in the order they are stored.
        /// </summary>
        protected virtual int[] Settings { get { return new int[0]; } set { } }

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            ParticleType = (ParticleType)reader.ReadByte();
            int[] settings = Settings;
            for (int i = 0; i < settings.Length; i++)
            {
                settings[i] = reader.ReadInt32();
            }
            Settings = settings;
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write((byte)ParticleType);
            foreach (int setting in Settings)
            {
                writer.Write(setting);
            }
        }
        #endregion

        /// <summary>
        /// Gives the emitter its counter, initializers and actions, in frame pixels.
        /// </summary>
        protected abstract void BuildEmitter(Emitter emitter, Renderer renderer);

        public override void BeforeStart()
        {
            if (_Emitter == null)
            {
                _Shape = LoadShape();
                FlintSharp.Utils.ScreenSize = new SizeF(TracksSource.Width, TracksSource.Height);
                _Renderer.ParticleShape = _Shape;
                Emitter emitter = new Emitter();
                BuildEmitter(emitter, _Renderer);
                _Emitter = emitter;
                _TimeLast = -1;
            }
            base.BeforeStart();
        }

        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            float time = Gathers ? (float)(((1 - position) * Duration + 1) / 1000) : (float)ts.TotalSeconds;
            if (TimelineGlobals.PlayingSequentially && _TimeLast >= 0 && time >= _TimeLast)
            {
                _Emitter.OnUpdateFrame(time - _TimeLast);
            }
            else
            {
                _Emitter.Start();
                _Emitter.RunAhead(time, (float)TracksSource.FrameRate);
            }
            _TimeLast = time;
            _Renderer.OnRenderFrame(Grapher, graphics, Grapher.CurrentParams.VisualWindow, _Emitter.Particles);
            base.Update(ts, position, graphics);
        }

        /// <summary>
        /// Gives the emitter, as its counter and an initializer, one particle for each block of
        /// blockSize pixels of the event's shape, drawn alone on a clear bitmap of the frame's size.
        /// </summary>
        protected void AddShapeBlocks(Emitter emitter, int blockSize)
        {
            ImageCounter blocks;
            Bitmap cache = null;
            using (Bitmap bitmap = new Bitmap(Image.Width, Image.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    _Shape.Draw(Grapher, ref cache, graphics, Grapher.CurrentParams.VisualWindow, null, ShapeDrawMode.Normal);
                }
                blocks = new ImageCounter(bitmap, blockSize);
            }
            emitter.Counter = blocks;
            emitter.AddInitializer(blocks);
        }

        /// <summary>
        /// The middle of the event's shape, in frame pixels.
        /// </summary>
        protected PointF ShapeCentre()
        {
            return Grapher.RealToPointF(_Shape.Bounds.Center);
        }
    }
}
