using System;
using System.ComponentModel;
using System.IO;
using VideoTimeline.FlintSharp.Counters;

namespace VideoTimeline.MediaDraw.CustomParticles
{
    /// <summary>
    /// The counter of custom particles, kept as its kind and its numbers: a Blast of Max
    /// particles; a Pulse of Max particles every Period seconds; a SineCounter swinging between
    /// Min and Max a second over Period seconds; Steady, Min to Max a second; TimePeriod, Max
    /// particles over Period seconds; ZeroCounter, none; an ImageCounter, one particle for each
    /// block of Max pixels of the event's shape (made by the event, which has the shape).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CounterInfo : IPersistInfo
    {
        private CounterId _Id = CounterId.Steady;
        private float _Min = 10;
        private float _Max = 10;
        private float _Period = 1;

        #region Public properties
        public CounterId Id { get { return _Id; } set { _Id = value; } }
        public float Min { get { return _Min; } set { _Min = value; } }
        public float Max { get { return _Max; } set { _Max = value; } }
        public float Period { get { return _Period; } set { _Period = value; } }
        #endregion

        #region File Read-Write process
        public void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();
            _Id = (CounterId)reader.ReadByte();
            _Min = reader.ReadSingle();
            _Max = reader.ReadSingle();
            _Period = reader.ReadSingle();
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write((byte)_Id);
            writer.Write(_Min);
            writer.Write(_Max);
            writer.Write(_Period);
        }
        #endregion

        /// <summary>
        /// The counter of any kind but ImageCounter.
        /// </summary>
        public ICounter CreateCounter()
        {
            switch (_Id)
            {
                case CounterId.Blast:
                    return new Blast((int)_Max);
                case CounterId.Pulse:
                    return new Pulse(_Period, (int)_Max);
                case CounterId.SineCounter:
                    return new SineCounter(_Period, _Min, _Max);
                case CounterId.TimePeriod:
                    return new TimePeriod((int)_Max, _Period);
                case CounterId.ZeroCounter:
                    return new ZeroCounter();
                default:
                    return new Steady(_Min, _Max);
            }
        }
    }
}
