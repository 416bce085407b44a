using System;
using System.Drawing;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Types the shape's text letter by letter over the event: at a position the shape shows that
    /// share of the text it had when the event started, from its first letter.
    /// </summary>
    public class EventTypewriterText : EventBase
    {
        private string _Text;

        public EventTypewriterText(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Typewriter Text";
        }

        /// <summary>
        /// A text shape, or a shape with a text inside; any other shape throws.
        /// </summary>
        private TextShape GetText(BaseShape s)
        {
            TextShape text = (TextShape)MediaDrawUtils.GetTextExShape(s) ?? s as TextShape;
            if (text == null)
                throw new ArgumentException(string.Format("Shape has no text {0}.{1}", Layer.Name, Oid));
            return text;
        }

        public override void BeforeStart()
        {
            _Text = GetText(LoadShape()).Text;
            base.BeforeStart();
        }

        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            BaseShape s = LoadShape();
            int n = (int)Math.Round(_Text.Length * Math.Max(0, Math.Min(1, position)));
            GetText(s).Text = _Text.Substring(0, n);
            Layer.UpdateShape(Oid, s);
            base.Update(ts, position, graphics);
        }
    }
}
