/*
 * Particle star-field event. BeforeStart, on its first call only, loads the particle shape, finds
 * the guide shape named by ZoneAreaGuide and builds one emitter that places particles on the
 * outline of the guide's screen rectangle, drives them toward VelocityX and VelocityY, and removes
 * them off screen. Update advances that emitter and draws its particles with the shape. During
 * sequential playback it steps by the time since the last frame, while scrubbing rebuilds the
 * state from the start for the given time. LoadFromStream reads versions 100 to 102, with fields
 * added at each version, and SaveToStream always writes version 102.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.FlintSharp;
using VideoTimeline.FlintSharp.Actions;
using VideoTimeline.FlintSharp.Counters;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Initializers;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Zones;
using VideoTimeline.MediaDriver;

namespace VideoTimeline.MediaDraw.EventsDef
{
    public class EventParticleStarField : EventBaseParticles
    {
        private string _CompositeOperation = "source-over";
        private int _VelocityX = -100;
        private int _RunAhead;
        private string _ZoneAreaGuide;
        private int _VelocityY;
        private Color _ColorInit1 = Color.WhiteSmoke;
        private Color _ColorInit2 = Color.WhiteSmoke;
        private bool _Setup;
        private BaseShape _Shape;
        private List<Particle> _Particles = new List<Particle>();
        private Emitter _emitter = new Emitter();
        private List<Emitter> _emitters = new List<Emitter>();
        /// <summary>
        /// Seconds of the previous sequential frame; -1 means there is none yet, so the next frame
        /// advances by zero.
        /// </summary>
        private double _TimeLast;
        private TargetVelocity _targetVelocityAction;
        private Renderer _Renderer = new Renderer();
        private Rectangle _Bounds;

        public EventParticleStarField(Layer layer, int oid)
            : base(layer, oid)
        {
        }
        protected override string GetDescription()
        {
            return "Particle StarField";
        }

        public override void LoadFromStream(System.IO.BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
			// Colors are stored as 32-bit ARGB integers.
			_ColorInit1 = Color.FromArgb(reader.ReadInt32());
            _ColorInit2 = Color.FromArgb(reader.ReadInt32());
            _VelocityX = reader.ReadInt32();
            _VelocityY = reader.ReadInt32();
            // Version 100 streams end after the velocities, leaving ParticleType, ZoneAreaGuide
            // and RunAhead at their current values.
            if (version > 100)
            {
                ParticleType = (ParticleType)reader.ReadByte();
                // A zero flag byte means no string follows, so a guide saved as null or empty
                // loads back as an empty string.
                _ZoneAreaGuide = ((reader.ReadByte() != 0) ? reader.ReadString() : string.Empty);
                _RunAhead = reader.ReadInt32();
            }
            if (version > 101)
            {
                _CompositeOperation = ((reader.ReadByte() != 0) ? reader.ReadString() : string.Empty);
            }
        }

        public override void SaveToStream(System.IO.BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 102;
            writer.Write(version);
            writer.Write(_ColorInit1.ToArgb());
            writer.Write(_ColorInit2.ToArgb());
            writer.Write(_VelocityX);
            writer.Write(_VelocityY);
            writer.Write((byte)ParticleType);
            // Null and empty strings both write only a zero flag, which LoadFromStream reads back
            // as empty.
            byte flag = ((_ZoneAreaGuide != null && _ZoneAreaGuide.Length != 0) ? (byte)1 : (byte)0);
            writer.Write(flag);
            if (flag != 0)
            {
                writer.Write(_ZoneAreaGuide);
            }
            writer.Write(_RunAhead);
            flag = ((_CompositeOperation != null && _CompositeOperation.Length != 0) ? (byte)1 : (byte)0);
            writer.Write(flag);
            if (flag != 0)
            {
                writer.Write(_CompositeOperation);
            }
        }

        public string CompositeOperation
        {
            get { return _CompositeOperation; }
            set { _CompositeOperation = value; }
        }
        /// <summary>
        /// RunAhead is in milliseconds; BeforeStart and Update divide it by 1000.
        /// </summary>
        public int RunAhead
        {
            get { return _RunAhead; }
            set { _RunAhead = value; }
        }
        
        public string ZoneAreaGuide
        {
            get { return _ZoneAreaGuide; }
            set { _ZoneAreaGuide = value; }
        }        
        public override bool HasReference(string reference)
        {
            // Only the guide zone name is compared with reference.
            return NamesShape(_ZoneAreaGuide, reference);
        }
        public int VelocityX
        {
            get { return _VelocityX; }
            set { _VelocityX = value; }
        }
        public int VelocityY
        {
            get { return _VelocityY; }
            set { _VelocityY = value; }
        }
        public Color ColorInit1
        {
            get { return _ColorInit1; }
            set { _ColorInit1 = value; }
        }
        public Color ColorInit2
        {
            get { return _ColorInit2; }
            set { _ColorInit2 = value; }
        }
        public override void BeforeStart()
        {
            if(_Setup == false)
            {
                _Shape = Layer.LoadShape(Oid);
                _Setup = true;
                if (_Shape == null)
                {
                    throw new ArgumentException(
                        string.Format("Shape not found {0}.{1}", Layer.Name, Oid));
                }

                // The particle library's screen size is the full frame of the track source.
                FlintSharp.Utils.ScreenSize = new SizeF(TracksSource.Width,TracksSource.Height);                    
                _Renderer.ParticleShape = _Shape;

                // Search for the shape used as guide
                Layer guideLayer;
                int guideOid;
                // Looks up the guide by name across the whole data source, not only this layer; a
                // missing guide stops setup with an exception.
                BaseShape shapeGuide = Layer.Layers.DataSource.FindShapeByName(ZoneAreaGuide, out guideLayer, out guideOid);
                if (shapeGuide == null)
                {
                    throw new ArgumentException(
                            "Zone Area guide shape not found !", ZoneAreaGuide);
                }
                // Converts the guide bounds from real-world coordinates to a pixel rectangle,
                // which sets where particles are placed.
                _Bounds = Grapher.RealToRect(shapeGuide.Bounds);

                Rectangle boundsFrame = new Rectangle(0,0,TracksSource.Width,TracksSource.Height);
                // Only one emitter is ever added; Update loops over the list.
                _emitters.Add(_emitter);
                _emitters[0].Counter = new Steady(50, 100);
                // Four line zones trace the guide rectangle edge by edge (top, right, bottom, then
                // left), so new particles are placed on its outline rather than inside it.
                var zone = new MultiZone();
                zone.AddZone(
                    new LineZone(
                        new PointF(_Bounds.Left, _Bounds.Top), 
                        new PointF(_Bounds.Right, _Bounds.Top)));
                zone.AddZone(
                    new LineZone(
                        new PointF(_Bounds.Right, _Bounds.Top), 
                        new PointF(_Bounds.Right, _Bounds.Bottom)));
                zone.AddZone(
                    new LineZone(
                        new PointF(_Bounds.Right, _Bounds.Bottom), 
                        new PointF(_Bounds.Left, _Bounds.Bottom)));
                zone.AddZone(
                    new LineZone(
                        new PointF(_Bounds.Left, _Bounds.Bottom), 
                        new PointF(_Bounds.Left, _Bounds.Top)));
                _emitters[0].AddInitializer(new Position(zone));
                _emitters[0].AddInitializer(new ScaleInit(2, 4));
                _emitters[0].AddInitializer(new ColorInit((uint)_ColorInit1.ToArgb(), (uint)_ColorInit2.ToArgb()));

                _targetVelocityAction = new TargetVelocity(_VelocityX, _VelocityY, 10);
                _emitters[0].AddAction(_targetVelocityAction);
                _emitters[0].AddAction(new Move());
                _emitters[0].AddAction(new DeathOffScreen());
                
                _emitters[0].Start();

                // Example: a RunAhead of 2500 gives 2.5 seconds of simulation before the first
                // frame, stepped at the track frame rate.
                float RunAheadSec = _RunAhead / 1000f; 
                _emitters[0].RunAhead(RunAheadSec, (float)TracksSource.FrameRate);

                // -1 marks that no sequential frame has been drawn yet.
                _TimeLast = -1;
            }   
            base.BeforeStart();
        }

        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            // Sets the particle library's global running time from ts before any stepping.
            FlintSharp.Utils.RunningTime = (float)ts.TotalSeconds;
            if(TimelineGlobals.PlayingSequentially)
            {
                float timeDiff = 0.0f;
                if (_TimeLast >= 0)
                {
                    // Example: a previous frame at 1.00 s and ts at 1.04 s give a step of 0.04 s,
                    // while a jump back from 3.0 s to 1.0 s gives -2.0.
                    timeDiff = (float)(ts.TotalSeconds - _TimeLast);
                }
                _TimeLast = ts.TotalSeconds;
                for (int i = 0; i < _emitters.Count; i++)
                {
                    // A backward jump in ts replays the emitter from its start up to ts, as a
                    // new event would.
                    if (timeDiff < 0)
                    {
                        _emitters[i].Start();
                        _emitters[i].RunAhead(_RunAhead / 1000f + (float)ts.TotalSeconds, (float)TracksSource.FrameRate);
                    }
                    // A forward jump is run in frame steps, as playing through it would be.
                    _emitters[i].RunAhead(timeDiff, (float)TracksSource.FrameRate);
                    // Draws each emitter's particles through the renderer into the current visual
                    // window.
                    _Renderer.OnRenderFrame(Grapher, graphics, Grapher.CurrentParams.VisualWindow, _emitters[i].Particles);
                }
            }
            else
            {
                // When scrubbing, the emitter is started again and run ahead by its run-ahead time
                // and the full timeline position on every call, so the result depends on ts and
                // not on earlier frames.
                for (int i = 0; i < _emitters.Count; i++)
                {
                    _emitters[i].Start();
                    _emitters[i].RunAhead(_RunAhead / 1000f + (float)ts.TotalSeconds, (float)TracksSource.FrameRate);
                    _Renderer.OnRenderFrame(Grapher, graphics, Grapher.CurrentParams.VisualWindow, _emitters[i].Particles);
                }
            }
            base.Update(ts, position, graphics);
        }
    }
}
