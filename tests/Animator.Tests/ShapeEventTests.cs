/*
 * Tests the animator's shape events against a layer owned by a shared EventTests fixture. Each
 * event is built for one shape and run at chosen times, then the stored shape is reloaded and
 * checked. Move, scale, rotate, typewriter and image-filter events are traced part way and at the
 * end. Order, visibility and layer events are checked through rendered clip frames and a save and
 * load of the clip, and the last test hands every event kind to EventTests.RoundTrip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.TrackItems;
using Xunit;
using static Animator.Tests.AnimatorClipTests;
using static Animator.Tests.EditorWindowTests;

namespace Animator.Tests
{
    public class ShapeEventTests
    {
        /// <summary>
        /// Shared fixture: its layer holds the shapes, Box and Add put shapes on it, and Run plays
        /// an event at the given times.
        /// </summary>
        readonly EventTests events = new EventTests();

        // The live rows of the layer in drawing order.
        static int[] Order(Layer layer)
        {
            var oids = new List<int>();
            IShapeEnumerator shapes = layer.GetEnumerator();
            // Deleted rows stay in the enumeration, and skipping them keeps a shape moved to
            // another layer out of the canvas order checked below.
            while (shapes.MoveNext())
                if (!shapes.IsDeleted)
                    oids.Add(shapes.Oid);
            return oids.ToArray();
        }

        [Fact]
        public void MoveScaleAndRotateCarryTheShapeByTheirAmountOverTheEvent()
        {
            Layer layer = events.layer;
            int oid = events.Box();
            // At 500, halfway, the move has carried 50 of its 100 and 20 of its 40, so the box at
            // 20,20 stands at 70,40.
            var move = new EventMove(layer, oid) { DeltaX = 100, DeltaY = 40 };
            events.Run(move, 0, 500);
            EventTests.AssertPlaced(layer.LoadShape(oid), 70, 40, 20, 0);
            // Runs at 1000 and then 1200 add the full 100 and 40 only once, giving 120,60, with
            // nothing more after the end.
            events.Run(move, 1000, 1200);
            EventTests.AssertPlaced(layer.LoadShape(oid), 120, 60, 20, 0);
            // A factor of 3 doubles the size 20 to 40 at halfway and triples it to 60 at the end;
            // the font height grows by the same factor, to 36 points.
            var scale = new EventScale(layer, oid) { ScaleX = 3, ScaleY = 3 };
            events.Run(scale, 500);
            EventTests.AssertPlaced(layer.LoadShape(oid), 120, 60, 40, 0);
            events.Run(scale, 1000);
            EventTests.AssertPlaced(layer.LoadShape(oid), 120, 60, 60, 0);
            Assert.Equal(36, ((MediaRoundRectangleShape)layer.LoadShape(oid)).TextShape.FontHeightInPoints, 4);
            // EaseInQuad squares the progress: halfway 0.5 becomes 0.25, so 90 degrees gives 22.5.
            var rotate = new EventRotate(layer, oid) { Angle = 90, EasingFunction = EasingFunction.EaseInQuad };
            events.Run(rotate, 500);
            EventTests.AssertPlaced(layer.LoadShape(oid), 120, 60, 60, 22.5);
            events.Run(rotate, 1000);
            EventTests.AssertPlaced(layer.LoadShape(oid), 120, 60, 60, 90);
        }

        [Fact]
        public void TheClipDrawsTheShapesAsTheirEventsShowHideReorderAndMoveThemToALayer()
        {
            AnimatorTrackItem item = Clip();
            Layer canvas = item.Cad.Layers[0];
            item.Cad.AddLayer("Top", canvas.Columns);
            Layer top = item.Cad.Layers[1];
            // Rect with no colour draws red; b overlaps a in green, c is blue, d is yellow but
            // hidden, and e is a cyan strip below them.
            int a = canvas.AddShape(Rect(10, 10, 60, 60));
            int b = canvas.AddShape(Rect(40, 10, 90, 60, Color.Green));
            int c = canvas.AddShape(Rect(100, 10, 130, 60, Color.Blue));
            MediaRoundRectangleShape hidden = Rect(140, 10, 190, 60, Color.Yellow);
            hidden.Visible = false;
            int d = canvas.AddShape(hidden);
            int e = canvas.AddShape(Rect(10, 70, 190, 90, Color.Cyan));
            SetEvents(canvas, a, new EventBringToFront(canvas, a) { Delay = 500 });
            SetEvents(canvas, c, new EventHide(canvas, c) { Delay = 500 });
            SetEvents(canvas, d, new EventShow(canvas, d) { Delay = 500 });
            // The layer is named "top" and still finds Top; Hide Layer names no layer.
            SetEvents(canvas, e, new EventMoveToLayer(canvas, e) { LayerName = "top", Delay = 500 }, new EventHideLayer(canvas, e) { Delay = 2000 });
            Func<Bitmap, int[]> pixels = f => new[] { At(f, 50, 30), At(f, 120, 30), At(f, 170, 30), At(f, 100, 80) };
            // At frame 0 no 500 ms delay has passed: b, drawn after a, wins the overlap, and
            // hidden d leaves the white background.
            Assert.Equal(new[] { Color.Green, Color.Blue, Color.White, Color.Cyan }.Select(x => x.ToArgb()), pixels(Render(item, 0)));
            // The new drawing order holds from the frame after the one that set it.
            Render(item, 1000);
            // At 1000 a on top shows red, hidden c gives white, shown d gives yellow, and e still
            // draws cyan from Top.
            Assert.Equal(new[] { Color.Red, Color.White, Color.Yellow, Color.Cyan }.Select(x => x.ToArgb()), pixels(Render(item, 1000)));
            Assert.Equal(new[] { b, c, d, a }, Order(canvas));
            int moved = Order(top).Single();
            Assert.Equal("Rectangle5", top.LoadShape(moved).Name);
            Assert.IsType<EventMoveToLayer>(AnimatorTrackItem.LoadShapeEvents(top, moved)[0]);
            // Its events go with it: Hide Layer hides its new layer.
            Render(item, 2000);
            Assert.False(top.Visible);

            // The order is kept with the canvas; Send to Back and Show Layer act likewise.
            var stream = new MemoryStream();
            item.SaveToStream(new BinaryWriter(stream));
            stream.Position = 0;
            // A fresh clip loaded from the stream must give the same canvas order b, c, d, a.
            item = Clip();
            item.LoadFromStream(new BinaryReader(stream));
            canvas = item.Cad.Layers[0];
            Assert.Equal(new[] { b, c, d, a }, Order(canvas));
            // Send to Back puts a first again; Show Layer turns Top visible after Hide Layer hid
            // it.
            events.Run(new EventSendToBack(canvas, a), 0);
            events.Run(new EventShowLayer(canvas, a) { LayerName = "Top" }, 0);
            Assert.Equal(new[] { a, b, c, d }, Order(canvas));
            Assert.True(item.Cad.Layers[1].Visible);
        }

        [Fact]
        public void TypewriterTypesTheTextLetterByLetterAndPlaySoundPlaysItsFileOnTheFrameItStarts()
        {
            Layer layer = events.layer;
            var box = (MediaRoundRectangleShape)layer.LoadShape(events.Box());
            box.TextShape.Text = "Hello";
            Func<BaseShape, string> text = s => s is MediaRoundRectangleShape r ? r.TextShape.Text : ((TextShape)s).Text;
            // The same event acts on a round rectangle's inner text and on a plain text shape.
            foreach (BaseShape shape in new BaseShape[] { box, new MediaTextShape { Text = "Hello" } })
            {
                int oid = events.Add(shape, "T");
                var e = new EventTypewriterText(layer, oid);
                // Letters shown follow the progress: none at 0, 3 of 5 at 600, all at 1000.
                foreach (var t in new[] { Tuple.Create(0, ""), Tuple.Create(600, "Hel"), Tuple.Create(1000, "Hello") })
                {
                    events.Run(e, t.Item1);
                    Assert.Equal(t.Item2, text(layer.LoadShape(oid)));
                }
            }
            // One frame lasts 40 ms at the timeline's 25 frames a second; only the first frame
            // plays the sound, so only it finds the file missing.
            var sound = new EventPlaySound(layer, 1) { FileName = "missing.wav", Delay = 200 };
            // 100 comes before the 200 ms delay ends, and 240 and 300 are later frames.
            events.Run(sound, 100, 240, 300);
            Assert.ThrowsAny<Exception>(() => events.Run(sound, 200));
        }

        [Fact]
        public void ImageFiltersMovesTheNamedFilterPropertyWithinItsRangeAndKeepsTheOtherSettings()
        {
            Layer layer = events.layer;
            int image = events.Add(new MediaImageShape { ImageFilterParams = new MotionBlurParams { Angle = 45 } }, "I");
            // With no filter type or property named, the motion blur's Distance moves toward 400:
            // a quarter at 250 gives 100, and Angle stays 45.
            var blur = new EventImageFilterPropertyValue(layer, image) { AmountEnd = 400 };
            Func<MotionBlurParams> filter = () => (MotionBlurParams)((MediaImageShape)layer.LoadShape(image)).ImageFilterParams;
            events.Run(blur, 250);
            Assert.Equal(Tuple.Create(45.0, 100), Tuple.Create(filter().Angle, filter().Distance));
            // At the end the 400 is held to 200.
            events.Run(blur, 1000);
            Assert.Equal(200, filter().Distance);

            // On an image filters shape: the filter of the type, or a new one at the end.
            var shape = new MediaImageFiltersShape();
            shape.FilterParameters.Add(new ThresholdParams());
            shape.FilterParameters.Add(new WetFloorParams { Quality = 4 });
            int oid = events.Add(shape, "F");
            // Alpha goes from 10 to 30, so halfway gives 20; the lowercase name still reaches
            // Alpha, and Quality 4 is kept. Since there is no Gaussian blur, one is appended after
            // the two filters.
            events.Run(new EventImageFilterPropertyValue(layer, oid) { FilterType = ImageFilterType.WetFloor, PropertyName = "alpha", AmountStart = 10, AmountEnd = 30 }, 500);
            events.Run(new EventImageFilterPropertyValue(layer, oid) { FilterType = ImageFilterType.GaussianBlur, PropertyName = "Radius", AmountEnd = 400 }, 500);
            var filters = ((MediaImageFiltersShape)layer.LoadShape(oid)).FilterParameters;
            Assert.Equal(new[] { ImageFilterType.Threshold, ImageFilterType.WetFloor, ImageFilterType.GaussianBlur }, filters.Select(f => f.FilterType).ToArray());
            Assert.Equal(Tuple.Create(20.0, 4, 100), Tuple.Create(((WetFloorParams)filters[1]).Alpha, ((WetFloorParams)filters[1]).Quality, ((GaussianBlurParams)filters[2]).Radius));
            // A setting that is not a filter property.
            Assert.Throws<ArgumentException>(() => events.Run(new EventImageFilterPropertyValue(layer, oid) { FilterType = ImageFilterType.WetFloor, PropertyName = "Position" }, 0));
        }

        [Fact]
        public void ShapeEventsKeepTheirSettingsThroughTheirStream()
        {
            Layer layer = events.layer;
            // One event of each shape event kind, with settings away from their defaults, such as
            // a negative DeltaY or a fractional ScaleY.
            var all = new EventBase[] {
                new EventMove(layer, 1) { DeltaX = 3, DeltaY = -4 }, new EventScale(layer, 1) { ScaleX = 2, ScaleY = 0.5 },
                new EventRotate(layer, 1) { Angle = 45 }, new EventShow(layer, 1), new EventHide(layer, 1),
                new EventBringToFront(layer, 1), new EventSendToBack(layer, 1), new EventTypewriterText(layer, 1),
                new EventPlaySound(layer, 1) { FileName = "bell.wav" }, new EventShowLayer(layer, 1) { LayerName = "A" },
                new EventHideLayer(layer, 1) { LayerName = "B" }, new EventMoveToLayer(layer, 1) { LayerName = "C" },
                new EventImageFilterPropertyValue(layer, 1) { FilterType = ImageFilterType.WetFloor, PropertyName = "Alpha", AmountStart = 5, AmountEnd = 7 } };
            foreach (EventBase e in all)
                EventTests.RoundTrip(e, layer);
        }
    }
}
