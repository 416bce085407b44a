/*
 * Internal contract for objects that load themselves from, and save themselves to, a binary
 * stream.
 */
using System.IO;

namespace VideoTimeline.MediaDraw.CustomParticles
{
    interface IPersistInfo
    {
        void LoadFromStream(BinaryReader reader);
        void SaveToStream(BinaryWriter writer);
    }
}
