using DevExpress.XtraEditors.DXErrorProvider;
using VideoTimeline.MediaDraw.EventsDef;

namespace Animator.MediaDrawEditor.Support
{
    /// <summary>
    /// The base of the editor's wrappers that show an event's settings as named properties.
    /// </summary>
    public class EventAnimateBase
    {
        private EventBase _EventObject;

        protected EventAnimateBase(EventBase eventObject)
        {
            _EventObject = eventObject;
        }

        public EventBase EventObject { get { return _EventObject; } }

        /// <summary>
        /// Fills info with what is wrong with the named property; the base finds nothing wrong.
        /// </summary>
        public virtual void GetPropertyError(string propertyName, ErrorInfo info)
        {
        }
    }
}
