namespace VideoTimeline.TrackItems
{
    using Icm.MediaGis.Core;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using VideoTimeline;
    using VideoTimeline.Engine;
    using VideoTimeline.MediaDraw;
    using VideoTimeline.MediaDraw.EventsDef;
    using VideoTimeline.MediaDraw.Shapes;
    using VideoTimeline.MemCad;
    using VideoTimeline.TracksCore;

    /// <summary>
    /// Timeline item holding an animated drawing canvas; it renders the canvas shapes and their
    /// events into the video frame at a sample time.
    /// </summary>
    public class AnimatorTrackItem : BaseTrackItem
    {
        private MemoryCad _Cad;

        protected override int GetTrackItemID()
        {
            return 5;
        }

        public AnimatorTrackItem()
            : this(string.Empty, TimeSpan.FromMilliseconds(0.0), TimeSpan.FromMilliseconds(1000.0), 1.0)
        {
        }

        /// <summary>
        /// Creates a pixel-unit right-handed canvas with one layer named Canvas, whose Events
        /// column holds each shape's serialized event list.
        /// </summary>
        public AnimatorTrackItem(string name, TimeSpan start, TimeSpan end, double height)
            : base(start, end, height)
        {
            base.Name = name;
            this._Cad = new MemoryCad();
            // New shapes are given a unique default name and an empty event list as they are
            // inserted.
            this._Cad.AfterInsertShape += new ShapeEventHandler(Cad_AfterInsertShape);
            this._Cad.MapControlColor = Color.FromKnownColor(KnownColor.Window);
            this._Cad.GridSeparation = new PointReal(10.0, 10.0);
            this._Cad.GridSnap = new PointReal(5.0, 5.0);
            this._Cad.CoordSystem = CoordSystem.RightHanded;
            this._Cad.CoordUnits = CoordUnits.Pixels;
            this._Cad.GridOffset = new PointReal(0.0, 0.0);
            this._Cad.Bounds = RectReal.Invalid;
            this._Cad.AerialViewLayerName = string.Empty;
            DBColumnCollection columns = new DBColumnCollection();
            columns.Add("Events", typeof(byte[]), 0);
            this._Cad.AddLayer("Canvas", columns);
            this._Cad.CurrentLayerName = "Canvas";
        }

        public override void Draw(VideoTimeline.TracksCore.Track track, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode mode)
        {
            base.PenStyle.CopyFrom(TimelineGlobals.Preferences.AnimatorBackgroundPenStyle);
            base.BrushStyle.CopyFrom(TimelineGlobals.Preferences.AnimatorBackgroundBrushStyle);
            base.Draw(track, grapher, graphics, clipArea, mode);
            if ((mode == ShapeDrawMode.Normal) || (mode == ShapeDrawMode.Selected))
            {
                Rectangle destRect = grapher.RealToRect(Globals.ClipBoxToArea(base.Bounds, clipArea));
                // The icon area is a square as tall as the item, narrowed when the item is
                // narrower than it is tall.
                Rectangle rectangle2 = new Rectangle(destRect.Left, destRect.Top, destRect.Height, destRect.Height);
                if (rectangle2.Width > destRect.Width)
                {
                    rectangle2.Width = destRect.Width;
                }
                rectangle2.Inflate(-2, -2);
                Assembly executingAssembly = typeof(TracksSource).Assembly;
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream("VideoTimeline.Resources.animator.png");
                if (manifestResourceStream != null)
                {
                    using (Bitmap image = new Bitmap(manifestResourceStream))
                    {
                        graphics.DrawImage(image, rectangle2);
                    }
                    manifestResourceStream.Close();
                    manifestResourceStream.Dispose();
                }
                base.DrawLeftArrow(track, grapher, graphics, clipArea, mode);
                int width = rectangle2.Width;
                rectangle2 = destRect;
                string text = this.Name;
                // The name starts two pixels after the icon and is only drawn if that position is
                // still inside the item.
                rectangle2.Offset(width + 2, 0);
                if (rectangle2.Left < destRect.Right)
                {
                    using (Brush brush = new SolidBrush(Color.Black))
                    {
                        using (Font font = new Font("Tahoma", 8f, GraphicsUnit.Point))
                        {
                            SizeF ef = graphics.MeasureString(text, font);
                            if ((rectangle2.Left + ef.Width) > destRect.Right)
                            {
                                // Text that would overflow the item is clipped to its right edge
                                // and trimmed with an ellipsis.
                                rectangle2.Width = destRect.Right - rectangle2.Left;
                            }
                            using (StringFormat format = new StringFormat())
                            {
                                format.Alignment = StringAlignment.Near;
                                format.LineAlignment = StringAlignment.Far;
                                format.FormatFlags |= StringFormatFlags.NoWrap;
                                format.Trimming = StringTrimming.EllipsisCharacter;
                                graphics.DrawString(text, font, brush, rectangle2, format);
                            }
                        }
                    }
                }
            }
        }

