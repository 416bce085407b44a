using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Moves one setting of a filter of the image, video or image filters shape from AmountStart
    /// to AmountEnd: the property PropertyName (ignoring case, marked [FilterProperty]) of the
    /// shape's filter of type FilterType. The shape's other filter settings stay; a shape without
    /// such a filter is given a new one.
    /// </summary>
    public class EventImageFilterPropertyValue : EventImageFilterBase
    {
        private ImageFilterType _FilterType = ImageFilterType.MotionBlur;
        private string _PropertyName = "Distance";

        public EventImageFilterPropertyValue(Layer layer, int oid)
            : base(layer, oid, 0, 20)
        {
        }

        protected override string GetDescription()
        {
            return "Image Filters";
        }

        #region Public properties
        public ImageFilterType FilterType { get { return _FilterType; } set { _FilterType = value; } }
        public string PropertyName { get { return _PropertyName; } set { _PropertyName = value; } }
        #endregion

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _FilterType = (ImageFilterType)reader.ReadByte();
            _PropertyName = ReadName(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write((byte)_FilterType);
            WriteName(writer, _PropertyName);
        }
        #endregion

        protected override bool IsTarget(BaseShape shape)
        {
            return shape is MediaImageFiltersShape || base.IsTarget(shape);
        }

        /// <summary>
        /// The value is kept within the property's [FilterRange] and converted to its type. A
        /// property that is not a filter property throws.
        /// </summary>
        protected override ImageFilterParams GetFilter(double amount)
        {
            ImageFilterParams filter = GetShapeFilter(Layer.LoadShape(Oid));
            if (filter == null || filter.FilterType != _FilterType)
                filter = Utils.GetImageFilterParams(_FilterType);
            PropertyInfo pi = filter.GetType().GetProperty(_PropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (pi == null || !pi.IsDefined(typeof(FilterPropertyAttribute), true))
                throw new ArgumentException(string.Format("{0} has no filter property {1}", _FilterType, _PropertyName));
            FilterRangeAttribute range = (FilterRangeAttribute)Attribute.GetCustomAttribute(pi, typeof(FilterRangeAttribute));
            if (range != null)
                amount = Math.Max(range.Min, Math.Min(range.Max, amount));
            pi.SetValue(filter, Convert.ChangeType(amount, pi.PropertyType, CultureInfo.InvariantCulture), null);
            return filter;
        }

        private ImageFilterParams GetShapeFilter(BaseShape shape)
        {
            switch (shape)
            {
                case MediaImageFiltersShape s: return s.FilterParameters.Find(f => f.FilterType == _FilterType);
                case MediaImageShape s: return s.ImageFilterParams;
                case MediaImageWarpShape s: return s.ImageFilterParams;
                case MediaVideoShape s: return s.ImageFilterParams;
                case MediaVideoWarpShape s: return s.ImageFilterParams;
            }
            return null;
        }

        /// <summary>
        /// On an image filters shape the filter takes the place of the first of its type, or
        /// comes last when there is none.
        /// </summary>
        protected override void Apply(ImageFilterParams filter)
        {
            MediaImageFiltersShape shape = Layer.LoadShape(Oid) as MediaImageFiltersShape;
            if (shape == null)
            {
                base.Apply(filter);
                return;
            }
            int i = shape.FilterParameters.FindIndex(f => f.FilterType == _FilterType);
            if (i < 0)
                shape.FilterParameters.Add(filter);
            else
                shape.FilterParameters[i] = filter;
            Layer.UpdateShape(Oid, shape);
        }
    }
}
