using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Sets one property of the shape while the event runs: the one PropertyName names (ignoring
    /// case), to the text PropertyValue in the form the change-property dialog writes it.
    /// </summary>
    public class EventChangeProperty : EventBase
    {
        private string _PropertyName = string.Empty;
        private string _PropertyValue = string.Empty;

        public EventChangeProperty(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Change Property";
        }

        #region Public properties
        public string PropertyName { get { return _PropertyName; } set { _PropertyName = value; } }
        public string PropertyValue { get { return _PropertyValue; } set { _PropertyValue = value; } }
        #endregion

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _PropertyName = ReadName(reader);
            _PropertyValue = ReadName(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            WriteName(writer, _PropertyName);
            WriteName(writer, _PropertyValue);
        }
        #endregion

        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            BaseShape s = LoadShape();
            if (SetProperty(s))
                Layer.UpdateShape(Oid, s);
            base.Update(ts, position, graphics);
        }

        /// <summary>
        /// The dialog's keys for the styles name the pen, the brush, its gradient and the text;
        /// any other key is a property of the shape itself (IsVisible is Visible). A key the
        /// shape has nothing for changes nothing and gives false.
        /// </summary>
        private bool SetProperty(BaseShape s)
        {
            MediaDraw.Shapes.MediaTextExShape text = MediaDrawUtils.GetTextExShape(s);
            QuickGradient gradient = s.BrushStyle != null ? s.BrushStyle.QuickGradientParameters : null;
            switch (_PropertyName.ToLower())
            {
                case "pencolor": return SetValue(s.PenStyle, "Color");
                case "penlinestyle": return SetValue(s.PenStyle, "Style");
                case "brushcolor1": return SetValue(s.BrushStyle, "Color");
                case "fillstyle": return SetValue(s.BrushStyle, "Style");
                case "brushcolor2": return SetValue(gradient, "ToColor");
                case "gradientstyle": return SetValue(gradient, "GradientStyle");
                case "lineargradientdirection": return SetValue(gradient, "QuickGradientLinearDirection");
                case "radialgradientorigin": return SetValue(gradient, "QuickGradientRadialPosition");
                case "textcolor": return SetValue(text != null ? text.FontStyle.BrushStyle : null, "Color");
                case "text": return SetValue((object)text ?? s, "Text");
                case "isvisible": return SetValue(s, "Visible");
                default: return SetValue(s, _PropertyName);
            }
        }

        /// <summary>
        /// Colours are the decimal signed ARGB, enums their decimal value, booleans "True" or
        /// "False", numbers and text as typed.
        /// </summary>
        private bool SetValue(object target, string property)
        {
            PropertyInfo pi = target == null ? null
                : target.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (pi == null || !pi.CanWrite)
                return false;
            string text = _PropertyValue ?? string.Empty;
            Type type = pi.PropertyType;
            object value;
            if (type == typeof(Color))
                value = Color.FromArgb(Convert.ToInt32(text, CultureInfo.InvariantCulture));
            else if (type.IsEnum)
                value = Enum.ToObject(type, Convert.ToInt32(text, CultureInfo.InvariantCulture));
            else
                value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            pi.SetValue(target, value, null);
            return true;
        }
    }
}
