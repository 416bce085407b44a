using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.MediaDriver
{
    /// <summary>
    /// Draws particles with a shape as their image. Particles live in the frame's pixels (X right,
    /// Y down, FlintSharp.Utils.ScreenSize is the frame size), which are the device pixels the
    /// grapher maps the world to. Each particle's position is turned back into world units through
    /// the grapher, and a copy of the shape is drawn there: centred on the particle, scaled by its
    /// Scale and turned by its Rotation about its centre, with pen and brush in the particle's
    /// colour.
    /// </summary>
    public class Renderer
    {
        private byte[] _ShapeData;
        private BaseShape _Copy;

        /// <summary>
        /// The shape drawn for each particle. The renderer keeps the shape as it is when set and
        /// draws a copy, so the shape itself never changes.
        /// </summary>
        public BaseShape ParticleShape
        {
            set
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    value.SaveToStream(new BinaryWriter(stream));
                    _ShapeData = stream.ToArray();
                }
                _Copy = Globals.CreateShape(value.ShapeIndex, value.Points.Count);
            }
        }

        public void OnRenderFrame(Grapher grapher, Graphics graphics, RectReal visualWindow, List<Particle> particles)
        {
            // Pixels map to the world affinely: the world point of pixel (0, 0), and of (1, 1)
            // for the world size of a pixel on each axis.
            PointReal origin = grapher.PointToReal(Point.Empty);
            PointReal unit = grapher.PointToReal(new Point(1, 1));
            Bitmap bitmap = null;
            foreach (Particle particle in particles)
            {
                // Reloaded for each particle, so each starts from the shape as set.
                _Copy.LoadFromStream(new BinaryReader(new MemoryStream(_ShapeData)));
                PointReal centre = _Copy.Bounds.Center;
                double x = origin.X + particle.X * (unit.X - origin.X);
                double y = origin.Y + particle.Y * (unit.Y - origin.Y);
                _Copy.MatrixTransform(MatrixReal.Scale2D(particle.Scale, particle.Scale, centre));
                // A turn on the frame (Y down) is the opposite turn in a world whose Y points up.
                double turn = particle.Rotation * System.Math.PI / 180 * System.Math.Sign((unit.X - origin.X) * (unit.Y - origin.Y));
                _Copy.MatrixTransform(MatrixReal.Rotate2D(turn, centre));
                _Copy.MatrixTransform(MatrixReal.Translate2D(x - centre.X, y - centre.Y));
                Color color = Color.FromArgb((int)particle.Color);
                if (_Copy.PenStyle != null)
                {
                    _Copy.PenStyle.Color = color;
                }
                if (_Copy.BrushStyle != null)
                {
                    _Copy.BrushStyle.Color = color;
                }
                _Copy.Draw(grapher, ref bitmap, graphics, visualWindow, null, ShapeDrawMode.Normal);
            }
        }
    }
}
