/*
 * Holds the shared state and helpers for the media shapes: a static image cache, a list of
 * registered shape events, easing curves that turn elapsed time into an animated value, and
 * conversions between HTML5 canvas rgba() strings and Color. RegisterMediaShapes must run once the
 * core shape registry is filled. It swaps core shape types for their Media subclasses in place and
 * appends new ones. It then fills RegisteredShapeEvents, whose list positions are the indexes that
 * CreateShapeEventInstance accepts. RegisteredEventInfo is the record stored for each event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Icm.MediaGis.Core;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using VideoTimeline.MediaDraw.EventsDef;


namespace VideoTimeline.MediaDraw
{
    public static class MediaGlobals
    {
        /// <summary>
        /// Process-wide cache keyed by string and shared by every caller, so an image stored here
        /// stays until someone removes it.
        /// </summary>
        public static Dictionary<string, Image> ImagesCache = new Dictionary<string, Image>();
        /// <summary>
        /// Position in this list is the event index used by GetShapeEventIndex and
        /// CreateShapeEventInstance, so registration order fixes those numbers.
        /// </summary>
        public static List<RegisteredEventInfo> RegisteredShapeEvents = new List<RegisteredEventInfo>();

        #region Easings
        /// <summary>
        /// Bounce that settles at the end, built from four parabolic arcs over normalised time t/d,
        /// each one lower than the last; 7.5625 is 2.75 squared, so the first arc reaches b + c
        /// exactly at t/d = 1/2.75.
        /// </summary>
        private static double BounceEaseOut(double t, double b, double c, double d)
        {
            // t is divided by d in place here, so every branch below works on the 0..1 fraction.
            if ((t /= d) < (1.0 / 2.75))
            {
                return c * (7.5625 * t * t) + b;
            }
            else if (t < (2.0 / 2.75))
            {
                return c * (7.5625 * (t -= (1.5 / 2.75)) * t + .75) + b;
            }
            else if (t < (2.5 / 2.75))
            {
                return c * (7.5625 * (t -= (2.25 / 2.75)) * t + .9375) + b;
            }
            else
            {
                return c * (7.5625 * (t -= (2.625 / 2.75)) * t + .984375) + b;
            }
        }

        /// <summary>
        /// Mirrors BounceEaseOut by running it backwards from d - t and subtracting from c, so the
        /// bounces happen at the start instead of the end.
        /// </summary>
        private static double BounceEaseIn(double t, double b, double c, double d)
        {
            return c - BounceEaseOut(d - t, 0.0, c, d) + b;
        }



        // t = current time
        // b = start value
        // d = duration
        // returns position from 0 to 1
        public static double GetPositionFromTransition(EasingFunction easing, double t, double b, double c, double d)
        {
            // A zero duration would divide by zero below, so the transition counts as finished;
            // this returns 1.0 even when b and c would give another end value.
            if (d == 0.0)
                return 1.0;

            // Linear fraction of the duration, used directly by Reverse, Flicker, Wobble, Spring
            // and the default case, which all ignore b and c.
            double relStep = t / d;
            switch (easing)
            {
                // The first half plays a bounce-in at double speed scaled to half the change, and
                // the second half plays a bounce-out shifted up by c/2, so the two halves meet at
                // b + c/2.
                case EasingFunction.Bounce:
                    if (t < d / 2.0)
                    {
                        return BounceEaseIn(t * 2.0, 0.0, c, d) * 0.5 + b;
                    }
                    return BounceEaseOut(t * 2.0 - d, 0.0, c, d) * 0.5 + c * 0.5 + b;

                // Overshoots past both ends; s is scaled by 1.525 before use, and as a local it
                // starts again from 1.70158 on every call.
                case EasingFunction.Back:
                    double s = 1.70158;
                    t /= d / 2.0;
                    if (t < 1)
                    {
                        double postFix = t;
                        return c / 2.0 * (postFix * t * (((s *= (1.525)) + 1.0) * t - s)) + b;
                    }
                    else
                    {
                        double postFix = t -= 2.0;
                        return c / 2.0 * (postFix * t * (((s *= (1.525)) + 1.0) * t + s) + 2.0) + b;
                    }

                // Returns exactly b at t = 0 and b + c when t reaches d, and oscillates around
                // those values in between.
                case EasingFunction.Elastic: 
                    if (t == 0.0)
                        return b;

                    if ((t /= d / 2.0) == 2.0)
                        return b + c;

                    // Period of the oscillation, 0.45 of the duration; a quarter of it, s2, shifts
                    // the sine phase.
                    double p = d * (0.3 * 1.5);
                    double a = c;
                    double s2 = p / 4.0;
                    if (t < 1)
                        return -0.5 * (a * System.Math.Pow(2.0, 10.0 * (t -= 1.0)) * System.Math.Sin((t * d - s2) * (2.0 * System.Math.PI) / p)) + b;

                    return a * System.Math.Pow(2.0, -10.0 * (t -= 1.0)) * System.Math.Sin((t * d - s2) * (2.0 * System.Math.PI) / p) * 0.5 + c + b;
                    
                // Example: t = 2, d = 4, b = 0, c = 1 gives 0.5.
                case EasingFunction.LinearTween: 
                    return c * relStep + b;
                    
                case EasingFunction.EaseInQuad:
                    return c * (t /= d) * t + b;
                    
                case EasingFunction.EaseOutQuad: 
                   return -c * (t /= d) * (t - 2.0) + b;
                    
                // t becomes time in half-durations; at t = 2, d = 4 it is 1, so the second branch
                // runs, --t makes it 0, and the result is -c/2 * (0 - 1) + b = b + c/2.
                case EasingFunction.EaseInOutQuad:
                    if ((t /= d / 2.0) < 1.0)
                    {
                        return c / 2.0 * t * t + b;
                    }
                    return -c / 2.0 * ((--t) * (t - 2.0) - 1.0) + b;
                    
                case EasingFunction.EaseInCubic :
                    return c * (t /= d) * t * t + b;
                    
                case EasingFunction.EaseOutCubic :
                    return c * ((t = t / d - 1) * t * t + 1) + b;
                    
                case EasingFunction.EaseInOutCubic:
                    if ((t /= d / 2.0) < 1.0)
                    {
                        return c / 2.0 * t * t * t + b;
                    }
                    return c / 2.0 * ((t -= 2.0) * t * t + 2.0) + b;
                    
                case EasingFunction.EaseInQuart:
                   return c * (t /= d) * t * t * t + b;
                    
                case EasingFunction.EaseOutQuart :
                    return -c * ((t = t / d - 1) * t * t * t - 1) + b;
                    
                case EasingFunction.EaseInOutQuart:
                    if ((t /= d / 2.0) < 1.0)
                    {
                        return c / 2.0 * t * t * t * t + b;
                    }
                    return -c / 2.0 * ((t -= 2.0) * t * t * t - 2.0) + b;
                    
                case EasingFunction.EaseInQuintic : 
                    return c * (t /= d) * t * t * t * t + b;
                    
                case EasingFunction.EaseOutQuintic : 
                    return c * ((t = t / d - 1) * t * t * t * t + 1) + b;
                    
                case EasingFunction.EaseInOutQuintic : 
                    if ((t /= d / 2.0) < 1.0)
                    {
                        return c / 2.0 * t * t * t * t * t + b;
                    }
                    return c / 2.0 * ((t -= 2.0) * t * t * t * t + 2.0) + b;
                    
                case EasingFunction.EaseInSine:
                    return -c * System.Math.Cos(t / d * (System.Math.PI / 2.0)) + c + b;
                    
                case EasingFunction.EaseOutSine :
                    return c * System.Math.Sin(t / d * (System.Math.PI / 2.0)) + b;
                    
                case EasingFunction.EaseInOutSine :
                    return -c / 2.0 * (System.Math.Cos(System.Math.PI * t / d) - 1.0) + b;
                    
                // The curve is not exactly b at t = 0: it starts at c * 2^-10 + b, about b +
                // 0.001c.
                case EasingFunction.EaseInExpo :
                    return c * System.Math.Pow(2.0, 10.0 * (t / d - 1.0)) + b;
                    
                case EasingFunction.EaseOutExpo :
                    return c * (-System.Math.Pow(2.0, -10.0 * t / d) + 1.0) + b;
                    
                case EasingFunction.EaseInOutExpo:
                    if ((t /= d / 2.0) < 1.0)
                    {
                        return c / 2.0 * System.Math.Pow(2.0, 10.0 * (t - 1.0)) + b;
                    }
                    return c / 2.0 * (-System.Math.Pow(2.0, -10.0 * --t) + 2.0) + b;
                    
                case EasingFunction.EaseInCirc:
                    return -c * (System.Math.Sqrt(1.0 - (t /= d) * t) - 1.0) + b;
                    
                case EasingFunction.EaseOutCirc :
                    return c * System.Math.Sqrt(1.0 - (t = t / d - 1) * t) + b;
                    
                case EasingFunction.EaseInOutCirc :
                    if ((t /= d / 2.0) < 1.0)
                    {
                        return -c / 2.0 * (System.Math.Sqrt(1.0 - t * t) - 1.0) + b;
                    }
                    return c / 2.0 * (System.Math.Sqrt(1.0 - (t -= 2.0) * t) + 1.0) + b;
                // Returns the linear fraction running from 1 down to 0 and ignores b and c.
                case EasingFunction.Reverse : // Reverse
                    return 1.0 - relStep;
                    
                // A cosine rising from 0.5 to 1 plus random noise of up to 0.25, clamped at 1; at
                // relStep 0 the value lies between 0.5 and 0.75. A new Random is built on each
                // call.
                case EasingFunction.Flicker :
                    Random random = new Random();
                    double v = -System.Math.Cos(relStep * System.Math.PI) / 4.0 + 0.75 + random.NextDouble() / 4.0;
                    return v > 1.0 ? 1.0 : v;

                // The cosine frequency grows with relStep, so the oscillation speeds up; at
                // relStep 1 the value is -cos(9π)/2 + 0.5 = 1.
                case EasingFunction.Wobble:
                    return -System.Math.Cos(relStep * System.Math.PI * (9 * relStep)) / 2.0 + 0.5;
                    
                // A damped cosine: 0 at relStep 0, and at relStep 1 cos(4.5π) is 0, so the value
                // is exactly 1.
                case EasingFunction.Spring :
                    return 1.0 - (System.Math.Cos(relStep * 4.5 * System.Math.PI) * System.Math.Exp(-relStep * 6.0));

                // Any other easing, including ones with no case here, falls back to linear time
                // without b and c.
                default :
                    return relStep;
            }
        }

        #endregion // Easings

        /// <summary>
        /// Lowers only the first character, so "FillColor" becomes "fillColor"; null and empty
        /// strings come back unchanged.
        /// </summary>
        public static string ToLowerCamelCase(string source)
        {
            if (String.IsNullOrEmpty(source))
                return source;

            if (source.Length > 0)
            {
                return source[0].ToString().ToLower() + source.Substring(1);
            }

            return source;
        }


        /// <summary>
        /// Reads only the "rgba(r,g,b,a)" form with r, g and b as 0..255 integers and a as a 0..1
        /// fraction; any other form or a parse failure gives Color.Black, because the catch
        /// swallows the exception.
        /// </summary>
        public static Color GetColorFromHtml5CanvasColor(string htmlcolor)
        {
            Color result = Color.Black;
            try
            {
                if (htmlcolor.StartsWith("rgba(") && htmlcolor.EndsWith(")"))
                {
                    // Example: "rgba(255,0,0,0.5)" splits into "rgba(255", "0", "0" and "0.5)", so
                    // the prefix is cut from the first part and the ")" from the last.
                    string[] vals = htmlcolor.Split(',');
                    if (vals.Length == 4)
                    {
                        byte r = Convert.ToByte(vals[0].Substring(5));
                        byte g = Convert.ToByte(vals[1]);
                        byte b = Convert.ToByte(vals[2]);
                        // The fraction is scaled to 0..255 and rounded up, so 0.5 gives
                        // Ceiling(127.5) = 128; a fraction above 1 overflows the byte cast.
                        byte a = (byte)Math.Ceiling(Convert.ToDouble(vals[3].Substring(0, vals[3].Length - 1), System.Globalization.CultureInfo.InvariantCulture) * 255.0);
                        result = Color.FromArgb(a, r, g, b);
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        public static string GetHtml5CanvasColor(Color color)
        {
            // Alpha is written as a 0..1 fraction with a decimal point whatever the culture, as
            // the parser above reads it.
            return "rgba(" + color.R + "," + color.G + "," + color.B + "," + (((double)color.A) / 255.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>
        /// Turns the core shape registry into the media one. If PolylineShape is not registered it
        /// does nothing. If MediaImageShape is already there, a previous call has done the work, so
        /// a second call adds no duplicate shapes or events.
        /// </summary>
        public static void RegisterMediaShapes()
        {
            int i = Globals.GetShapeIndex(typeof(PolylineShape));
            if (i < 0)
                return;
            if (Globals.GetShapeIndex(typeof(Shapes.MediaImageShape)) >= 0)
                return;

            // The Media subclass takes the core type's slot, so existing indexes into
            // RegisteredShapes keep pointing to the same kind of shape.
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaPolylineShape);
            Globals.RegisteredShapes[i].Name = "Polyline";

            // These lookups use the index without checking it, so each core type must already be
            // registered, or indexing with -1 throws.
            i = Globals.GetShapeIndex(typeof(Icm.MediaGis.Core.PolygonShape));
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaPolygonShape);
            Globals.RegisteredShapes[i].Name = "Polygon";

            i = Globals.GetShapeIndex(typeof(Icm.MediaGis.Core.RectangleShape));
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaRoundRectangleShape);
            Globals.RegisteredShapes[i].Name = "Rectangle";

            i = Globals.GetShapeIndex(typeof(Icm.MediaGis.Core.ArcShape));
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaArcShape);
            Globals.RegisteredShapes[i].Name = "Arc";

            i = Globals.GetShapeIndex(typeof(Icm.MediaGis.Core.EllipseShape));
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaEllipseShape);
            Globals.RegisteredShapes[i].Name = "Ellipse";

            i = Globals.GetShapeIndex(typeof(Icm.MediaGis.Core.ImageShape));
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaImageShape);
            Globals.RegisteredShapes[i].Name = "Image";

            i = Globals.GetShapeIndex(typeof(Icm.MediaGis.Core.SplineShape));
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaSplineShape);
            Globals.RegisteredShapes[i].Name = "Spline";

            i = Globals.GetShapeIndex(typeof(Icm.MediaGis.Core.GroupShape));
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaGroupShape);
            Globals.RegisteredShapes[i].Name = "Group";

            i = Globals.GetShapeIndex(typeof(Icm.MediaGis.Core.TextShape));
            Globals.RegisteredShapes[i].Type = typeof(Shapes.MediaTextShape);
            Globals.RegisteredShapes[i].Name = "Text";

            // Shapes with no core counterpart are appended after the existing entries.
            Globals.RegisterShape("AnimationPath", typeof(Shapes.MediaAnimationPathShape));
            Globals.RegisterShape("AnimatedGif", typeof(Shapes.MediaAnimatedGifShape));
            Globals.RegisterShape("TextEx", typeof(Shapes.MediaTextExShape));
            Globals.RegisterShape("AreaGuide", typeof(Shapes.MediaAreaGuideShape));
            Globals.RegisterShape("Video", typeof(Shapes.MediaVideoShape));
            Globals.RegisterShape("Triangle", typeof(Shapes.MoreShapes.MediaTriangleShape));
            Globals.RegisterShape("Diamond", typeof(Shapes.MoreShapes.MediaDiamondShape));
            Globals.RegisterShape("Arrow", typeof(Shapes.MoreShapes.MediaArrowShape));
            Globals.RegisterShape("DoubleArrow", typeof(Shapes.MoreShapes.MediaDoubleArrowShape));
            Globals.RegisterShape("RectCallout", typeof(Shapes.MoreShapes.MediaRectCalloutShape));
            Globals.RegisterShape("RoundRectCallout", typeof(Shapes.MoreShapes.MediaRoundRectCalloutShape));
            Globals.RegisterShape("DiagonalRoundRect", typeof(Shapes.MoreShapes.MediaDiagonalRoundRectShape));
            Globals.RegisterShape("FourPointStar", typeof(Shapes.MoreShapes.MediaFourPointStarShape));
            Globals.RegisterShape("FivePointStar", typeof(Shapes.MoreShapes.MediaFivePointStarShape));
            Globals.RegisterShape("SixPointStar", typeof(Shapes.MoreShapes.MediaSixPointStarShape));
            Globals.RegisterShape("PolygonGuide", typeof(Shapes.MediaPolygonGuideShape));
            Globals.RegisterShape("PolylineGuide", typeof(Shapes.MediaPolylineGuideShape));
            Globals.RegisterShape("ImageWarp", typeof(Shapes.MediaImageWarpShape));
            Globals.RegisterShape("VideoWarp", typeof(Shapes.MediaVideoWarpShape));
            Globals.RegisterShape("Animator", typeof(Shapes.MediaAnimatorShape));
            Globals.RegisterShape("Highlight", typeof(Shapes.MediaHighlightShape));
            Globals.RegisterShape("EllipseGuide", typeof(Shapes.MediaEllipseGuideShape));
            Globals.RegisterShape("ImageFilters", typeof(Shapes.MediaImageFiltersShape));

            Globals.PolyReductionParams.Pixeles = 2.0f;

            #region Register Shape Events

            // Each caption is grouped under a category; the order of these calls defines the event
            // indexes.
            RegisterShapeEvent("Shape", "Move", typeof(EventMove));
            RegisterShapeEvent("Shape", "Scale", typeof(EventScale));
            RegisterShapeEvent("Shape", "Rotate", typeof(EventRotate));
            RegisterShapeEvent("Shape", "Transform to Area Guide", typeof(EventTransformToAreaGuide));
            RegisterShapeEvent("Shape", "Transform to Polygon Guide", typeof(EventTransformToPolygonGuide));
            RegisterShapeEvent("Shape", "Show", typeof(EventShow));
            RegisterShapeEvent("Shape", "Hide", typeof(EventHide));
            RegisterShapeEvent("Shape", "Animate", typeof(EventAnimate));
            RegisterShapeEvent("Shape", "Pixelate Image", typeof(EventImagePixelate));
            RegisterShapeEvent("Shape", "Jitter Image", typeof(EventImageJitter));
            RegisterShapeEvent("Shape", "Gaussian Blur", typeof(EventImageGaussianBlur));
            RegisterShapeEvent("Shape", "Motion Blur", typeof(EventImageMotionBlur));
            RegisterShapeEvent("Shape", "Play Sound", typeof(EventPlaySound));
            RegisterShapeEvent("Shape", "Change Property", typeof(EventChangeProperty));
            RegisterShapeEvent("Shape", "Bring to Front", typeof(EventBringToFront));
            RegisterShapeEvent("Shape", "Send to Back", typeof(EventSendToBack));
            RegisterShapeEvent("Shape", "Typewriter Text", typeof(EventTypewriterText));
            RegisterShapeEvent("Shape", "Water Drops", typeof(EventWaterDrops));
            RegisterShapeEvent("Shape", "Sphere", typeof(EventSphere));
            RegisterShapeEvent("Shape", "Pixelate", typeof(EventPixelateAreaGuide));
            RegisterShapeEvent("Shape", "Water", typeof(EventWater));

            RegisterShapeEvent("Layer", "Show Layer", typeof(EventShowLayer));
            RegisterShapeEvent("Layer", "Hide Layer", typeof(EventHideLayer));

            RegisterShapeEvent("Window", "Zoom Sequence", typeof(EventZoomSequence));

            RegisterShapeEvent("Particles", "Explode Image", typeof(EventExplodeImage));
            RegisterShapeEvent("Particles", "Implode Image", typeof(EventImplodeImage));
            RegisterShapeEvent("Particles", "Snow", typeof(EventParticleSnow));
            RegisterShapeEvent("Particles", "Fireworks", typeof(EventParticleFireworks));
            RegisterShapeEvent("Particles", "Spark", typeof(EventParticleSpark));
            RegisterShapeEvent("Particles", "StarField", typeof(EventParticleStarField));
            RegisterShapeEvent("Particles", "Custom Particles", typeof(EventCustomParticles));
            RegisterShapeEvent("Particles", "Tween to Zone", typeof(EventParticleTweenToZone));
            RegisterShapeEvent("Particles", "JS Particles", typeof(EventJsParticles));

            RegisterShapeEvent("Shape", "Move to Layer", typeof(EventMoveToLayer));
            RegisterShapeEvent("Shape", "Clip Region", typeof(EventClipRegion));
            RegisterShapeEvent("Shape", "Blur", typeof(EventBlurAreaGuide));

            RegisterShapeEvent("Shape", "Image Filters", typeof(EventImageFilterPropertyValue));

            RegisterShapeEvent("Particles", "Fountain", typeof(EventParticleFountain));

            #endregion Register Shape Events
        }

        /// <summary>
        /// Appends without checking for duplicates; if the same type is registered twice, the
        /// lookups below find only the first entry.
        /// </summary>
        public static void RegisterShapeEvent(string category, string caption, Type type)
        {
            RegisteredShapeEvents.Add(new RegisteredEventInfo(category, caption, type));
        }

        /// <summary>
        /// Linear search by exact Type equality; returns the first match, or -1 when the type is
        /// absent.
        /// </summary>
        public static int GetShapeEventIndex(Type type)
        {
            for (int i = 0; i < RegisteredShapeEvents.Count; i++)
            {
                if (RegisteredShapeEvents[i].Type.Equals(type))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns string.Empty rather than null for a type that is not registered.
        /// </summary>
        public static string GetShapeEventCaption(Type type)
        {
            for (int i = 0; i < RegisteredShapeEvents.Count; i++)
            {
                if (RegisteredShapeEvents[i].Type.Equals(type))
                    return RegisteredShapeEvents[i].Caption;
            }
            return string.Empty;
        }

        /// <summary>
        /// Activator calls the constructor whose parameters match (Layer, int), so each event type
        /// must declare one; if none exists, Activator throws instead of returning null.
        /// </summary>
        public static EventBase CreateEventInstance(Type type, Layer layer, int oid)
        {
            return (EventBase)Activator.CreateInstance(type, layer, oid);
        }

        public static EventBase CreateShapeEventInstance(int eventIndex, Layer layer, int oid)
        {
            // An out-of-range index, including the -1 from a failed lookup, returns null instead
            // of throwing.
            if (eventIndex <= -1 || eventIndex >= RegisteredShapeEvents.Count)
                return null;
            return CreateEventInstance(RegisteredShapeEvents[eventIndex].Type, layer, oid);
        }

    }

    /// <summary>
    /// Record for one registered event: the category that groups it, such as "Shape" or
    /// "Particles", the caption shown for it, and the EventBase type that CreateEventInstance
    /// builds.
    /// </summary>
    public class RegisteredEventInfo
    {
        private string _Category;
        private string _Caption;
        private Type _Type;

        public RegisteredEventInfo(string category, string caption, Type type)
        {
            this._Category = category;
            this._Caption = caption;
            this._Type = type;
        }

        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }

        public Type Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
    }

}
