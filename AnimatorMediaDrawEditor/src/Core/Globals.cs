using System.Resources;

namespace Animator.MediaDrawEditor.Core
{
    /// <summary>
    /// The editor's language resources (Globals.resx): the captions of the properties an event
    /// can change.
    /// </summary>
    public static class Globals
    {
        private static readonly ResourceManager _LangResource = new ResourceManager("Animator.MediaDrawEditor.Core.Globals", typeof(Globals).Assembly);

        public static ResourceManager LangResource
        {
            get { return _LangResource; }
        }
    }
}