        public MemoryCad Cad
        {
            get
            {
                return this._Cad;
            }
            set
            {
                this._Cad = value;
            }
        }

        /// <summary>
        /// Returns null when the object id is not found, otherwise the events of that row; the
        /// layer filter set by Go is cancelled afterwards.
        /// </summary>
        public static List<EventBase> LoadShapeEvents(Layer layer, int oid)
        {
            List<EventBase> list;
            layer.Go(oid);
            if (layer.Eof())
            {
                layer.CancelFilter();
                return null;
            }
            list = LoadShapeEvents(layer, null);
            layer.CancelFilter();
            return list;
        }

        /// <summary>
        /// Reads events from the enumerator when given, otherwise from the layer's current row; a
        /// missing or null Events value gives an empty list.
        /// </summary>
        public static List<EventBase> LoadShapeEvents(Layer layer, IShapeEnumerator enumerator)
        {
            int oid;
            byte[] buffer;
            List<EventBase> list = new List<EventBase>();
            if (enumerator == null)
            {
                if (layer.Eof())
                {
                    return list;
                }
                oid = layer.CurrentRow.Oid;
                if ((layer.CurrentRow["Events"] == null) || Convert.IsDBNull(layer.CurrentRow["Events"]))
                {
                    return list;
                }
                buffer = (byte[]) layer.CurrentRow["Events"];
            }
            else
            {
                if ((enumerator["Events"] == null) || Convert.IsDBNull(enumerator["Events"]))
                {
                    return list;
                }
                buffer = (byte[]) enumerator["Events"];
                oid = enumerator.Oid;
            }
            MemoryStream input = new MemoryStream(buffer);
            try
            {
                BinaryReader reader = new BinaryReader(input);
                // The buffer holds an event count followed by, for each event, its type index and
                // its own serialized data.
                int num2 = reader.ReadInt32();
                for (int i = 0; i < num2; i++)
                {
                    int num4 = reader.ReadInt32();
                    EventBase item = MediaGlobals.CreateShapeEventInstance(num4, layer, oid);
                    if (item == null)
                    {
                        // An unknown type index ends the list, as its data cannot be skipped.
                        break;
                    }
                    item.LoadFromStream(reader);
                    list.Add(item);
                }
            }
            finally
            {
                input.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Runs the Bring to Front, Send to Back and layer events that have started at tsabs, in
        /// the clip's order. The clip reads a layer's visibility and drawing order before its
        /// shapes' events run, so their change shows from the next frame drawn from the same
        /// canvas; a frame drawn from a fresh copy after this shows it from their start.
        /// </summary>
        public void RunStartedLayerEvents(TimeSpan tsabs)
        {
            foreach (Layer layer in this.Cad.Layers)
            {
                IShapeEnumerator enumerator = layer.GetEnumerator();
                bool visible = layer.Visible;
                while (visible && enumerator.MoveNext())
                {
                    foreach (EventBase ev in LoadShapeEvents(layer, enumerator))
                    {
                        if (ev.Enabled && (ev is EventBringToFront || ev is EventSendToBack || ev is EventLayerBase) && layer.LoadShape(ev.Oid) != null)
                        {
                            ev.AnimateAt(tsabs - base.TrackStart, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renaming is case-insensitive; a name that differs only in case from the current one is
        /// ignored, and a new name already used on any layer throws.
        /// </summary>
        public static void RenameShape(MemoryCad cad, string currentName, string newName)
        {
            if (string.Compare(currentName, newName, true) != 0)
            {
                foreach (Layer layer in cad.Layers)
                {
                    layer.First();
                    while (!layer.Eof())
                    {
                        if (layer.CurrentRow.IsDeleted)
                        {
                            layer.Next();
                        }
                        else
                        {
                            BaseShape shape = layer.CurrentRow.LoadShape();
                            if (string.Compare(shape.Name, newName, true) == 0)
                            {
                                throw new ArgumentException(string.Format("Shape {0} already exists", newName));
                            }
                            layer.Next();
                        }
                    }
                }
                Layer layer2 = null;
                int num = -1;
                foreach (Layer layer3 in cad.Layers)
                {
                    layer3.First();
                    while (!layer3.Eof())
                    {
                        if (layer3.CurrentRow.IsDeleted)
                        {
                            layer3.Next();
                        }
                        else
                        {
                            BaseShape shape2 = layer3.CurrentRow.LoadShape();
                            if (string.Compare(shape2.Name, currentName, true) == 0)
                            {
                                // If several shapes match the current name, the last one found
                                // across all layers is renamed.
                                layer2 = layer3;
                                num = layer3.CurrentRow.Oid;
                            }
                            layer3.Next();
                        }
                    }
                }
                if (layer2 != null)
                {
                    BaseShape shape3 = layer2.LoadShape(num);
                    shape3.Name = newName;
                    layer2.UpdateShape(num, shape3);
                }
            }
        }

        /// <summary>
        /// Writes the count and then each event's type index and data, matching the layout read by
        /// LoadShapeEvents, into the current row.
        /// </summary>
        public static void SaveShapeEvents(Layer layer, List<EventBase> events)
        {
            MemoryStream output = new MemoryStream();
            try
            {
                BinaryWriter writer = new BinaryWriter(output);
                int count = events.Count;
                writer.Write(count);
                foreach (EventBase base2 in events)
                {
                    int eventIndex = base2.EventIndex;
                    writer.Write(eventIndex);
                    base2.SaveToStream(writer);
                }
                layer.CurrentRow["Events"] = output.ToArray();
                layer.CurrentRow.SaveDBColumnsChanges();
            }
            finally
            {
                output.Dispose();
            }
        }

        public static void SaveShapeEvents(Layer layer, List<EventBase> events, IShapeEnumerator enumerator)
        {
            if (enumerator == null)
            {
                SaveShapeEvents(layer, events);
            }
            else
            {
                MemoryStream output = new MemoryStream();
                try
                {
                    BinaryWriter writer = new BinaryWriter(output);
                    int count = events.Count;
                    writer.Write(count);
                    foreach (EventBase base2 in events)
                    {
                        int eventIndex = base2.EventIndex;
                        writer.Write(eventIndex);
                        base2.SaveToStream(writer);
                    }
                    enumerator["Events"] = output.ToArray();
                    enumerator.SaveDBColumnsChanges();
                }
                finally
                {
                    output.Dispose();
                }
            }
        }

        public static void Cad_AfterInsertShape(object sender, ShapeEventArgs e)
        {
            // Names a new shape with the prefix, its type's public name and one more than the
            // highest number already used by shapes of the same type, so with Rect1 and Rect4
            // existing the new shape becomes Rect5.
            BaseShape shape = e.Layer.LoadShape(e.Oid);
            if (shape != null)
            {
                string str = MediaDrawUtils.GetShapePublicName(shape.GetType());
                string str2 = MediaDrawUtils.NewShapePrefix + str;
                // The filter is cleared so the scan sees every row of the layer, not just a
                // filtered subset.
                e.Layer.CancelFilter();
                e.Layer.First();
                int num2 = 0;
                while (!e.Layer.Eof())
                {
                    int num5;
                    if ((e.Layer.CurrentRow.Oid == e.Oid) || e.Layer.CurrentRow.IsDeleted)
                    {
                        e.Layer.Next();
                        continue;
                    }
                    BaseShape shape2 = e.Layer.CurrentRow.LoadShape();
                    // Only names of exactly prefix plus public name followed by an integer count;
                    // other names are ignored.
                    if (shape2.GetType().Equals(shape.GetType()) && (shape2.Name.StartsWith(str2, StringComparison.CurrentCultureIgnoreCase) && ((shape2.Name.Length > str2.Length) && int.TryParse(shape2.Name.Substring(str2.Length), out num5))))
                    {
                        num2 = Math.Max(num2, num5);
                    }
                    e.Layer.Next();
                }
                e.Layer.CancelFilter();
                shape.Name = MediaDrawUtils.NewShapePrefix + string.Format("{0}{1}", str, ++num2);
                List<EventBase> events = new List<EventBase>();
                e.Layer.UpdateShape(e.Oid, shape);
                // An empty event list is stored only on layers that have an Events column.
                if (e.Layer.Columns["Events"] != null)
                {
                    e.Layer.Go(e.Oid);
                    if (!e.Layer.Eof())
                    {
                        SaveShapeEvents(e.Layer, events);
                        e.Layer.CurrentRow.SaveDBColumnsChanges();
                        e.Layer.CancelFilter();
                    }
                }
            }
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // The format version is read here; only version 101 carries the clipping shape name at
            // the end.
            short num = reader.ReadInt16();
            if (this._Cad != null)
            {
                // The old canvas is closed, unhooked and disposed before being replaced so its
                // insert handler does not fire for the new canvas.
                this._Cad.Close();
                this._Cad.AfterInsertShape -= new ShapeEventHandler(Cad_AfterInsertShape);
                this._Cad.Dispose();
                this._Cad = null;
            }
            this._Cad = new MemoryCad();
            this._Cad.MapData.LoadFromStream(reader);
            int num2 = reader.ReadInt32();
            for (int i = 0; i < num2; i++)
            {
                // Layers saved without a name are read and dropped.
                string lname = (reader.ReadByte() == 0) ? string.Empty : reader.ReadString();
                MemoryLayer layer = new MemoryLayer();
                layer.LoadFromStream(reader);
                if (!string.IsNullOrEmpty(lname))
                {
                    this._Cad.MemoryLayers.Add(lname, layer);
                }
            }
            this._Cad.DoOpen();
            // The insert handler is attached only after loading so shapes restored from the stream
            // are not renamed.
            this._Cad.AfterInsertShape += new ShapeEventHandler(Cad_AfterInsertShape);
            if (num == 101)
            {
                this._Cad.ClippingShape = (reader.ReadByte() == 0) ? string.Empty : reader.ReadString();
            }
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            // This writes version 101, which LoadFromStream needs to read the trailing clipping
            // shape name.
            short num = 101;
            writer.Write(num);
            // Pending table changes are flushed before the map data is written.
            this._Cad.UpdateDataTables();
            this._Cad.MapData.SaveToStream(writer);
            int count = this._Cad.MemoryLayers.Count;
            // The count is of memory layers, but only layers also found by name in Layers are
            // written, so the two sets must match for the count to agree with what follows.
            writer.Write(count);
            byte num3;
            foreach (Layer layer in this._Cad.Layers)
            {
                MemoryLayer layer2;
                if (this._Cad.MemoryLayers.TryGetValue(layer.Name, out layer2))
                {
                    num3 = !string.IsNullOrEmpty(layer2.Header.Name) ? ((byte) 1) : ((byte) 0);
                    writer.Write(num3);
                    if (num3 != 0)
                    {
                        writer.Write(layer2.Header.Name);
                    }
                    layer2.SaveToStream(writer);
                }
            }
            num3 = !string.IsNullOrEmpty(this._Cad.ClippingShape) ? ((byte) 1) : ((byte) 0);
            writer.Write(num3);
            if (num3 != 0)
            {
                writer.Write(this._Cad.ClippingShape);
            }
        }

        public override void BlendImageAtSampleTime(TracksSource source, VideoTimeline.TracksCore.Track track, int trackno, Grapher grapher, Graphics graphics, TimeSpan tsabs, BaseTrackItem overlap, bool forceFull, ref Bitmap bitmap)
        {
            // Events animate against time relative to the start of this item, not absolute
            // timeline time.
            TimeSpan trackts = tsabs - base.TrackStart;
            // The image cache is emptied before and after each sample so a frame chosen for one
            // time never leaks into another render.
            Globals.Preferences.Images.Clear();
            this.AnimateCad(trackno, source, this.Cad, grapher, trackts, graphics, false, ref bitmap);
            Globals.Preferences.Images.Clear();
        }

        private void AnimateCad(int trackno, TracksSource source, MemoryCad cad, Grapher grapher, TimeSpan trackts, Graphics graphics, bool embedded, ref Bitmap bitmap)
        {
            bool flag3;
            bool animationImageFailed = false;
            Image image;
            int shapeIndex = Globals.GetShapeIndex(typeof(MediaAnimatedGifShape));
            Globals.GetShapeIndex(typeof(MediaTextExShape));
            Globals.GetShapeIndex(typeof(MediaImageShape));
            int num4 = Globals.GetShapeIndex(typeof(MediaAnimatorShape));
            RectReal wnd = grapher.CurrentParams.VisualWindow;
            // Nothing is rendered for a closed canvas or an empty visual window.
            if (cad.IsOpened && !wnd.IsEmpty())
            {
                bool flag = cad.OnIsBeforePaintShape();
                bool flag2 = cad.OnIsAfterPaintShape();
                cad.OnBeforePaintLayers(wnd, graphics, grapher);
                BaseShape[] shapeArray = new BaseShape[Globals.RegisteredShapes.Count];
                for (int i = 0; i < cad.Layers.Count; i++)
                {
                    int num6;
                    Layer layer = cad.Layers[i];
                    if (layer.IsOpened && layer.Visible)
                    {
                        if (layer.OnIsBeforePaintLayer())
                        {
                            flag3 = true;
                            layer.OnBeforePaintLayer(grapher, graphics, wnd, ref flag3);
                            if (!flag3)
                            {
                                // A layer whose before-paint handler cancels drawing is skipped
                                // along with its after-layer hook.
                                continue;
                            }
                        }
                        bool flag4 = layer.OnIsBeforePaintShape();
                        bool flag5 = layer.OnIsAfterPaintShape();
                        IShapeEnumerator enumerator = layer.GetEnumerator();
                        enumerator.Reset();
                        while (enumerator.MoveNext())
                        {
                            if (!enumerator.IsDeleted)
                            {
                                int oid = enumerator.Oid;
                                num6 = enumerator.ShapeIndex;
                                // One shape instance per registered type is created lazily and
                                // reused for every row of that type, so each row must be fully
                                // reloaded into it before use.
                                if (shapeArray[num6] == null)
                                {
                                    shapeArray[num6] = Globals.CreateShape(num6, enumerator.NumPoints);
                                }
                                BaseShape shape = shapeArray[num6];
                                enumerator.LoadShape(shape);
                                MediaAnimatedGifShape shape2 = null;
                                Guid[] frameDimensionsList;
                                if (num6 == shapeIndex)
                                {
                                    shape2 = (MediaAnimatedGifShape) shape;
                                    shape2.Image = Globals.Preferences.GetImage(shape2.ImageName, out animationImageFailed);
                                    if (shape2.Image == null)
                                    {
                                        // A GIF whose image cannot be loaded is skipped entirely,
                                        // including its events.
                                        continue;
                                    }
                                    frameDimensionsList = shape2.Image.FrameDimensionsList;
                                    int num8 = frameDimensionsList.Length;
                                    int frameCount = 0;
                                    bool flag6 = false;
                                    for (int j = 0; j < num8; j++)
                                    {
                                        if (frameDimensionsList[j].Equals(System.Drawing.Imaging.FrameDimension.Time.Guid))
                                        {
                                            frameCount = shape2.Image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time);
                                            // Only images with more than one time frame are
                                            // treated as animated; single-frame GIFs draw as still
                                            // images.
                                            if (frameCount > 1)
                                            {
                                                flag6 = true;
                                            }
                                        }
                                    }
                                    if (flag6)
                                    {
                                        int num10;
                                        try
                                        {
                                            PropertyItem propertyItem = shape2.Image.GetPropertyItem(0x5100);
                                            // The GIF frame-delay property stores each delay as a
                                            // little-endian 16-bit count of hundredths of a
                                            // second; the first entry is read and scaled to
                                            // milliseconds, so bytes 0x0A,0x00 give 10 * 10 = 100
                                            // ms.
                                            num10 = (propertyItem.Value[0] + (propertyItem.Value[1] * 0x100)) * 10;
                                            if (num10 == 0)
                                            {
                                                // A zero delay would make the frame division below
                                                // divide by zero, so 200 ms per frame is used
                                                // instead.
                                                num10 = 200;
                                            }
                                            TimeSpan ts = TimeSpan.FromMilliseconds((double) num10);
                                            // The frame is chosen from elapsed track time and
                                            // wraps with the frame count; with 100 ms frames, 8
                                            // frames and 1250 ms elapsed, Round(12.5) is 12 and 12
                                            // % 8 selects frame 4.
                                            int num12 = ((int) Math.Round((double) (trackts.TotalMilliseconds / ts.TotalMilliseconds))) % frameCount;
                                            shape2.Image.SelectActiveFrame(FrameDimension.Time, num12);
                                            // The image is registered once per name so later
                                            // shapes reuse the same frame-selected image during
                                            // this render.
                                            if (!Globals.Preferences.Images.TryGetValue(shape2.ImageName, out image))
                                            {
                                                Globals.Preferences.Images.Add(shape2.ImageName, shape2.Image);
                                            }
                                        }
                                        catch
                                        {
                                            // Any failure reading the delay or selecting a frame
                                            // leaves the image on whatever frame it already had;
                                            // the shape is still drawn.
                                            num10 = 200;
                                        }
                                    }
                                }
                                List<EventBase> events = LoadShapeEvents(layer, enumerator);
                                if (TimelineGlobals.PlayingSequentially)
                                {
                                    List<EventBase> list2;
                                    Dictionary<string, List<EventBase>> cachedParticleEvents = TimelineGlobals.CachedParticleEvents;
                                    // The cache key joins layer name, object id, track number and
                                    // the item's start and end milliseconds, so the same shape on
                                    // another item or track gets its own particle state.
                                    string key = $"{layer.Name}|{oid}|{trackno}|{base.TrackStart.TotalMilliseconds}|{base.TrackEnd.TotalMilliseconds}";
                                    // Cached particle events are only reused when the event count
                                    // still matches, so edits that add or remove events discard
                                    // the cached list.
                                    if (cachedParticleEvents.TryGetValue(key, out list2) && (list2.Count == events.Count))
                                    {
                                        for (int k = 0; k < events.Count; k++)
                                        {
                                            if ((events[k] is EventBaseParticles) && (list2[k] is EventBaseParticles))
                                            {
                                                // Only particle events are swapped for their cached
                                                // instances, keeping particle state running across
                                                // sequential frames while other events are freshly
                                                // loaded each time.
                                                events[k] = list2[k];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (EventBase base3 in events)
                                        {
                                            if (base3 is EventBaseParticles)
                                            {
                                                key = $"{layer.Name}|{oid}|{trackno}|{base.TrackStart.TotalMilliseconds}|{base.TrackEnd.TotalMilliseconds}";
                                                // The whole event list is cached on the first
                                                // particle event found, replacing a list of another
                                                // event count, and the loop stops there since one
                                                // entry per key is enough.
                                                TimelineGlobals.CachedParticleEvents[key] = events;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // The clip set for this shape, by its Clip Region events and
                                // by the canvas's clipping guide, ends with the shape.
                                GraphicsState state = graphics.Save();
                                foreach (EventBase base4 in events)
                                {
                                    // Once an event has moved the shape to another layer, the
                                    // rest of them run there.
                                    if (base4.Enabled && layer.LoadShape(oid) != null)
                                    {
                                        base4.Start(source, this, grapher, bitmap);
                                        base4.AnimateAt(trackts, graphics);
                                    }
                                }
                                // The shape is reloaded after events run because animating can
                                // alter the shared shape instance before it is painted.
                                enumerator.LoadShape(shape);
                                // Video shapes show the frame at the clip's time, at their speed.
                                if (shape is MediaVideoWarpShape)
                                {
                                    ((MediaVideoWarpShape)shape).SampleTime = TimeSpan.FromMilliseconds(trackts.TotalMilliseconds * ((MediaVideoWarpShape)shape).SpeedFactor);
                                    ((MediaVideoWarpShape)shape).UseSampleTime = true;
                                }
                                else if (shape is MediaVideoShape)
                                {
                                    ((MediaVideoShape)shape).SampleTime = TimeSpan.FromMilliseconds(trackts.TotalMilliseconds * ((MediaVideoShape)shape).SpeedFactor);
                                    ((MediaVideoShape)shape).UseSampleTime = true;
                                }
                                // A shape its events hid, or moved to another layer, is not drawn.
                                BaseShape live = layer.LoadShape(oid);
                                flag3 = live != null && (!(live is IMediaShape) || ((IMediaShape)live).Visible);
                                if (flag)
                                {
                                    cad.OnBeforePaintShape(layer, oid, shape, grapher, graphics, wnd, ShapeDrawMode.Normal, ref flag3);
                                }
                                if (flag4)
                                {
                                    layer.OnBeforePaintShape(layer, oid, shape, grapher, graphics, wnd, ShapeDrawMode.Normal, ref flag3);
                                }
                                if (!flag3)
                                {
                                    graphics.Restore(state);
                                    continue;
                                }
                                Region clip = null;
                                GraphicsPath path = null;
                                if (!string.IsNullOrEmpty(cad.ClippingShape))
                                {
                                    Layer layer2;
                                    int num15;
                                    BaseShape shape3 = cad.FindShapeByName(cad.ClippingShape, out layer2, out num15);
                                    if (shape3 != null)
                                    {
                                        // Only polygon and ellipse guide shapes produce a clip;
                                        // any other named shape leaves the drawing unclipped.
                                        if (!(shape3 is MediaPolygonGuideShape))
                                        {
                                            if (shape3 is MediaEllipseGuideShape)
                                            {
                                                path = new GraphicsPath();
                                                Rectangle ellipseRectangle = grapher.RealToRect(shape3.Bounds);
                                                path.AddEllipse(ellipseRectangle);
                                                clip = new Region(path);
                                            }
                                        }
                                        else
                                        {
                                            path = new GraphicsPath();
                                            List<PointF> list4 = new List<PointF>();
                                            foreach (PointReal real in shape3.Points)
                                            {
                                                list4.Add(grapher.RealToPointF(real));
                                            }
                                            path.AddPolygon(list4.ToArray());
                                            clip = new Region(path);
                                        }
                                    }
                                }
                                if (clip != null)
                                {
                                    // The guide's region is combined with the clip of the shape's
                                    // events.
                                    graphics.SetClip(clip, CombineMode.Intersect);
                                }
                                if (num6 == num4)
                                {
                                    MediaAnimatorShape shape4 = (MediaAnimatorShape) shape;
                                    if (shape4.Bounds.IsEmpty())
                                    {
                                        // An animator shape with empty bounds has no viewport to
                                        // map into, so it is skipped along with its after-paint
                                        // hooks; its clip ends here.
                                        graphics.Restore(state);
                                        if (clip != null)
                                        {
                                            clip.Dispose();
                                            path.Dispose();
                                        }
                                        continue;
                                    }
                                    Rectangle rect = grapher.RealToRect(shape4.Bounds);
                                    // The nested animator gets its own grapher mapping its movie
                                    // width and height onto the shape's on-screen rectangle.
                                    Grapher g = new Grapher(graphics.DpiX, graphics.DpiY);
                                    g.SetViewPort(rect);
                                    g.PreserveAspectRatio = shape4.PreserveAspectRatio;
                                    g.SetWindow(0.0, (double) shape4.MovieWidth, 0.0, (double) shape4.MovieHeight);
                                    // The paint hook is attached only for the nested render and
                                    // detached afterwards, so it never stays on the inner canvas.
                                    BeforePaintShapeEventHandler method = TracksSource.GetBeforePaintShapeDelegate(trackts);
                                    shape4.Cad.BeforePaintShape += method;
                                    Region region3 = null;
                                    GraphicsPath path2 = null;
                                    if (!string.IsNullOrEmpty(shape4.Cad.ClippingShape))
                                    {
                                        Layer layer3;
                                        int num18;
                                        BaseShape shape5 = shape4.Cad.Layers.DataSource.FindShapeByName(shape4.Cad.ClippingShape, out layer3, out num18);
                                        if ((shape5 != null) && (shape5 is MediaPolygonGuideShape))
                                        {
                                            path2 = new GraphicsPath();
                                            List<PointF> list5 = new List<PointF>();
                                            foreach (PointReal real2 in shape5.Points)
                                            {
                                                list5.Add(g.RealToPointF(real2));
                                            }
                                            path2.AddPolygon(list5.ToArray());
                                            region3 = new Region(path2);
                                        }
                                    }
                                    // The inner canvas clip replaces the outer clip during the
                                    // nested render; the outer clip is restored afterwards.
                                    if (region3 != null)
                                    {
                                        if (clip != null)
                                        {
                                            graphics.ResetClip();
                                        }
                                        graphics.SetClip(region3, CombineMode.Replace);
                                    }
                                    // The nested canvas is animated recursively with embedded set,
                                    // so its plain shapes only run their events and are not drawn
                                    // by this call.
                                    this.AnimateCad(trackno, source, shape4.Cad, g, trackts, graphics, true, ref bitmap);
                                    shape4.MyGrapher = g;
                                    shape4.Draw(grapher, ref bitmap, graphics, wnd, region3, ShapeDrawMode.Normal);
                                    if (region3 != null)
                                    {
                                        graphics.ResetClip();
                                        if (clip != null)
                                        {
                                            graphics.SetClip(clip, CombineMode.Replace);
                                        }
                                        region3.Dispose();
                                        path2.Dispose();
                                    }
                                    shape4.Cad.BeforePaintShape -= method;
                                }
                                else if (!embedded)
                                {
                                    shape.Draw(grapher, ref bitmap, graphics, wnd, clip, ShapeDrawMode.Normal);
                                }
                                graphics.Restore(state);
                                if (clip != null)
                                {
                                    clip.Dispose();
                                    path.Dispose();
                                }
                                if (flag2)
                                {
                                    cad.OnAfterPaintShape(layer, oid, shape, grapher, graphics, wnd, ShapeDrawMode.Normal);
                                }
                                if (flag5)
                                {
                                    layer.OnAfterPaintShape(layer, oid, shape, grapher, graphics, wnd, ShapeDrawMode.Normal);
                                }
                            }
                        }
                        if (layer.OnIsAfterPaintLayer())
                        {
                            layer.OnAfterPaintLayer(grapher, graphics, wnd);
                        }
                    }
                }
                cad.OnAfterPaintLayers(wnd, graphics, grapher);
            }
        }
    }
}
