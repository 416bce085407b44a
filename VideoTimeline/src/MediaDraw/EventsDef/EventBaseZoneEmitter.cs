using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.FlintSharp.Initializers;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// A particle event placed by a guide shape named ZoneAreaGuide (as the star field is), whose
    /// particles take random colours between ColorInit1 and ColorInit2. It stores the guide's
    /// name and the colours after the base.
    /// </summary>
    public abstract class EventBaseZoneEmitter : EventBaseEmitter
    {
        private string _ZoneAreaGuide = string.Empty;
        private Color _ColorInit1 = Color.White;
        private Color _ColorInit2 = Color.White;

        protected EventBaseZoneEmitter(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        #region Public properties
        public string ZoneAreaGuide { get { return _ZoneAreaGuide; } set { _ZoneAreaGuide = value; } }
        public Color ColorInit1 { get { return _ColorInit1; } set { _ColorInit1 = value; } }
        public Color ColorInit2 { get { return _ColorInit2; } set { _ColorInit2 = value; } }
        #endregion

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            _ZoneAreaGuide = ReadName(reader);
            _ColorInit1 = Color.FromArgb(reader.ReadInt32());
            _ColorInit2 = Color.FromArgb(reader.ReadInt32());
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            WriteName(writer, _ZoneAreaGuide);
            writer.Write(_ColorInit1.ToArgb());
            writer.Write(_ColorInit2.ToArgb());
        }
        #endregion

        public override bool HasReference(string reference)
        {
            return NamesShape(_ZoneAreaGuide, reference);
        }

        /// <summary>
        /// The guide's bounds in frame pixels.
        /// </summary>
        protected RectangleF GuideBounds()
        {
            BaseShape guide = FindShape(_ZoneAreaGuide);
            if (guide == null)
            {
                throw new ArgumentException("Zone Area guide shape not found !", _ZoneAreaGuide);
            }
            return Grapher.RealToRect(guide.Bounds);
        }

        /// <summary>
        /// The initializer of the particles' colours.
        /// </summary>
        protected Initializer ColorsInit()
        {
            return new ColorInit((uint)_ColorInit1.ToArgb(), (uint)_ColorInit2.ToArgb());
        }
    }
}
