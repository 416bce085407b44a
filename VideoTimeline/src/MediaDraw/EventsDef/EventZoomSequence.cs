/*
 * Runs a timed chain of zooms. Each step eases the view from the previous step's target to a named
 * shape's bounds or the full frame, then holds it there. SequenceItem is the stored form of a
 * step. BeforeStart turns the list into SequenceWorkable entries with absolute start times and
 * fractions of the total length. Update walks these entries each frame to find the active step,
 * then sets the Grapher view by interpolating its size and center.
 */
using System;
using System.Collections.Generic;
using Icm.MediaGis.Core;
using System.Drawing;
using System.IO;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Serialize structure
    /// </summary>
    public class SequenceItem
    {

        /// <summary>
        /// Trasitional and keep It a persistent structure for serializzation
        /// </summary>
        private SequenceTargetZoom _Effect;
        private string _ShapeName;
        private TimeSpan _TransitionDuration;
        private TimeSpan _KeepDuration;

        public SequenceTargetZoom Effect { get { return _Effect; } set { _Effect = value; } }
        public string ShapeName { get { return _ShapeName; } set { _ShapeName = value; } }
        public TimeSpan TransitionDuration { get { return _TransitionDuration; } set { _TransitionDuration = value; } }
        public double TransitionDurationMs { get { return _TransitionDuration.TotalMilliseconds; } }
        public TimeSpan KeepDuration { get { return _KeepDuration; } set { _KeepDuration = value; } }
        public double KeepDurationMs { get { return _KeepDuration.TotalMilliseconds; } }
        //Serializzation methods
        public void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();
            _Effect = (SequenceTargetZoom)reader.ReadByte();
            // A zero flag byte means no name was stored. Both null and empty names load back as
            // string.Empty.
            _ShapeName = reader.ReadByte() != 0 ? reader.ReadString() : string.Empty;
            _TransitionDuration = TimeSpan.FromMilliseconds(reader.ReadDouble());
            _KeepDuration = TimeSpan.FromMilliseconds(reader.ReadDouble());
        }
        public void SaveToStream(BinaryWriter writer)
        {
            Int16 ver = 100;
            writer.Write(ver);
            // After the Int16 version the layout is: the effect as one byte; a flag byte, followed
            // by the name only when the flag is set; then the transition and keep times as
            // millisecond doubles.
            byte v = (byte)this._Effect;
            writer.Write(v);
            v = !string.IsNullOrEmpty(_ShapeName) ? (byte)1 : (byte)0;
            writer.Write(v);
            if (v != 0) writer.Write(_ShapeName);
            writer.Write(_TransitionDuration.TotalMilliseconds);
            writer.Write(_KeepDuration.TotalMilliseconds);
        }   
    }
    internal class SequenceWorkable
    {
        private SequenceTargetZoom _Effect;
        private string _ShapeName;
        private TimeSpan _Start;
        private TimeSpan _Duration;
        private TimeSpan _KeepDuration;
        //Calculed data position of poistion not in ms but in percentage from 0 to 1
        private double _PercentStart;
        private double _PercentEnd;

        public SequenceTargetZoom Effect { get { return _Effect; } set { _Effect = value; } }
        public string ShapeName { get { return _ShapeName; } set { _ShapeName = value; } }
        public TimeSpan Start { get { return _Start; } set { _Start = value; } }
        public TimeSpan Duration { get { return _Duration; } set { _Duration = value; } }
        public TimeSpan KeepDuration { get { return _KeepDuration; } set { _KeepDuration = value; } }
        /// <summary>
        /// PercentStart is where the step's transition begins and PercentEnd is where it ends, both
        /// as fractions of the whole sequence. The keep time lies after PercentEnd.
        /// </summary>
        public double PercentStart { get { return _PercentStart; } set { _PercentStart = value; } }
        public double PercentEnd { get { return _PercentEnd; } set { _PercentEnd = value; } }

    }
    public class EventZoomSequence : EventBase
    {
        /// <summary>
        /// This is the view the active step zooms from: the previous step's target, or _InitialView
        /// for the first step.
        /// </summary>
        private RectReal _PivotView;
        /// <summary>
        /// Set in BeforeStart to the bounds of InitialZoomShapeName, or to the full track frame
        /// when no name is set. Update resets _PivotView to this on every call.
        /// </summary>
        private RectReal _InitialView;
        //Read from file
        private List<SequenceItem> _Sequence = new List<SequenceItem>();
        //Working 
        private List<SequenceWorkable> _Workable = new List<SequenceWorkable>();

        public EventZoomSequence(Layer layer, int oid)
            : base(layer, oid)
        { }
        protected override string GetDescription()
        {
            return "Zoom Sequence";
        }
        /// <summary>
        /// Search a reference in this shape
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public override bool HasReference(string reference)
        {
            // This is true when the initial shape matches through NamesShape or any step name
            // matches while ignoring case.
            bool found = NamesShape(InitialZoomShapeName, reference);
            foreach (SequenceItem item in _Sequence)
            {
                if (string.Compare(item.ShapeName, reference, true) == 0)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }
        public string InitialZoomShapeName { get; set; }
        public List<SequenceItem> Sequence { get { return _Sequence; } }
        /// <summary>
        /// Duration is the sum of every step's transition and keep time in milliseconds, so an
        /// empty list gives 0.
        /// </summary>
        public void CalcDuration()
        {
            double d = 0;
            foreach (SequenceItem item in _Sequence)
            {
                d += item.TransitionDuration.TotalMilliseconds + item.KeepDuration.TotalMilliseconds;
            }
            this.Duration = d;
        }
        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            InitialZoomShapeName = reader.ReadByte() != 0 ? reader.ReadString() : string.Empty;
            //Sequence
            _Sequence.Clear();
            int cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                SequenceItem item = new SequenceItem();
                item.LoadFromStream(reader);
                _Sequence.Add(item);
            }
            // Recomputes Duration so it matches the steps just read.
            CalcDuration();

        }
        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            CalcDuration();
            Int16 ver = 100;
            writer.Write(ver);
            byte v = !string.IsNullOrEmpty(InitialZoomShapeName)?(byte)1:(byte)0;
            writer.Write(v);
            if (v != 0) writer.Write(InitialZoomShapeName);
            //Sequence
            int cnt = _Sequence.Count;
            writer.Write(cnt);
            foreach (SequenceItem item in _Sequence)
            {
                item.SaveToStream(writer);
            }
        }
        #endregion
        public override void BeforeStart()
        {
            //Evaluare perc indexes.
            double d = 0;
            foreach (SequenceItem item in _Sequence)
            {
                d += item.TransitionDuration.TotalMilliseconds + item.KeepDuration.TotalMilliseconds;
            }
            _Workable.Clear();
            double from = 0;
            double fromDelta = 0;
            // Worked example with d = 4000 and steps (transition 1000, keep 1000) and (transition
            // 2000, keep 0). The first step gets start 0 ms and percents 0 to 0.25. The second
            // gets start 2000 ms and percents 0.5 to 1.
            foreach (SequenceItem item in _Sequence)
            {
                SequenceWorkable s = new SequenceWorkable();
                s.Effect = item.Effect;
                s.ShapeName = item.ShapeName;
                s.Start = TimeSpan.FromMilliseconds(from);
                s.Duration = item.TransitionDuration;
                s.KeepDuration = item.KeepDuration;
                s.PercentStart = fromDelta;
                s.PercentEnd = fromDelta + s.Duration.TotalMilliseconds / d;
                _Workable.Add(s);
                double dt = (s.Duration + s.KeepDuration).TotalMilliseconds;
                fromDelta += (s.Duration.TotalMilliseconds + s.KeepDuration.TotalMilliseconds)/ d;
                from += dt;
            }
            // RectReal takes two corners here, so this covers the whole track frame.
            RectReal t = new RectReal(0, 0, TracksSource.Width, TracksSource.Height);
            _PivotView = t;
            if (!string.IsNullOrEmpty(InitialZoomShapeName))
            {
                Layer l; int i;
                BaseShape z = Layer.Layers.DataSource.FindShapeByName(this.InitialZoomShapeName, out l, out i);
                if (z == null)
                { throw new ArgumentException(string.Format("Shape not found {0}", InitialZoomShapeName)); }
                _PivotView = z.Bounds;
            }
            _InitialView = _PivotView;
            base.BeforeStart();
        }
        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            // The segments are walked from the initial view at every time, so a jump back into
            // the first segment starts from it again.
            _PivotView = _InitialView;
            RectReal src = _PivotView;
            double ms = ts.TotalMilliseconds;
            //Calc total duration
            double d = 0;
            foreach (SequenceItem item in _Sequence)
            {
                d += item.TransitionDuration.TotalMilliseconds + item.KeepDuration.TotalMilliseconds;
            }
            // perc is the elapsed fraction capped at 1, and point is the elapsed milliseconds
            // capped at the total. Times past the end therefore stay on the last step, and a zero
            // total gives 0 for both.
            double perc = d > 0 ? Math.Min(1, ms / d) : 0;
            double transitionShare, segmentEnd, progress = perc, elapsed;
            double point = d * perc;
            RectReal full = new RectReal(0, 0, TracksSource.Width, TracksSource.Height);
            RectReal t;
            bool found = false;
            Layer l; int i;
            // Each step passed before the active one leaves its target in _PivotView. Every step
            // reached has its shape looked up, so a missing name throws even for a step already
            // past.
            foreach (SequenceWorkable segment in _Workable)
            {
                transitionShare = segment.PercentEnd - segment.PercentStart;
                segmentEnd = segment.Start.TotalMilliseconds + segment.Duration.TotalMilliseconds + segment.KeepDuration.TotalMilliseconds;
                if (segment.Effect== SequenceTargetZoom.ZoomToShape)
                {
                    BaseShape sh = Layer.Layers.DataSource.FindShapeByName(segment.ShapeName, out l, out i);
                    if (sh == null)
                    { throw new ArgumentException(string.Format("Shape not found {0}", segment.ShapeName)); }
                    t = sh.Bounds;
                }
                else
                    t = full;
                // Both ends are inclusive, so a point exactly on a shared boundary falls in the
                // earlier step.
                if (point >= segment.Start.TotalMilliseconds && point <= segmentEnd)
                {
                    src = t;
                    progress = transitionShare==0?0:(perc - segment.PercentStart) / transitionShare;
                    elapsed = point - segment.Start.TotalMilliseconds;//Calc time
                    //Calc easing mode
                    progress = MediaGlobals.GetPositionFromTransition(EasingFunction, elapsed, From, FromToDelta, segment.Duration.TotalMilliseconds);
                    // During the keep time the view stays on the target.
                    if (point >= segment.Start.TotalMilliseconds + segment.Duration.TotalMilliseconds) progress = 1;
                    found = true;
                    break;
                }
                else
                    _PivotView = t;
            }
            // When no step matches, for example with an empty sequence, the view is left
            // unchanged.
            if (found)
            {
                //progress is percentage to show from src to t
                double x1 = (_PivotView.Width - src.Width) * progress;
                double y1 = (_PivotView.Height - src.Height) * progress;

                double w = _PivotView.Width - x1;
                double h = _PivotView.Height - y1;
                x1 = (src.Center.X - _PivotView.Center.X) * progress;
                y1 = (src.Center.Y - _PivotView.Center.Y) * progress;

                PointReal pt = new PointReal(_PivotView.Center.X + x1, _PivotView.Center.Y + y1);
                // Builds the view rectangle from its two corners around the interpolated center.
                RectReal r1 = new RectReal(pt.X - w / 2, pt.Y - h / 2, pt.X + w / 2, pt.Y + h / 2);

                Grapher.SetViewTo(r1);
            }
            base.Update(ts, position, graphics);
        }
    }
}
