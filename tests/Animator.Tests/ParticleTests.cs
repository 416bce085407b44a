using System.Collections.Generic;
using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.FlintSharp;
using VideoTimeline.FlintSharp.Actions;
using VideoTimeline.FlintSharp.Counters;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Initializers;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Zones;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.MediaDriver;
using Xunit;

namespace Animator.Tests
{
    public class ParticleTests
    {
        // 60 particles a second on the line y = 50 from x = 0 to 100, all soon moving down at 40/s.
        private static Emitter LineEmitter(params ParticleAction[] more)
        {
            Emitter emitter = new Emitter();
            emitter.Counter = new Steady(60, 60);
            emitter.AddInitializer(new Position(new LineZone(new PointF(0, 50), new PointF(100, 50))));
            emitter.AddAction(new TargetVelocity(0, 40, 1000));
            emitter.AddAction(new Move());
            foreach (ParticleAction action in more)
            {
                emitter.AddAction(action);
            }
            emitter.Start();
            return emitter;
        }

        [Fact]
        public void RunAheadAdvancesTheSimulationByThatManySeconds()
        {
            Emitter emitter = LineEmitter();
            emitter.RunAhead(0.5f, 30);
            emitter.RunAhead(1.5f, 30);
            Assert.InRange(emitter.Particles.Count, 119, 120);
            Assert.All(emitter.Particles, p => Assert.InRange(p.X, 0, 100));
            Assert.All(emitter.Particles, p => Assert.InRange(p.Y, 50, 130.01));
            Assert.Contains(emitter.Particles, p => p.Y > 129);
            emitter.OnUpdateFrame(-1);
            Assert.InRange(emitter.Particles.Count, 119, 120);
        }

        [Fact]
        public void LinearDragSlowsInProportionAndStops()
        {
            Particle p = new Particle { VelocityX = 10, VelocityY = -20 };
            new LinearDrag(0.1f).Update(null, p, 0.5f);
            Assert.Equal(9.5f, p.VelocityX, 4);
            Assert.Equal(-19f, p.VelocityY, 4);
            new LinearDrag(0.5f).Update(null, p, 3);
            Assert.Equal(0, p.VelocityX);
            Assert.Equal(0, p.VelocityY);
        }

        [Fact]
        public void DeathOffScreenRemovesParticlesLeavingTheScreen()
        {
            Utils.ScreenSize = new SizeF(100, 100);
            Emitter emitter = LineEmitter(new DeathOffScreen());
            emitter.RunAhead(2, 30);
            // Those older than 1.25 s went past y = 100.
            Assert.InRange(emitter.Particles.Count, 74, 76);
            Assert.All(emitter.Particles, p => Assert.True(p.Y <= 100));
        }

        [Fact]
        public void RendererDrawsACopyOfTheShapeAtEachParticle()
        {
            Grapher grapher = new Grapher(96, 96);
            grapher.SetViewPort(new Size(100, 100));
            grapher.SetWindow(new RectReal(0, 0, 100, 100));
            MediaGlobals.RegisterMediaShapes();
            MediaRoundRectangleShape shape = new MediaRoundRectangleShape(new PointReal(0, 0), new PointReal(4, 4));
            Renderer renderer = new Renderer();
            renderer.ParticleShape = shape;
            List<Particle> particles = new List<Particle> { new Particle { X = 30, Y = 20, Scale = 2, Color = 0xFFFF0000 } };
            using (Bitmap bitmap = new Bitmap(100, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Blue);
                renderer.OnRenderFrame(grapher, graphics, grapher.CurrentParams.VisualWindow, particles);
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 20).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(33, 17).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(36, 20).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(2, 97).ToArgb());
            }
            Assert.Equal(Color.White.ToArgb(), shape.BrushStyle.Color.ToArgb());
            Assert.Equal(4, shape.Bounds.Xmax, 9);
        }
    }
}
