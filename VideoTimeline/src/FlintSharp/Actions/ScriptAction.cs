using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// ScriptAction, lets a JavaScript script (run by Jint) steer the particles. The script is
    /// run once; then on every update its function update(p, dt) is called for each particle,
    /// with p the particle itself (X, Y, VelocityX, VelocityY, Color as an ARGB number such as
    /// 0xFFFF0000, Scale, Rotation, Age, Lifetime, IsDead, all writable) and dt the seconds
    /// elapsed. The script reaches nothing else of the program.
    /// </summary>
    public class ScriptAction : ParticleAction
    {
        private Jint.Engine m_engine = new Jint.Engine();

        public ScriptAction(string script)
        {
            m_engine.Execute(script);
        }

        public override void Update(Emitter emitter, Particle particle, float elapsedTime)
        {
            m_engine.Invoke("update", particle, elapsedTime);
        }
    }
}
