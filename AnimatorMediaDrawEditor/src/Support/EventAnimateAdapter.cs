/*
 * Exposes an animation event's settings as named properties for editing, passing each read and
 * write straight to the EventAnimate in EventObject. The adapter keeps no state of its own, so
 * every change lands on the event object at once.
 */
using VideoTimeline.MediaDraw.EventsDef;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Animator.MediaDrawEditor.Support
{
    internal class EventAnimateAdapter : EventAnimateBase
    {
        public EventAnimateAdapter(EventAnimate eventAnimate)
            : base(eventAnimate)
        {
        }

        /// <summary>
        /// Every accessor casts EventObject to EventAnimate; an event object of any other type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public AnimationType AnimationKind
        {
            get
            {
                return ((EventAnimate)EventObject).AnimationType;
            }
            set
            {
                ((EventAnimate)EventObject).AnimationType = value;
            }
        }

        public string AnimationPath
        {
            get
            {
                return ((EventAnimate)EventObject).AnimationPath;
            }
            set
            {
                ((EventAnimate)EventObject).AnimationPath = value;
            }
        }

        public bool AutoShowObject
        {
            get
            {
                return ((EventAnimate)EventObject).AutoShowObject;
            }
            set
            {
                ((EventAnimate)EventObject).AutoShowObject = value;
            }
        }

        public bool FollowPathAngle
        {
            get
            {
                return ((EventAnimate)EventObject).FollowPathAngle;
            }
            set
            {
                ((EventAnimate)EventObject).FollowPathAngle = value;
            }
        }

        public bool Reverse
        {
            get
            {
                return ((EventAnimate)EventObject).Reverse;
            }
            set
            {
                ((EventAnimate)EventObject).Reverse = value;
            }
        }

        /// <summary>
        /// StartTime and EndTime map to the event's t1 and t2 and store values as given.
        /// </summary>
        public double StartTime
        {
            get
            {
                return ((EventAnimate)EventObject).t1;
            }
            set
            {
                ((EventAnimate)EventObject).t1 = value;
            }
        }

        public double EndTime
        {
            get
            {
                return ((EventAnimate)EventObject).t2;
            }
            set
            {
                ((EventAnimate)EventObject).t2 = value;
            }
        }

        /// <summary>
        /// Adds no checks of its own; error reporting for every property comes from the base
        /// implementation.
        /// </summary>
        public override void GetPropertyError(string propertyName, ErrorInfo info)
        {
            base.GetPropertyError(propertyName, info);
        }
    }
}
