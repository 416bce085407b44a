/*
 * Keeps an in-memory CAD canvas as one timeline clip and renders it frame by frame. Each shape row
 * stores its animation events as bytes in an "Events" column: an Int32 count, then for each event
 * an Int32 type index followed by that event's own data. The static helpers read and write that
 * format, give newly inserted shapes numbered names, and rename shapes only when the new name is
 * unused. At sample time the clip converts the absolute time to clip time, runs every shape's
 * events, and draws the result, recursing into nested animator shapes. The GIF image table in
 * Globals.Preferences and the particle-event cache in TimelineGlobals are shared with other code.
 */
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
    /// A timeline clip whose content is the shapes of its own canvas, animated by the events stored
    /// with each shape.
    /// </summary>
    public class AnimatorTrackItem : BaseTrackItem
    {
        /// <summary>
        /// The canvas behind the Cad property. The constructor and LoadFromStream replace it and
        /// subscribe Cad_AfterInsertShape to the new instance; the setter stores whatever it is
        /// given.
        /// </summary>
        private MemoryCad _Cad;

        protected override int GetTrackItemID()
        {
            return 5;
        }

        /// <summary>
        /// Default clip: empty name, running from 0 ms to 1000 ms, with height 1.0.
        /// </summary>
        public AnimatorTrackItem()
            : this(string.Empty, TimeSpan.FromMilliseconds(0.0), TimeSpan.FromMilliseconds(1000.0), 1.0)
        {
        }

        /// <summary>
        /// Builds an empty canvas with one layer, "Canvas", and makes it current. The layer has an
        /// extra byte-array column, "Events", which the event helpers read and write and which
        /// Cad_AfterInsertShape checks for before storing an empty list.
        /// </summary>
        public AnimatorTrackItem(string name, TimeSpan start, TimeSpan end, double height)
            : base(start, end, height)
        {
            base.Name = name;
            this._Cad = new MemoryCad();
            // Each shape inserted into this canvas gets a numbered default name and an empty event
            // list.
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
            // New shapes are inserted into this layer unless the current layer is changed.
            this._Cad.CurrentLayerName = "Canvas";
        }

        /// <summary>
        /// Draws the clip's block on the timeline: the background from the base class, then an
        /// icon, the left arrow and the clip name. The icon and label appear only in Normal and
        /// Selected modes.
        /// </summary>
        public override void Draw(VideoTimeline.TracksCore.Track track, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode mode)
        {
            // The animator colours are copied in on every draw, before base.Draw paints the
            // background, so any earlier style values are overwritten.
            base.PenStyle.CopyFrom(TimelineGlobals.Preferences.AnimatorBackgroundPenStyle);
            base.BrushStyle.CopyFrom(TimelineGlobals.Preferences.AnimatorBackgroundBrushStyle);
            base.Draw(track, grapher, graphics, clipArea, mode);
            if ((mode == ShapeDrawMode.Normal) || (mode == ShapeDrawMode.Selected))
            {
                // destRect is the clip's bounds cut to the visible area, in pixels.
                Rectangle destRect = grapher.RealToRect(Globals.ClipBoxToArea(base.Bounds, clipArea));
                // The icon is a square as wide as the block is tall, at the block's left edge, and
                // narrowed if the block is narrower. Example: a 200×30 block gives 30×30, inset to
                // 26×26. A 20×30 block gives 20×30, then 16×26.
                Rectangle rect = new Rectangle(destRect.Left, destRect.Top, destRect.Height, destRect.Height);
                if (rect.Width > destRect.Width)
                {
                    rect.Width = destRect.Width;
                }
                rect.Inflate(-2, -2);
                // The image is read from the resources of the assembly that holds TracksSource, on
                // every draw. If the resource is missing, only the icon is skipped; the arrow and
                // label are still drawn.
                Assembly executingAssembly = typeof(TracksSource).Assembly;
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream("VideoTimeline.Resources.animator.png");
                if (manifestResourceStream != null)
                {
                    using (Bitmap image = new Bitmap(manifestResourceStream))
                    {
                        graphics.DrawImage(image, rect);
                    }
                    manifestResourceStream.Close();
                    manifestResourceStream.Dispose();
                }
                base.DrawLeftArrow(track, grapher, graphics, clipArea, mode);
                // The label rectangle is the whole block shifted right by the icon width plus 2.
                // Example: a 26-pixel icon starts the label 28 pixels from the block's left edge.
                int width = rect.Width;
                rect = destRect;
                string text = this.Name;
                rect.Offset(width + 2, 0);
                // The label is drawn only if its start still lies inside the block.
                if (rect.Left < destRect.Right)
                {
                    using (Brush brush = new SolidBrush(Color.Black))
                    {
                        using (Font font = new Font("Tahoma", 8f, GraphicsUnit.Point))
                        {
                            SizeF textSize = graphics.MeasureString(text, font);
                            // Only when the measured text would run past the block is the width
                            // cut to end at the block's right edge; ellipsis trimming then
                            // shortens the text to fit.
                            if ((rect.Left + textSize.Width) > destRect.Right)
                            {
                                rect.Width = destRect.Right - rect.Left;
                            }
                            using (StringFormat format = new StringFormat())
                            {
                                format.Alignment = StringAlignment.Near;
                                // Far alignment places the name at the bottom of the block, on a
                                // single line.
                                format.LineAlignment = StringAlignment.Far;
                                format.FormatFlags |= StringFormatFlags.NoWrap;
                                format.Trimming = StringTrimming.EllipsisCharacter;
                                graphics.DrawString(text, font, brush, rect, format);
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
        /// Positions the layer on row oid and reads that row's events. Returns null when no such
        /// row exists, and an empty list when the row has no stored events. The layer's filter is
        /// cancelled on both paths.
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
        /// Reads an event list either from the enumerator's current item or, with a null
        /// enumerator, from the layer's current row. A missing or DBNull column, or a layer at Eof,
        /// yields an empty list. A buffer shorter than its count promises makes BinaryReader throw,
        /// and the exception reaches the caller after the stream is disposed.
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
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    int eventIndex = reader.ReadInt32();
                    // Each event is created bound to this layer and to the row's oid, so its
                    // actions refer to that shape.
                    EventBase item = MediaGlobals.CreateShapeEventInstance(eventIndex, layer, oid);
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
            // Invisible layers are skipped entirely: the loop condition fails before the first row
            // is read.
            foreach (Layer layer in this.Cad.Layers)
            {
                IShapeEnumerator enumerator = layer.GetEnumerator();
                bool visible = layer.Visible;
                while (visible && enumerator.MoveNext())
                {
                    foreach (EventBase ev in LoadShapeEvents(layer, enumerator))
                    {
                        // Only enabled events that change drawing order or layer state are run,
                        // and only while their shape still exists in this layer. They get
                        // clip-relative time with no Graphics. Example: tsabs 5 s with TrackStart
                        // 2 s runs them at 3 s.
                        if (ev.Enabled && (ev is EventBringToFront || ev is EventSendToBack || ev is EventLayerBase) && layer.LoadShape(ev.Oid) != null)
                        {
                            ev.AnimateAt(tsabs - base.TrackStart, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renames a shape across all layers. Names are compared ignoring case, so a rename that
        /// only changes letter case does nothing. A first pass throws ArgumentException if any live
        /// shape already has newName. A second pass finds the shape named currentName; if several
        /// match, the last in layer order wins. If none match, nothing changes.
        /// </summary>
        public static void RenameShape(MemoryCad cad, string currentName, string newName)
        {
            if (string.Compare(currentName, newName, true) != 0)
            {
                foreach (Layer layer in cad.Layers)
                {
                    // Each scan walks every row from First to Eof and skips deleted rows, leaving
                    // each layer's cursor at Eof.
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
                Layer foundLayer = null;
                int foundOid = -1;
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
                            if (string.Compare(shape.Name, currentName, true) == 0)
                            {
                                foundLayer = layer;
                                foundOid = layer.CurrentRow.Oid;
                            }
                            layer.Next();
                        }
                    }
                }
                if (foundLayer != null)
                {
                    // The match is reloaded by oid because the scans moved the cursor past it.
                    BaseShape shape = foundLayer.LoadShape(foundOid);
                    shape.Name = newName;
                    foundLayer.UpdateShape(foundOid, shape);
                }
            }
        }

        /// <summary>
        /// Writes the list to the layer's current row in the format LoadShapeEvents reads, then
        /// commits the column. The caller must have positioned the layer on the target row first.
        /// An empty list stores just a zero count.
        /// </summary>
        public static void SaveShapeEvents(Layer layer, List<EventBase> events)
        {
            MemoryStream output = new MemoryStream();
            try
            {
                BinaryWriter writer = new BinaryWriter(output);
                int count = events.Count;
                writer.Write(count);
                // Each event is preceded by its EventIndex so the loader can create the matching
                // type before it reads the event's data.
                foreach (EventBase ev in events)
                {
                    int eventIndex = ev.EventIndex;
                    writer.Write(eventIndex);
                    ev.SaveToStream(writer);
                }
                layer.CurrentRow["Events"] = output.ToArray();
                layer.CurrentRow.SaveDBColumnsChanges();
            }
            finally
            {
                output.Dispose();
            }
        }

        /// <summary>
        /// Chooses where the bytes go: the enumerator's current item when one is given, or else the
        /// layer's current row through the other overload. The format is the same.
        /// </summary>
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
                    foreach (EventBase ev in events)
                    {
                        int eventIndex = ev.EventIndex;
                        writer.Write(eventIndex);
                        ev.SaveToStream(writer);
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

        /// <summary>
        /// Names a new shape with NewShapePrefix, its public type name and a number one above the
        /// highest number found. Only other live shapes of the same type in the same layer count,
        /// and only if the rest of the name after the prefix parses as an int. Example: Text1,
        /// Text4 and TextX give Text5. With no match the number is 1.
        /// </summary>
        public static void Cad_AfterInsertShape(object sender, ShapeEventArgs e)
        {
            BaseShape shape = e.Layer.LoadShape(e.Oid);
            if (shape != null)
            {
                string publicName = MediaDrawUtils.GetShapePublicName(shape.GetType());
                string namePrefix = MediaDrawUtils.NewShapePrefix + publicName;
                // Any filter is cancelled before scanning so that every row of the layer is seen.
                e.Layer.CancelFilter();
                e.Layer.First();
                int highestNumber = 0;
                while (!e.Layer.Eof())
                {
                    int number;
                    if ((e.Layer.CurrentRow.Oid == e.Oid) || e.Layer.CurrentRow.IsDeleted)
                    {
                        e.Layer.Next();
                        continue;
                    }
                    BaseShape other = e.Layer.CurrentRow.LoadShape();
                    // Prefix matching ignores case. Because highestNumber starts at 0, a negative
                    // suffix never lowers the result.
                    if (other.GetType().Equals(shape.GetType()) && (other.Name.StartsWith(namePrefix, StringComparison.CurrentCultureIgnoreCase) && ((other.Name.Length > namePrefix.Length) && int.TryParse(other.Name.Substring(namePrefix.Length), out number))))
                    {
                        highestNumber = Math.Max(highestNumber, number);
                    }
                    e.Layer.Next();
                }
                e.Layer.CancelFilter();
                shape.Name = MediaDrawUtils.NewShapePrefix + string.Format("{0}{1}", publicName, ++highestNumber);
                List<EventBase> events = new List<EventBase>();
                // The name is written before Go moves the cursor, because SaveShapeEvents writes
                // to whatever row is current.
                e.Layer.UpdateShape(e.Oid, shape);
                // Layers without an Events column keep the new name but get no stored event list.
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

        /// <summary>
        /// Reads the base data, an Int16 version and the canvas map data. Then it reads an Int32
        /// layer count and, for each layer, a name flag byte, the name if the flag is non-zero, and
        /// the layer's data. The old canvas is closed, unhooked and disposed first. Layers are
        /// added before DoOpen opens the canvas.
        /// </summary>
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            short version = reader.ReadInt16();
            if (this._Cad != null)
            {
                this._Cad.Close();
                // Removing a new delegate for the same static method detaches the one added
                // earlier, because delegates compare by method and target.
                this._Cad.AfterInsertShape -= new ShapeEventHandler(Cad_AfterInsertShape);
                this._Cad.Dispose();
                this._Cad = null;
            }
            this._Cad = new MemoryCad();
            this._Cad.MapData.LoadFromStream(reader);
            int layerCount = reader.ReadInt32();
            for (int i = 0; i < layerCount; i++)
            {
                // Layers saved without a name are read and dropped.
                string layerName = (reader.ReadByte() == 0) ? string.Empty : reader.ReadString();
                MemoryLayer layer = new MemoryLayer();
                layer.LoadFromStream(reader);
                if (!string.IsNullOrEmpty(layerName))
                {
                    this._Cad.MemoryLayers.Add(layerName, layer);
                }
            }
            this._Cad.DoOpen();
            this._Cad.AfterInsertShape += new ShapeEventHandler(Cad_AfterInsertShape);
            // Only version 101 streams carry the trailing clipping-shape name; for any other
            // version the new canvas keeps its default ClippingShape.
            if (version == 101)
            {
                this._Cad.ClippingShape = (reader.ReadByte() == 0) ? string.Empty : reader.ReadString();
            }
        }

        /// <summary>
        /// Writes the base data, version 101, the map data and the layers in the format
        /// LoadFromStream reads. Because the version is always 101, the clipping-shape trailer is
        /// always written. UpdateDataTables runs first so the map data reflects the current tables.
        /// </summary>
        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            short version = 101;
            writer.Write(version);
            this._Cad.UpdateDataTables();
            this._Cad.MapData.SaveToStream(writer);
            int count = this._Cad.MemoryLayers.Count;
            writer.Write(count);
            byte hasName;
            // Layers are written in the canvas's layer order. Only layers found in MemoryLayers
            // under their name are written, each under its header name.
            foreach (Layer layer in this._Cad.Layers)
            {
                MemoryLayer memoryLayer;
                if (this._Cad.MemoryLayers.TryGetValue(layer.Name, out memoryLayer))
                {
                    hasName = !string.IsNullOrEmpty(memoryLayer.Header.Name) ? ((byte) 1) : ((byte) 0);
                    writer.Write(hasName);
                    if (hasName != 0)
                    {
                        writer.Write(memoryLayer.Header.Name);
                    }
                    memoryLayer.SaveToStream(writer);
                }
            }
            hasName = !string.IsNullOrEmpty(this._Cad.ClippingShape) ? ((byte) 1) : ((byte) 0);
            writer.Write(hasName);
            if (hasName != 0)
            {
                writer.Write(this._Cad.ClippingShape);
            }
        }

        /// <summary>
        /// Converts absolute time to clip time and renders the canvas into graphics. Example: tsabs
        /// 7.5 s with TrackStart 5 s renders at 2.5 s. The shared image table is cleared before and
        /// after, so the GIF images AnimateCad stores in it last only for this one sample.
        /// </summary>
        public override void BlendImageAtSampleTime(TracksSource source, VideoTimeline.TracksCore.Track track, int trackno, Grapher grapher, Graphics graphics, TimeSpan tsabs, BaseTrackItem overlap, bool forceFull, ref Bitmap bitmap)
        {
            TimeSpan trackts = tsabs - base.TrackStart;
            Globals.Preferences.Images.Clear();
            this.AnimateCad(trackno, source, this.Cad, grapher, trackts, graphics, false, ref bitmap);
            Globals.Preferences.Images.Clear();
        }

        /// <summary>
        /// For each open, visible layer and each live shape it loads the shape, picks a GIF frame,
        /// loads and runs the shape's events, and applies its clip. Then it draws the shape, or
        /// recurses into a nested animator shape. With embedded true, plain shapes are not drawn by
        /// this call, but their events still run and nested animators still recurse.
        /// </summary>
        private void AnimateCad(int trackno, TracksSource source, MemoryCad cad, Grapher grapher, TimeSpan trackts, Graphics graphics, bool embedded, ref Bitmap bitmap)
        {
            bool draw;
            bool imageOwned = false;
            Image image;
            int gifShapeIndex = Globals.GetShapeIndex(typeof(MediaAnimatedGifShape));
            Globals.GetShapeIndex(typeof(MediaTextExShape));
            Globals.GetShapeIndex(typeof(MediaImageShape));
            int animatorShapeIndex = Globals.GetShapeIndex(typeof(MediaAnimatorShape));
            RectReal wnd = grapher.CurrentParams.VisualWindow;
            // A closed canvas or an empty visual window draws nothing and runs no paint hooks.
            if (cad.IsOpened && !wnd.IsEmpty())
            {
                bool cadBeforePaintShape = cad.OnIsBeforePaintShape();
                bool cadAfterPaintShape = cad.OnIsAfterPaintShape();
                cad.OnBeforePaintLayers(wnd, graphics, grapher);
                // One reusable instance per registered shape type, indexed by ShapeIndex. Each row
                // of the same type reloads into that instance, so a reference to it stays valid
                // only until the next row of that type.
                BaseShape[] shapeArray = new BaseShape[Globals.RegisteredShapes.Count];
                for (int i = 0; i < cad.Layers.Count; i++)
                {
                    int shapeIndex;
                    Layer layer = cad.Layers[i];
                    if (layer.IsOpened && layer.Visible)
                    {
                        if (layer.OnIsBeforePaintLayer())
                        {
                            draw = true;
                            // A before-paint-layer handler can clear draw to skip the whole layer;
                            // its after-paint-layer hook is then not called either.
                            layer.OnBeforePaintLayer(grapher, graphics, wnd, ref draw);
                            if (!draw)
                            {
                                continue;
                            }
                        }
                        bool layerBeforePaintShape = layer.OnIsBeforePaintShape();
                        bool layerAfterPaintShape = layer.OnIsAfterPaintShape();
                        IShapeEnumerator enumerator = layer.GetEnumerator();
                        enumerator.Reset();
                        while (enumerator.MoveNext())
                        {
                            if (!enumerator.IsDeleted)
                            {
                                int oid = enumerator.Oid;
                                shapeIndex = enumerator.ShapeIndex;
                                if (shapeArray[shapeIndex] == null)
                                {
                                    shapeArray[shapeIndex] = Globals.CreateShape(shapeIndex, enumerator.NumPoints);
                                }
                                BaseShape shape = shapeArray[shapeIndex];
                                enumerator.LoadShape(shape);
                                MediaAnimatedGifShape gif = null;
                                Guid[] frameDimensionsList;
                                if (shapeIndex == gifShapeIndex)
                                {
                                    gif = (MediaAnimatedGifShape) shape;
                                    // A GIF whose image cannot be obtained is skipped entirely:
                                    // its events do not run, it is not drawn, and no paint hooks
                                    // fire for it.
                                    gif.Image = Globals.Preferences.GetImage(gif.ImageName, out imageOwned);
                                    if (gif.Image == null)
                                    {
                                        continue;
                                    }
                                    frameDimensionsList = gif.Image.FrameDimensionsList;
                                    int dimensionCount = frameDimensionsList.Length;
                                    int frameCount = 0;
                                    bool animated = false;
                                    // The image counts as animated only if it has a Time frame
                                    // dimension with more than one frame.
                                    for (int j = 0; j < dimensionCount; j++)
                                    {
                                        if (frameDimensionsList[j].Equals(System.Drawing.Imaging.FrameDimension.Time.Guid))
                                        {
                                            frameCount = gif.Image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time);
                                            if (frameCount > 1)
                                            {
                                                animated = true;
                                            }
                                        }
                                    }
                                    if (animated)
                                    {
                                        int delay;
                                        try
                                        {
                                            PropertyItem propertyItem = gif.Image.GetPropertyItem(0x5100);
                                            // The first two bytes of the property value are read
                                            // as a little-endian number and multiplied by 10 to
                                            // give a delay in milliseconds. Example: bytes 5 and 0
                                            // give 50 ms. A zero result falls back to 200 ms.
                                            delay = (propertyItem.Value[0] + (propertyItem.Value[1] * 0x100)) * 10;
                                            if (delay == 0)
                                            {
                                                delay = 200;
                                            }
                                            TimeSpan ts = TimeSpan.FromMilliseconds(delay);
                                            // The frame is the clip time divided by the delay,
                                            // rounded, wrapped by the frame count. Example: 1230
                                            // ms with a 100 ms delay and 8 frames gives
                                            // round(12.3) = 12, and 12 mod 8 = 4.
                                            int frame = ((int) Math.Round(trackts.TotalMilliseconds / ts.TotalMilliseconds)) % frameCount;
                                            gif.Image.SelectActiveFrame(FrameDimension.Time, frame);
                                            // Only the first image seen under each name is stored
                                            // in the shared table for this sample.
                                            if (!Globals.Preferences.Images.TryGetValue(gif.ImageName, out image))
                                            {
                                                Globals.Preferences.Images.Add(gif.ImageName, gif.Image);
                                            }
                                        }
                                        catch
                                        {
                                            delay = 200;
                                        }
                                    }
                                }
                                // Events are deserialized afresh for every shape on every frame,
                                // so state kept only inside an event object does not carry over
                                // between frames.
                                List<EventBase> events = LoadShapeEvents(layer, enumerator);
                                // During sequential playback, particle events are swapped for
                                // cached instances, so the same particle objects are reused from
                                // frame to frame. The key joins layer name, oid, track number and
                                // clip start and end in ms. Cached objects are used only when the
                                // list lengths match, and only at positions where both lists hold
                                // a particle event.
                                if (TimelineGlobals.PlayingSequentially)
                                {
                                    List<EventBase> cachedEvents;
                                    Dictionary<string, List<EventBase>> cachedParticleEvents = TimelineGlobals.CachedParticleEvents;
                                    string key = $"{layer.Name}|{oid}|{trackno}|{base.TrackStart.TotalMilliseconds}|{base.TrackEnd.TotalMilliseconds}";
                                    if (cachedParticleEvents.TryGetValue(key, out cachedEvents) && (cachedEvents.Count == events.Count))
                                    {
                                        for (int k = 0; k < events.Count; k++)
                                        {
                                            if ((events[k] is EventBaseParticles) && (cachedEvents[k] is EventBaseParticles))
                                            {
                                                events[k] = cachedEvents[k];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (EventBase ev in events)
                                        {
                                            if (ev is EventBaseParticles)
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
                                foreach (EventBase ev in events)
                                {
                                    // Once an event has moved the shape to another layer, the
                                    // rest of them run there.
                                    if (ev.Enabled && layer.LoadShape(oid) != null)
                                    {
                                        // Every enabled event is started and then animated at clip
                                        // time on every frame, in stored order. Later events
                                        // therefore see the changes made by earlier ones.
                                        ev.Start(source, this, grapher, bitmap);
                                        ev.AnimateAt(trackts, graphics);
                                    }
                                }
                                // The reused instance is reloaded from the enumerator's row after
                                // the events, before the video time and visibility are set.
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
                                draw = live != null && (!(live is IMediaShape) || ((IMediaShape)live).Visible);
                                // The canvas hook runs before the layer hook, and either can clear
                                // draw.
                                if (cadBeforePaintShape)
                                {
                                    cad.OnBeforePaintShape(layer, oid, shape, grapher, graphics, wnd, ShapeDrawMode.Normal, ref draw);
                                }
                                if (layerBeforePaintShape)
                                {
                                    layer.OnBeforePaintShape(layer, oid, shape, grapher, graphics, wnd, ShapeDrawMode.Normal, ref draw);
                                }
                                // A shape that is not drawn gets its graphics state restored and
                                // skips the after-paint hooks.
                                if (!draw)
                                {
                                    graphics.Restore(state);
                                    continue;
                                }
                                Region clip = null;
                                GraphicsPath path = null;
                                // The clipping guide is looked up by name for every shape. A
                                // polygon guide clips to its points in pixels and an ellipse guide
                                // to its bounds; any other shape type, or a name that is not
                                // found, gives no guide clip.
                                if (!string.IsNullOrEmpty(cad.ClippingShape))
                                {
                                    Layer clipLayer;
                                    int clipOid;
                                    BaseShape clipShape = cad.FindShapeByName(cad.ClippingShape, out clipLayer, out clipOid);
                                    if (clipShape != null)
                                    {
                                        if (!(clipShape is MediaPolygonGuideShape))
                                        {
                                            if (clipShape is MediaEllipseGuideShape)
                                            {
                                                path = new GraphicsPath();
                                                Rectangle ellipseRectangle = grapher.RealToRect(clipShape.Bounds);
                                                path.AddEllipse(ellipseRectangle);
                                                clip = new Region(path);
                                            }
                                        }
                                        else
                                        {
                                            path = new GraphicsPath();
                                            List<PointF> points = new List<PointF>();
                                            foreach (PointReal point in clipShape.Points)
                                            {
                                                points.Add(grapher.RealToPointF(point));
                                            }
                                            path.AddPolygon(points.ToArray());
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
                                // A nested animator shape gets its own grapher that maps movie
                                // coordinates (0 to MovieWidth, 0 to MovieHeight) into its pixel
                                // rectangle. Example: 800×600 movie units shown in a 400×300
                                // rectangle are scaled by one half.
                                if (shapeIndex == animatorShapeIndex)
                                {
                                    MediaAnimatorShape animator = (MediaAnimatorShape) shape;
                                    if (animator.Bounds.IsEmpty())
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
                                    Rectangle rect = grapher.RealToRect(animator.Bounds);
                                    Grapher g = new Grapher(graphics.DpiX, graphics.DpiY);
                                    g.SetViewPort(rect);
                                    g.PreserveAspectRatio = animator.PreserveAspectRatio;
                                    g.SetWindow(0.0, animator.MovieWidth, 0.0, animator.MovieHeight);
                                    // The time-bound before-paint handler is attached to the
                                    // nested canvas only while this shape is processed, and
                                    // removed afterwards.
                                    BeforePaintShapeEventHandler method = TracksSource.GetBeforePaintShapeDelegate(trackts);
                                    animator.Cad.BeforePaintShape += method;
                                    Region innerClip = null;
                                    GraphicsPath innerPath = null;
                                    if (!string.IsNullOrEmpty(animator.Cad.ClippingShape))
                                    {
                                        Layer innerClipLayer;
                                        int innerClipOid;
                                        // Nested canvases clip only to polygon guides; any other
                                        // guide shape leaves innerClip null.
                                        BaseShape innerClipShape = animator.Cad.Layers.DataSource.FindShapeByName(animator.Cad.ClippingShape, out innerClipLayer, out innerClipOid);
                                        if ((innerClipShape != null) && (innerClipShape is MediaPolygonGuideShape))
                                        {
                                            innerPath = new GraphicsPath();
                                            List<PointF> innerPoints = new List<PointF>();
                                            foreach (PointReal point in innerClipShape.Points)
                                            {
                                                innerPoints.Add(g.RealToPointF(point));
                                            }
                                            innerPath.AddPolygon(innerPoints.ToArray());
                                            innerClip = new Region(innerPath);
                                        }
                                    }
                                    // The inner polygon replaces the whole current clip, including
                                    // the guide clip and any clip the events set, while the nested
                                    // canvas is processed.
                                    if (innerClip != null)
                                    {
                                        if (clip != null)
                                        {
                                            graphics.ResetClip();
                                        }
                                        graphics.SetClip(innerClip, CombineMode.Replace);
                                    }
                                    // The recursion runs the nested canvas's events with the
                                    // nested grapher and embedded set to true, so its plain shapes
                                    // are not drawn by that call. animator.Draw is then given the
                                    // nested grapher through MyGrapher.
                                    this.AnimateCad(trackno, source, animator.Cad, g, trackts, graphics, true, ref bitmap);
                                    animator.MyGrapher = g;
                                    animator.Draw(grapher, ref bitmap, graphics, wnd, innerClip, ShapeDrawMode.Normal);
                                    // After the nested canvas, only the outer guide clip is put
                                    // back. Restore(state) below then returns the graphics to how
                                    // it was before this shape's events ran.
                                    if (innerClip != null)
                                    {
                                        graphics.ResetClip();
                                        if (clip != null)
                                        {
                                            graphics.SetClip(clip, CombineMode.Replace);
                                        }
                                        innerClip.Dispose();
                                        innerPath.Dispose();
                                    }
                                    animator.Cad.BeforePaintShape -= method;
                                }
                                else if (!embedded)
                                {
                                    shape.Draw(grapher, ref bitmap, graphics, wnd, clip, ShapeDrawMode.Normal);
                                }
                                // State is restored before the guide region and path are disposed
                                // and before the after-paint hooks run, so the hooks see the
                                // graphics without this shape's clip.
                                graphics.Restore(state);
                                if (clip != null)
                                {
                                    clip.Dispose();
                                    path.Dispose();
                                }
                                if (cadAfterPaintShape)
                                {
                                    cad.OnAfterPaintShape(layer, oid, shape, grapher, graphics, wnd, ShapeDrawMode.Normal);
                                }
                                if (layerAfterPaintShape)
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
                // Pairs with OnBeforePaintLayers and runs once after all layers, even when every
                // layer was skipped.
                cad.OnAfterPaintLayers(wnd, graphics, grapher);
            }
        }
    }
}
