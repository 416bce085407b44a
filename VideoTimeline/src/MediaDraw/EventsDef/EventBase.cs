using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.TrackItems;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// An event that animates the shape Oid of Layer. The clip calls Start and then AnimateAt for
    /// each frame; the event waits Delay milliseconds from the start of the clip, then runs for
    /// Duration milliseconds, and its easing turns the time into a position from 0 to 1. The
    /// subclasses do their work in BeforeStart, Update and AfterFinish.
    /// </summary>
    public abstract class EventBase
    {
        private Layer _Layer;
        private int _Oid;
        private bool _Enabled = true;
        private double _Delay;
        private double _Duration = 1000;
        private EasingFunction _EasingFunction = EasingFunction.LinearTween;
        private TracksSource _TracksSource;
        private Grapher _Grapher;
        private Bitmap _Image;
        private bool _Started;
        private bool _Finished;

        protected EventBase(Layer layer, int oid)
        {
            _Layer = layer;
            _Oid = oid;
        }

        protected abstract string GetDescription();

        #region Public properties
        public Layer Layer { get { return _Layer; } }
        public int Oid { get { return _Oid; } }
        public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }
        /// <summary>
        /// Milliseconds from the start of the clip to the start of the event.
        /// </summary>
        public double Delay { get { return _Delay; } set { _Delay = value; } }
        /// <summary>
        /// Milliseconds; a new event runs for one second.
        /// </summary>
        public double Duration { get { return _Duration; } set { _Duration = value; } }
        public EasingFunction EasingFunction { get { return _EasingFunction; } set { _EasingFunction = value; } }
        /// <summary>
        /// The position starts at From and moves by FromToDelta over the duration: from 0 to 1.
        /// </summary>
        public double From { get { return 0.0; } }
        public double FromToDelta { get { return 1.0; } }
        /// <summary>
        /// The timeline, the mapping of the canvas and the frame being rendered, as given to Start.
        /// </summary>
        public TracksSource TracksSource { get { return _TracksSource; } }
        public Grapher Grapher { get { return _Grapher; } }
        public Bitmap Image { get { return _Image; } }
        /// <summary>
        /// The place of this kind of event in the registry, stored before the event's data.
        /// </summary>
        public int EventIndex { get { return MediaGlobals.GetShapeEventIndex(GetType()); } }
        public string Description { get { return GetDescription(); } }
        #endregion

        #region File Read-Write process
        public virtual void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();
            _Enabled = reader.ReadByte() != 0;
            _Delay = reader.ReadDouble();
            _Duration = reader.ReadDouble();
            _EasingFunction = (EasingFunction)reader.ReadByte();
        }

        public virtual void SaveToStream(BinaryWriter writer)
        {
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_Enabled ? (byte)1 : (byte)0);
            writer.Write(_Delay);
            writer.Write(_Duration);
            writer.Write((byte)_EasingFunction);
        }

        /// <summary>
        /// A name as the events store it: a flag byte, then the text unless it is empty. A null
        /// or empty name loads as empty.
        /// </summary>
        protected static string ReadName(BinaryReader reader)
        {
            return reader.ReadByte() != 0 ? reader.ReadString() : string.Empty;
        }

        protected static void WriteName(BinaryWriter writer, string name)
        {
            byte v = !string.IsNullOrEmpty(name) ? (byte)1 : (byte)0;
            writer.Write(v);
            if (v != 0) writer.Write(name);
        }
        #endregion

        /// <summary>
        /// The shape of that name on any layer of the canvas (plain, or after its layer's name);
        /// null when there is none.
        /// </summary>
        protected BaseShape FindShape(string name)
        {
            Layer l;
            int oid;
            return _Layer.Layers.DataSource.FindShapeByName(name, out l, out oid);
        }

        /// <summary>
        /// The label the editor's shape pickers give a shape, and hand to HasReference when the
        /// shape is deleted: {0} is the shape's name, {1} its layer's.
        /// </summary>
        public const string ShapeLabel = "Selected Object {0} when Layer {1}";

        /// <summary>
        /// Whether label is the ShapeLabel of the shape that the stored name names, in any form
        /// FindShape takes, or is that name itself (an event that stored the label).
        /// </summary>
        protected bool NamesShape(string name, string label)
        {
            Layer l;
            int oid;
            BaseShape shape = _Layer.Layers.DataSource.FindShapeByName(name, out l, out oid);
            return string.Compare(name, label, true) == 0
                || shape != null && string.Compare(string.Format(ShapeLabel, shape.Name, l.Name), label, true) == 0;
        }

        /// <summary>
        /// A new copy of the event's shape as stored now; a missing shape throws.
        /// </summary>
        protected BaseShape LoadShape()
        {
            BaseShape s = _Layer.LoadShape(_Oid);
            if (s == null)
                throw new ArgumentException(string.Format("Shape not found {0}.{1}", _Layer.Name, _Oid));
            return s;
        }

        #region Animation
        public virtual void BeforeStart()
        {
        }

        /// <summary>
        /// ts is the time since the start of the event; position is the eased progress, which
        /// stays at its end value once the duration has passed.
        /// </summary>
        public virtual void Update(TimeSpan ts, double position, Graphics graphics)
        {
        }

        public virtual void AfterFinish()
        {
        }

        /// <summary>
        /// Whether the event uses the shape whose ShapeLabel is reference (so it must go with
        /// that shape).
        /// </summary>
        public virtual bool HasReference(string reference)
        {
            return false;
        }

        public void Start(TracksSource source, BaseTrackItem item, Grapher grapher, Bitmap image)
        {
            _TracksSource = source;
            _Grapher = grapher;
            _Image = image;
        }

        /// <summary>
        /// Runs the event at localTime from the start of the clip. Before Delay it does nothing;
        /// the first time inside the event it calls BeforeStart, every time Update, and once the
        /// duration has passed AfterFinish, once.
        /// </summary>
        public void AnimateAt(TimeSpan localTime, Graphics graphics)
        {
            double t = localTime.TotalMilliseconds - _Delay;
            if (t < 0)
                return;
            if (!_Started)
            {
                _Started = true;
                BeforeStart();
            }
            double position = MediaGlobals.GetPositionFromTransition(_EasingFunction, Math.Min(t, _Duration), From, FromToDelta, _Duration);
            Update(TimeSpan.FromMilliseconds(t), position, graphics);
            if (t >= _Duration && !_Finished)
            {
                _Finished = true;
                AfterFinish();
            }
        }
        #endregion
    }
}
