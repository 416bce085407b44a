/*
 * Static helpers behind the draw editor's commands. They rename shapes and strip event references
 * to a shape, fill pickers with shape labels, and turn text, selections and shape kinds into other
 * shapes. They also clip polygons, copy shapes between layers, and read or write brush-style
 * files. Many of them work through the shared MapContext.Current, whose DrawEditorControl, Cad and
 * TracksSource hold the document, selection and view, so these must be set before those helpers
 * run. Whole-document scans walk each layer's IShapeEnumerator, calling Reset before MoveNext and
 * skipping rows flagged IsDeleted, and address a shape as a layer plus an oid. The label built
 * from Strings.Selected_Object__0_when_Layer__1 links the pickers to RemoveShapeReferences, which
 * matches events against that same text.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;


using System.Runtime.InteropServices;

using Icm.MediaGis.WinForms;
using Icm.MediaGis.Core;


using VideoTimeline;
using VideoTimeline.Engine;
using VideoTimeline.MediaDraw.Shapes;
using DevExpress.XtraEditors;
using Animator.MediaDrawEditor.Actions;
using Animator.MediaDrawEditor.Miscel;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.TrackItems;


using FrameStyle = Icm.MediaGis.WinForms.FrameStyle;

namespace Animator.MediaDrawEditor.Support
{
    /// <summary>
    /// Holds no instance state: its members are constants, P/Invoke declarations, static methods
    /// and one nested struct, so none of them needs an instance to work.
    /// </summary>
    internal class ShapeEditorHelpers 
    {
    
        /// <summary>
        /// Win32 window-style flags: WsChild carries the WS_CHILD bit value, and WsNone sets no
        /// style bits at all.
        /// </summary>
        public const int WsChild = 0x40000000;
        public const int WsNone = 0;
        /// <summary>
        /// Wraps user32 SetParent, which moves the window whose handle is child under the window
        /// newParent.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetParent")]
        public static extern int SetParent(IntPtr child, IntPtr newParent);
        /// <summary>
        /// Wraps gdi32 CreateDIBSection: on success it returns a bitmap handle and writes a pointer
        /// to the bitmap's pixel memory into bits. That handle has to be released with
        /// DeleteObject. bmi is marshaled by reference as input, so the BitmapInfoHeader layout
        /// below must match the native header byte for byte.
        /// </summary>
        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr CreateDIBSection(IntPtr hdc,
            [In] ref BitmapInfoHeader bmi, uint usage,
            ref IntPtr bits, IntPtr hSection, uint offset);
        
       
        /// <summary>
        /// Releases a GDI object handle, such as a bitmap created by CreateDIBSection, and reports
        /// success as a bool.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
       

        /// <summary>
        /// Renames the shape called oldName to newName across all layers of the document, comparing
        /// names without regard to case. It throws ArgumentException, before anything is changed,
        /// when any live shape already carries newName.
        /// </summary>
        public static void RenameShape(Cad drawDocument, string oldName, string newName)
        {
            // Case-insensitive comparison: names that differ only in case, such as "Box" and
            // "BOX", count as equal, so such a rename returns without changing anything.
            if (String.Compare(oldName, newName, true) == 0)
            {
                return;
            }
            // First pass: checks every live shape in every layer for newName. It runs before any
            // write, so a throw leaves the document untouched.
            foreach (Layer layer in drawDocument.Layers)
            {

                IShapeEnumerator iShapeEnumerator = layer.GetEnumerator();
                iShapeEnumerator.Reset();

                while (iShapeEnumerator.MoveNext())
                {
                    if (!iShapeEnumerator.IsDeleted)
                    {
                        BaseShape currentShape = iShapeEnumerator.LoadShape();

                     

                        if (String.Compare(currentShape.Name, newName, true) == 0)
                        {
                            throw new ArgumentException(String.Format(Strings.Name__0__already_exists, newName));
                        }
                    }
                }
            }

            // Second pass locates the shape to rename. The loop does not stop at a match, so if
            // several live shapes share oldName only the last one met is renamed. With no match
            // containerLayer stays null and the method ends quietly.
            Layer containerLayer = null;
            int containerOid = -1;
            foreach (Layer layer in drawDocument.Layers)
            {

                IShapeEnumerator iShapeEnumerator = layer.GetEnumerator();
                iShapeEnumerator.Reset();

                while (iShapeEnumerator.MoveNext())
                {
                    if (!iShapeEnumerator.IsDeleted)
                    {
                        BaseShape currentShape = iShapeEnumerator.LoadShape();
                        if (String.Compare(currentShape.Name, oldName, true) == 0)
                        {
                            containerLayer = layer;
                            containerOid = iShapeEnumerator.Oid;
                        }
                    }
                }
            }
            if (containerLayer != null)
            {
                // The shape is reloaded by its oid and written back with UpdateShape, so the new
                // name is stored in the layer.
                BaseShape shape = containerLayer.LoadShape(containerOid);
                shape.Name = newName;

                containerLayer.UpdateShape(containerOid, shape);
            }
        }

        /// <summary>
        /// Deletes from every other shape's event list each event that refers to the shape at layer
        /// and oid. The shape is identified by the same display text the pickers show, built from
        /// its name and its layer's name, so the call is useful only while LoadShape can still
        /// return the shape. When it returns null nothing is changed.
        /// </summary>
        public static void RemoveShapeReferences(VideoTimeline.MemCad.MemoryCad drawDocument, Layer layer, int oid)
        {
            BaseShape shape = layer.LoadShape(oid);
            if (shape == null) return;
            string referenceString = string.Format(Strings.Selected_Object__0_when_Layer__1, shape.Name, layer.Name);

            foreach (Layer curLayer in drawDocument.Layers)
            {
                IShapeEnumerator iShapeEnumerator = curLayer.GetEnumerator();
                iShapeEnumerator.Reset();

                while (iShapeEnumerator.MoveNext())
                {
                    if (!iShapeEnumerator.IsDeleted)
                    {
                        // Skips the target shape itself, so events stored on the shape being
                        // dropped are left alone.
                        if (curLayer != layer || iShapeEnumerator.Oid != oid)
                        {
                            List<EventBase> eventsList = AnimatorTrackItem.LoadShapeEvents(curLayer, iShapeEnumerator);
                            bool changed = false;
                            // Walks backwards so RemoveAt does not shift entries still to be
                            // checked. With matches at 1 and 3, index 3 is removed first and index
                            // 1 still points at the right event.
                            for (int i = eventsList.Count - 1; i >= 0; i--)
                            {
                                EventBase eventBase = eventsList[i];
                                if (eventBase.HasReference(referenceString))
                                {
                                    eventsList.RemoveAt(i);
                                    changed = true;
                                }
                            }
                            // Events are written back only when at least one was removed, so
                            // unchanged shapes are not saved again.
                            if (changed)
                            {
                                AnimatorTrackItem.SaveShapeEvents(curLayer, eventsList, iShapeEnumerator);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Appends one label per live shape, layer by layer, to the combo box's items without
        /// clearing what is already there. GetType().Equals tests the exact runtime type, so only
        /// shapes whose type is exactly MediaAnimationPathShape are left out; types derived from it
        /// are still listed. CancelFilter is called on each layer after its scan.
        /// </summary>
        public static void FillShapeComboBox(DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit)
        {
            foreach (Layer layer in MapContext.Current.Cad.Layers)
            {
                IShapeEnumerator iShapeEnumerator = layer.GetEnumerator();
                iShapeEnumerator.Reset();

                while (iShapeEnumerator.MoveNext())
                {
                    if (!iShapeEnumerator.IsDeleted)
                    {
                        BaseShape currentShape = iShapeEnumerator.LoadShape();
                        if (!currentShape.GetType().Equals(typeof(MediaAnimationPathShape)))
                        {
                            {
                                // RemoveShapeReferences searches events for this same label
                                // format, so changing the format here breaks that match.
                                comboBoxEdit.Properties.Items.Add(String.Format(Strings.Selected_Object__0_when_Layer__1, currentShape.Name, layer.Name));
                            }
                        }
                    }

                }
                layer.CancelFilter();
            }

        }

        /// <summary>
        /// Same walk, filter and label as FillShapeComboBox, but the labels are added to a list
        /// box's items.
        /// </summary>
        public static void FillShapeListBox(DevExpress.XtraEditors.ListBoxControl listBoxControl)
        {
            foreach (Layer layer in MapContext.Current.Cad.Layers)
            {
                IShapeEnumerator iShapeEnumerator = layer.GetEnumerator();
                iShapeEnumerator.Reset();

                while (iShapeEnumerator.MoveNext())
                {
                    if (!iShapeEnumerator.IsDeleted)
                    {
                        BaseShape currentShape = iShapeEnumerator.LoadShape();
                        if (!currentShape.GetType().Equals(typeof(MediaAnimationPathShape)))
                        {
                            {
                                listBoxControl.Items.Add(String.Format(Strings.Selected_Object__0_when_Layer__1, currentShape.Name, layer.Name));
                            }
                        }
                    }

                }
                layer.CancelFilter();
            }

        }


        /// <summary>
        /// Turns the single selected text shape into polygons, one per closed contour of its glyph
        /// outlines, and adds them to the current layer. The text shape itself is kept.
        /// </summary>
        public static void ConvertTextToPolygons()
        {
            // Both checks show the same message: the first rejects an empty selection, the second
            // any count of selected objects other than one.
            if (MapContext.Current.DrawEditorControl.Selection.Count == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Select_Only_One_Object_to_Contour);
                return;
            }
            if (MapContext.Current.DrawEditorControl.Selection.SelectedCount != 1)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Select_Only_One_Object_to_Contour);
                return;
            }

            // With exactly one object selected, the first selection entry's first oid is that
            // object.
            BaseShape baseShape = MapContext.Current.DrawEditorControl.Selection[0].Layer.LoadShape(MapContext.Current.DrawEditorControl.Selection[0].SelectedOids[0]);
            if (!baseShape.GetType().Equals(typeof(MediaTextExShape)))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Only_Text_objects_allowed);
                return;
            }
            DataSource dataSource = MapContext.Current.DrawEditorControl.DataSource;

            // The new polygons go to the current layer, so the method stops when no current layer
            // is named.
            if (String.IsNullOrEmpty(dataSource.CurrentLayerName))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Write_to_one_Layer_First);
                return;
            }
            // The previous cursor is saved here and restored in finally, so an exception still
            // ends the wait cursor.
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                MediaTextExShape mediaTextShape = baseShape as MediaTextExShape;
                // The Font only supplies the family and style. AddString below takes an em size of
                // 120 directly, so the outline scale does not depend on the font size given here
                // or on the text shape's own size.
                using (Font font = new Font(mediaTextShape.FontStyle.Name, 100, mediaTextShape.FontStyle.Style))
                {
                    using (Graphics g = Graphics.FromImage(MapContext.Current.DrawEditorControl.DoubleBuffer))
                    {
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            path.AddString(mediaTextShape.Text, font.FontFamily, (int)font.Style, 120f, new Point(1, 1), null);


                            // The outline is drawn in black onto the editor's DoubleBuffer bitmap
                            // through g.
                            g.DrawPath(Pens.Black, path);

                            // Flatten turns the glyph curves into straight segments, so the walk
                            // below only has to handle Start and Line points.
                            path.Flatten();
                            Vector pointRealCollection = new Vector(500);
                            ShapeList shapeList = new ShapeList();

                            // First pass: finds the outline's lowest and highest Y, which the flip
                            // in the next loop uses.
                            int minY = int.MaxValue;
                            int maxY = -int.MaxValue;
                            for (int idx = 0; idx < path.PathPoints.Length; idx++)
                            {
                                minY = Math.Min(minY, (int)path.PathPoints[idx].Y);
                                maxY = Math.Max(maxY, (int)path.PathPoints[idx].Y);
                            }

                            // Second pass: splits the flattened path into figures. Each Start
                            // point closes the figure collected so far and begins a new one, and
                            // Line points extend it. Every contour, inner ones such as the hole of
                            // an "o" included, becomes a separate polygon.
                            for (int idx = 0; idx < path.PathPoints.Length; idx++)
                            {
                                // Masking with PathTypeMask drops the flag bits, such as
                                // CloseSubpath, so that only the kind of point is compared.
                                int pathType = path.PathTypes[idx] & (int)PathPointType.PathTypeMask;
                                switch (pathType)
                                {
                                    case (int)PathPointType.Start:  // MoveTo
                                        // Figures with two or fewer points cannot enclose an area
                                        // and are dropped. The baseShape variable is reused to
                                        // hold each new polygon.
                                        if (pointRealCollection.Count > 2)
                                        {
                                            baseShape = new MediaPolygonShape(pointRealCollection.Count);
                                            baseShape.Points.CopyFrom(pointRealCollection);
                                            shapeList.Add(baseShape);
                                        }
                                        pointRealCollection.Clear();
                                        // The expression reduces to maxY - Y, which mirrors the
                                        // outline vertically inside its own height. For example,
                                        // with maxY = 140, a point at Y = 20 becomes 120.
                                        pointRealCollection.Add(path.PathPoints[idx].X, minY + (maxY - minY) - path.PathPoints[idx].Y);
                                        break;

                                    case (int)PathPointType.Line:  // LineTo
                                        pointRealCollection.Add(path.PathPoints[idx].X, minY + (maxY - minY) - path.PathPoints[idx].Y);
                                        break;
                                    case 2:
                                        break;
                                    // Bezier points add nothing here, because the figures rely on
                                    // Flatten having replaced the curves.
                                    case (int)PathPointType.Bezier:  // Bezier
                                        break;
                                }
                            }
                            // The last figure has no Start point after it to close it, so it is
                            // flushed here.
                            if (pointRealCollection.Count > 2)
                            {
                                baseShape = new MediaPolygonShape(pointRealCollection.Count);
                                baseShape.Points.CopyFrom(pointRealCollection);
                                shapeList.Add(baseShape);
                            }
                            // Shapes are added only after the whole path has been parsed; each one
                            // goes to the current layer through the editor.
                            foreach (BaseShape containedShape in shapeList)
                            {
                                MapContext.Current.DrawEditorControl.AddShape(dataSource.CurrentLayerName, containedShape);
                            }
                        }

                    }
                }
                MapContext.Current.DrawEditorControl.Repaint();
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Copies the control's current view to the clipboard as a vector metafile. The metafile is
        /// recorded against the control's device context and sized to the control. The shapes in
        /// the current VisualWindow are then painted into it with the control's own Grapher, data
        /// source and selection.
        /// </summary>
        public static void CopyMapToClipboard(BaseMapControl baseMapControl)
        {
            Metafile metafile = null;
            using (Graphics graphics = baseMapControl.CreateGraphics())
            {
                // GetHdc locks the Graphics object until ReleaseHdc is called, so no drawing may
                // go through graphics in between.
                IntPtr hdc = graphics.GetHdc();
                using (metafile = new Metafile(hdc, new Rectangle(0, 0, baseMapControl.Width, baseMapControl.Height)))
                {
                    using (Graphics g = Graphics.FromImage(metafile))
                    {
                        RectReal visualWindow = baseMapControl.Grapher.CurrentParams.VisualWindow;
                        baseMapControl.GraphicMaster.PaintShapes(visualWindow, baseMapControl.DataSource, g, baseMapControl.Grapher, baseMapControl.Selection, PrintMode.None, null);
                    }

                    // Passing true asks that the data stay on the clipboard after the application
                    // exits.
                    Clipboard.SetDataObject(metafile, true);
                }

                graphics.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Looks the key up in the shared ResourceManager for the UI culture of the calling thread.
        /// A key that is not found yields null rather than an exception.
        /// </summary>
        public static string GetLocalizedText(String key)
        {
            return MapContext.ResourceManager.GetString(key, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Walks up the Parent chain. It returns the control itself if it is a Form, and null when
        /// control is null or no ancestor is a Form; casting null is allowed.
        /// </summary>
        public static Form FindParentForm(Control control)
        {

            Control currentParent = control;
            while (!(currentParent is Form) && currentParent != null)
            {
                currentParent = currentParent.Parent;
            }
            return (Form)currentParent;
        }

        /// <summary>
        /// Cancels pending asynchronous repaints before clearing the TracksSource, then clears the
        /// selection of every map control attached to it.
        /// </summary>
        internal static void ClearAllSelections()
        {
            MapContext.Current.TracksSource.RepaintAsyncCancelAll();
            MapContext.Current.TracksSource.Clear();
            for (int idx = 0; idx < MapContext.Current.TracksSource.MapControls.Count; idx++)
            {
                MapContext.Current.TracksSource.MapControls[idx].MapControl.Selection.Clear();
            }
        }

        /// <summary>
        /// Sets a new document's defaults: a window-colored background, a 10 by 10 grid with 5 by 5
        /// snap, relative coordinates in pixels, no grid offset and invalid bounds. It then adds
        /// one layer with a single byte-array column and makes that layer current.
        /// </summary>
        internal static void InitializeDataSource(Cad drawDocument)
        {
            drawDocument.MapControlColor = Color.FromKnownColor(KnownColor.Window);
            drawDocument.GridSeparation = new PointReal(10.0, 10.0);
            drawDocument.GridSnap = new PointReal(5.0, 5.0);
            drawDocument.CoordSystem = CoordSystem.Relative;
            drawDocument.CoordUnits = CoordUnits.Pixels;
            drawDocument.GridOffset = new PointReal(0, 0);
            drawDocument.Bounds = RectReal.Invalid;

            drawDocument.AerialViewLayerName = String.Empty;

            DBColumnCollection columns = new DBColumnCollection();
            columns.Add(Strings.Image, typeof(Byte[]), 0);
            drawDocument.AddLayer(Strings.DefaultGroupLayer, columns);
            drawDocument.CurrentLayerName = Strings.DefaultGroupLayer;
        }


        /// <summary>
        /// Sizes the viewport to the control's client area, then sets the window and view to a
        /// rectangle that pads the timeline frame by dX and dY. These are half the leftover space:
        /// a client 800 wide around a frame 640 wide gives dX = 80, so the x values passed are -80
        /// and 720.
        /// </summary>
        public static void FitViewToTimeline(TracksSource tracksSource, BaseMapControl baseMapControl)
        {
            baseMapControl.Grapher.SetViewPort(baseMapControl.ClientSize);

            double dX = (baseMapControl.ClientSize.Width - tracksSource.Width) / 2d;
            double dY = (baseMapControl.ClientSize.Height - tracksSource.Height) / 2d;
            RectReal rect = new RectReal(0 - dX, 0 - dY, tracksSource.Width + dX, tracksSource.Height + dY);
            // The window is set and the view moved to it before a single repaint.
            baseMapControl.Grapher.SetWindow(rect);
            baseMapControl.Grapher.SetViewTo(rect);
            baseMapControl.Repaint();

        }

        /// <summary>
        /// The document caption shows only the file name of the timeline's file, without its
        /// directory. The layer list is rebuilt only when repaintLayers is true.
        /// </summary>
        internal static void UpdateCaptions(bool repaintLayers)
        {
            MapContext.Current.MainForm.ApplicationCaption = Strings.Animator;
            MapContext.Current.MainForm.ApplicationDocumentCaption = Path.GetFileName(MapContext.Current.DrawEditorControl.TimelineRuler.TrackControl.TracksSource.FileName);
            if (repaintLayers)
            {
                MapContext.Current.LayersControl.PopulateLayers();
            }
        }


        /// <summary>
        /// Sizes the form so its client area matches the size of rect, keeping the current border.
        /// Bounds of 816 by 639 around a client of 800 by 600 give a border of 16 by 39, so a 640
        /// by 480 rect makes the form 656 by 519. The location of rect is ignored.
        /// </summary>
        internal static void ResizeFormToClient(Form form, Rectangle rect)
        {
            Rectangle clientRect = form.ClientRectangle;
            int borderWidth = form.Bounds.Width - clientRect.Width;
            int borderHeight = form.Bounds.Height - clientRect.Height;

            form.Width = rect.Width + borderWidth;
            form.Height = rect.Height + borderHeight;
        }

        /// <summary>
        /// Does nothing without a draw editor; otherwise it opens the layer-filter dialog.
        /// </summary>
        internal static void ShowLayerFilterDialog()
        {
            if (MapContext.Current.DrawEditorControl == null)
            {
                return;
            }
            GlobalEditors.Frm_SelectLayerFilter frm_SelectLayerFilter = new GlobalEditors.Frm_SelectLayerFilter();
            frm_SelectLayerFilter.EnterDialog();
        }

        /// <summary>
        /// Copies the selected shapes of every visible layer other than the chosen one into a layer
        /// the user picks, along with column values of the same name. The source shapes stay where
        /// they are. Nothing happens without a selection or when the dialog returns no layer.
        /// </summary>
        internal static void CopySelectedToLayer()
        {

            BaseMapControl baseMapControl = MapContext.Current.DrawEditorControl;
            if (baseMapControl == null || baseMapControl.Selection.Count == 0)
            {
                return;
            }

            Layer destLayer = Animator.MediaDrawEditor.Miscel.Frm_LayerSelect.GetLayerFromDialog(baseMapControl.DataSource, null);
            if (destLayer == null)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {

                // One reusable shape per registered shape type, indexed by shape index. Each row
                // is loaded into the instance for its type instead of a freshly made shape.
                BaseShape[] cloneShapes = new BaseShape[Globals.RegisteredShapes.Count];
                for (int idx = 0; idx < Globals.RegisteredShapes.Count; idx++)
                {
                    cloneShapes[idx] = Globals.CreateShape(idx, 4);                    
                }

                DataSource dataSource = baseMapControl.DataSource;
                for (int layerIndex = 0; layerIndex < dataSource.Layers.Count; layerIndex++)
                {
                    Layer currentLayer = dataSource.Layers[layerIndex];
                    int selectionIndex = baseMapControl.Selection.IndexOf(currentLayer);
                    // IndexOf finds this layer's entry in the selection and gives -1 when nothing
                    // in it is selected. The destination layer is skipped, so its shapes are never
                    // copied onto itself.
                    if (selectionIndex >= 0 && currentLayer != destLayer)
                    {
                        int rowCount = currentLayer.GetRowCount();
                        // Hidden or empty layers are skipped. Progress runs from 1 to the layer's
                        // row count.
                        if (currentLayer.Visible && rowCount != 0)
                        {
                            dataSource.StartProgress(string.Format(Strings.Moving_from_Layer__0, currentLayer.Name),
                                1, rowCount);

                            int current = 0;
                            IShapeEnumerator iShapeEnumerator = currentLayer.GetEnumerator();
                            iShapeEnumerator.Reset();

                            while (iShapeEnumerator.MoveNext())
                            {
                                // The counter also advances on deleted rows, so progress follows
                                // the rows walked rather than the shapes copied.
                                current++;
                                dataSource.UpdateProgress(current);
                                if (!iShapeEnumerator.IsDeleted)
                                {
                                    int oid = iShapeEnumerator.Oid;
                                    int shapeIndex = iShapeEnumerator.ShapeIndex;
                                    BaseShape baseShape = cloneShapes[shapeIndex];
                                    iShapeEnumerator.LoadShape(baseShape);
                                   
                                    if (baseMapControl.Selection[selectionIndex].IsSelected(oid))
                                    {
                                        // Go makes the new row current, which the CurrentRow
                                        // writes below depend on. Columns are matched by name and
                                        // copied only when both layers have one, then saved in one
                                        // call.
                                        int newOid = destLayer.AddShape(baseShape);
                                        destLayer.Go(newOid);
                                        for (int colIdx = 0; colIdx < destLayer.Columns.Count; colIdx++)
                                        {
                                            String columnName = destLayer.Columns[colIdx].ColumnName;
                                            DBColumn sourceColumn = currentLayer.Columns[columnName];
                                            DBColumn destColumn = destLayer.Columns[columnName];

                                            if (sourceColumn != null && destColumn != null)
                                            {
                                                destLayer.CurrentRow[columnName] = iShapeEnumerator[columnName];
                                            }
                                        }
                                        destLayer.CurrentRow.SaveDBColumnsChanges();
                                        destLayer.CancelFilter();
                                    }
                                }
                            }


                            dataSource.EndProgress();
                        }
                    }
                }
            }
            finally
            {
                // The cursor is reset to Default here, not to whatever cursor was in use before.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Starts interactive entry of a polyline. It returns when CanStartCommand refuses, or when
        /// MapContext.AddPolyShapeForm is already set with a ShapeType that IsAssignableFrom
        /// reports as MediaPolylineShape or a base of it. Otherwise it clears the TracksSource,
        /// stores a new Frm_AddPolyShape in MapContext and enters it.
        /// </summary>
        internal static void BeginAddPolyline()
        {
            if (!CommandValidator.CanStartCommand(MapContext.Current.TracksSource) || (MapContext.AddPolyShapeForm != null && MapContext.AddPolyShapeForm.ShapeType.IsAssignableFrom(typeof(MediaPolylineShape))))
            {
                return;
            }
            MapContext.Current.TracksSource.Clear();
            MapContext.AddPolyShapeForm = new Frm_AddPolyShape();
            MapContext.AddPolyShapeForm.EnterDialog(MapContext.Current.TracksSource, typeof(MediaPolylineShape));
        }

        /// <summary>
        /// Same guard and steps as BeginAddPolyline, for MediaPolygonShape.
        /// </summary>
        internal static void BeginAddPolygon()
        {
            if (!CommandValidator.CanStartCommand(MapContext.Current.TracksSource) || (MapContext.AddPolyShapeForm != null && MapContext.AddPolyShapeForm.ShapeType.IsAssignableFrom(typeof(MediaPolygonShape))))
            {
                return;
            }
            MapContext.Current.TracksSource.Clear();

            MapContext.AddPolyShapeForm = new Frm_AddPolyShape();
            MapContext.AddPolyShapeForm.EnterDialog(MapContext.Current.TracksSource, typeof(MediaPolygonShape));
        }

        /// <summary>
        /// Same guard and steps as BeginAddPolyline, for MediaAnimationPathShape.
        /// </summary>
        internal static void BeginAddAnimationPath()
        {
            if (!CommandValidator.CanStartCommand(MapContext.Current.TracksSource) || (MapContext.AddPolyShapeForm != null && MapContext.AddPolyShapeForm.ShapeType.IsAssignableFrom(typeof(MediaAnimationPathShape))))
            {
                return;
            }
            MapContext.Current.TracksSource.Clear();

            MapContext.AddPolyShapeForm = new Frm_AddPolyShape();
            MapContext.AddPolyShapeForm.EnterDialog(MapContext.Current.TracksSource, typeof(MediaAnimationPathShape));
        }

        /// <summary>
        /// Same guard and steps as BeginAddPolyline, for MediaPolygonGuideShape.
        /// </summary>
        internal static void BeginAddPolygonGuide()
        {
            if (!CommandValidator.CanStartCommand(MapContext.Current.TracksSource) || (MapContext.AddPolyShapeForm != null && MapContext.AddPolyShapeForm.ShapeType.IsAssignableFrom(typeof(MediaPolygonGuideShape))))
            {
                return;
            }
            MapContext.Current.TracksSource.Clear();

            MapContext.AddPolyShapeForm = new Frm_AddPolyShape();
            MapContext.AddPolyShapeForm.EnterDialog(MapContext.Current.TracksSource, typeof(MediaPolygonGuideShape));
        }

        /// <summary>
        /// Adds an ellipse guide at once, without a dialog, by pushing an AddShapeAction carrying a
        /// new MediaEllipseGuideShape onto the TracksSource under a localized caption.
        /// </summary>
        internal static void AddEllipseGuide()
        {
            DrawEditorControl drawEditorControl = MapContext.Current.DrawEditorControl;
            TracksSource tracksSource = drawEditorControl.TimelineRuler.TrackControl.TracksSource;
            Icm.MediaGis.WinForms.Action action = new Icm.MediaGis.WinForms.Actions.AddShapeAction();
            (action as Icm.MediaGis.WinForms.Actions.AddShapeAction).Shape = new MediaEllipseGuideShape();
            MapContext.Current.TracksSource.Push(action, true, Strings.Add_Ellipse_Guide, String.Empty);
        }

        /// <summary>
        /// Same guard and steps as BeginAddPolyline, for MediaPolylineGuideShape.
        /// </summary>
        internal static void BeginAddPolylineGuide()
        {
            if (!CommandValidator.CanStartCommand(MapContext.Current.TracksSource) || (MapContext.AddPolyShapeForm != null && MapContext.AddPolyShapeForm.ShapeType.IsAssignableFrom(typeof(MediaPolylineGuideShape))))
            {
                return;
            }
            MapContext.Current.TracksSource.Clear();

            MapContext.AddPolyShapeForm = new Frm_AddPolyShape();
            MapContext.AddPolyShapeForm.EnterDialog(MapContext.Current.TracksSource, typeof(MediaPolylineGuideShape));
        }

        /// <summary>
        /// Same guard, dialog and MediaAnimationPathShape type as BeginAddAnimationPath.
        /// </summary>
        internal static void BeginAddAnimationPathFromPolyline()
        {
            if (!CommandValidator.CanStartCommand(MapContext.Current.TracksSource) || (MapContext.AddPolyShapeForm != null && MapContext.AddPolyShapeForm.ShapeType.IsAssignableFrom(typeof(MediaAnimationPathShape))))
            {
                return;
            }
            MapContext.Current.TracksSource.Clear();

            MapContext.AddPolyShapeForm = new Frm_AddPolyShape();
            MapContext.AddPolyShapeForm.EnterDialog(MapContext.Current.TracksSource, typeof(MediaAnimationPathShape));
        }

        /// <summary>
        /// Writes a brush-style file: five little-endian Int32 values (type tag 8800, version 100,
        /// pixelFormat, nColors and the entry count). Each entry then follows as a zero byte and
        /// the bytes BrushStyle.SaveToStream writes. LoadBrushStyles reads this same layout, so the
        /// two must change together. FileMode.Create replaces any existing file, and every entry
        /// must be a BrushStyle or the cast throws.
        /// </summary>
        public static void SaveBrushStyles(ArrayList colorList, String fileName, int pixelFormat, int nColors)
        {
            BinaryWriter bw = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write));
            try
            {
                int version = 100;
                int type = 8800;

                bw.Write(type);
                bw.Write(version);
                bw.Write(pixelFormat);
                bw.Write(nColors);
                int count = colorList.Count;
                bw.Write(count);

                for (int idx = 0; idx < count; idx++)
                {
                    byte bCustom = 0;
                    bw.Write(bCustom);

                    BrushStyle brushStyle = (BrushStyle)colorList[idx];
                    brushStyle.SaveToStream(bw);
                }
            }
            finally
            {
                // Closing happens in finally, so the file is released even if a write throws.
                bw.BaseStream.Close();
                bw.Close();
            }
        }

        /// <summary>
        /// Reads a file written by SaveBrushStyles and appends its entries to colorList. A missing
        /// file returns before anything changes. Otherwise, unless append is set, the list is
        /// cleared first, even when the header then fails. A wrong type tag or version returns with
        /// pixelFormat and nColors unchanged.
        /// </summary>
        public static void LoadBrushStyles(ArrayList colorList, String fileName, bool append, ref int pixelFormat, ref int nColors)
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            if (!append)
            {
                colorList.Clear();
            }
            BinaryReader br = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read));
            try
            {
                int type = br.ReadInt32();

                if (type != 8800)
                {
                    return;
                }

                int version = br.ReadInt32();

                if (version != 100)
                    return;

                pixelFormat = br.ReadInt32();
                nColors = br.ReadInt32();
                int count = br.ReadInt32();

                for (int idx = 0; idx < count; idx++)
                {
                    // The per-entry byte is read to stay in step with the layout, but its value is
                    // not used.
                    byte bCustom = br.ReadByte();
                    BrushStyle brushStyle = new BrushStyle();
                    brushStyle.LoadFromStream(br);


                    colorList.Add(brushStyle);
                }
            }
            finally
            {
                br.BaseStream.Close();
                br.Close();
            }
        }

        /// <summary>
        /// Clips the selected shapes against one mask shape chosen in a dialog and adds the results
        /// to the current layer. Unless the dialog asks to keep them, the selected originals are
        /// then deleted. At least two selected objects are required.
        /// </summary>
        public static void ApplyPolygonClip()
        {
            if (MapContext.Current.DrawEditorControl.Selection.Count == 0 || MapContext.Current.DrawEditorControl.Selection.SelectedCount < 2)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Select_at_least_two_objects);
                return;
            }

            Miscel.Frm_ChoosePolygonClipEdge frm_ChoosePolygonClipEdge = new Miscel.Frm_ChoosePolygonClipEdge();
            if (frm_ChoosePolygonClipEdge.EnterDialog() != DialogResult.OK)
                return;

            PolygonClipOperation polygonClipOperation = frm_ChoosePolygonClipEdge.PolygonClipOperation;
            Layer maskLayer = frm_ChoosePolygonClipEdge.Layer;
            int oid = frm_ChoosePolygonClipEdge.Oid;
            // The mask is loaded from the layer and oid the dialog returns.
            BaseShape maskShape = maskLayer.LoadShape(oid);

            bool keepOriginal = frm_ChoosePolygonClipEdge.KeepOriginal;
            ShapeList selectedShapes = new ShapeList();
            ShapeList maskShapes = new ShapeList();
            ShapeList clippedShapes = new ShapeList();
            ArrayList shapeLayers = new ArrayList();
            BaseShape baseShape;
            Layer firstLayer = null;
            int firstOid = 0;

            foreach (SelectionLayer selectionLayer in MapContext.Current.DrawEditorControl.Selection)
            {
                for (int i = 0; i < selectionLayer.SelectedOids.Count; i++)
                {
                    oid = selectionLayer.SelectedOids[i];
                    baseShape = selectionLayer.Layer.LoadShape(oid);
                    // Round rectangles and ellipses are replaced by polygons built from their
                    // DrawPoints before clipping; other shapes go in as loaded.
                    if (baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaRoundRectangleShape)) || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaEllipseShape)))
                    {
                        BaseShape polygon = new MediaPolygonShape(baseShape.DrawPoints);
                        polygon.UpdateBounds();
                        baseShape = polygon;
                    }
                    selectedShapes.Add(baseShape);
                    // This records each shape's source layer in the same order as selectedShapes. It
                    // is only used to test whether all shapes share one layer.
                    shapeLayers.Add(selectionLayer.Layer);
                    // The first selected shape's layer and oid supply the column values that are
                    // later copied to each result.
                    if (firstLayer == null)
                    {
                        firstLayer = selectionLayer.Layer;
                        firstOid = oid;
                    }
                }
            }

            bool sameLayer = true;
            // Column values are copied to the results only when every selected shape is on one
            // layer, the current one where the results go. They are always taken from the first
            // selected shape.
            for (int i = 1; i < shapeLayers.Count; i++)
            {
                if ((Layer)shapeLayers[i] != (Layer)shapeLayers[0])
                {
                    sameLayer = false;
                    break;
                }
            }

            maskShapes.Add(maskShape);
            PolygonClipOperation op = polygonClipOperation;
            // Xor runs as two passes: first the selection excluding the mask, then the mask
            // excluding the selection in the block below.
            if (polygonClipOperation == PolygonClipOperation.Xor)
                op = PolygonClipOperation.Exclude;
            // PolygonClip reads selectedShapes and maskShapes and puts the resulting shapes into
            // clippedShapes.
            Icm.MediaGis.Core.ClipPolygon.PolygonClip(op, selectedShapes, maskShapes, clippedShapes, null);

            int newOid;
            for (int i = 0; i < clippedShapes.Count; i++)
            {
                baseShape = clippedShapes[i];
                newOid = MapContext.Current.DrawEditorControl.AddShape(MapContext.Current.DrawEditorControl.DataSource.CurrentLayerName, baseShape);

                // Only results that were actually added, meaning a positive oid, receive column
                // values.
                if (newOid > 0)
                {
                    if (sameLayer && firstLayer.Name == MapContext.Current.DrawEditorControl.DataSource.CurrentLayerName)
                    {
                        firstLayer.CopyDBColumnsValues(firstOid, newOid);
                    }
                }
            }

            // Second Xor pass: results are added and given column values the same way as in the
            // first pass.
            if (polygonClipOperation == PolygonClipOperation.Xor)
            {
                clippedShapes = new ShapeList();
                Icm.MediaGis.Core.ClipPolygon.PolygonClip(PolygonClipOperation.Exclude, maskShapes, selectedShapes, clippedShapes, null);
                for (int i = 0; i < clippedShapes.Count; i++)
                {
                    baseShape = clippedShapes[i];
                    newOid = MapContext.Current.DrawEditorControl.AddShape(MapContext.Current.DrawEditorControl.DataSource.CurrentLayerName, baseShape);

                    if (newOid > 0)
                    {
                        if (sameLayer && firstLayer.Name == MapContext.Current.DrawEditorControl.DataSource.CurrentLayerName)
                        {
                            firstLayer.CopyDBColumnsValues(firstOid, newOid);
                        }
                    }
                }

            }
            // Originals are deleted only after all results from both passes have been added.
            if (!keepOriginal)
            {
                MapContext.Current.DrawEditorControl.DeleteSelection();
            }
            MapContext.Current.DrawEditorControl.Repaint();
        }



        /// <summary>
        /// Copies the commander's AccuDraw state into the AccuDraw panel: axis labels for the frame
        /// style, current values with the preferred number of decimals, and lock states. InUpdate
        /// stays true for the whole copy and is cleared in finally even if a step throws.
        /// </summary>
        internal static void UpdateAccuDrawFrame(Animator.MediaDrawEditor.AccuDraw.UserControl_AccuDraw userControlAccuDraw, Icm.MediaGis.WinForms.Commander commander)
        {
            userControlAccuDraw.InUpdate = true;
            try
            {

                // Cartesian shows deltas in X and Y, Polar a distance and an angle, and
                // FunctionCurve absolute X and Y. Any other style keeps the labels already shown.
                switch (commander.AccuDraw.FrameStyle)
                {
                    case FrameStyle.Cartesian:
                        userControlAccuDraw.LabelX = "ΔX";
                        userControlAccuDraw.LabelY = "ΔY";
                        break;
                    case FrameStyle.Polar:
                        userControlAccuDraw.LabelX = "ΔD";
                        userControlAccuDraw.LabelY = "ΔA";
                        break;
                    case FrameStyle.FunctionCurve:
                        userControlAccuDraw.LabelX = "X";
                        userControlAccuDraw.LabelY = "Y";
                        break;
                }

                double x = 0.0;
                double y = 0.0;
                // FunctionCurve shows the AccuDraw origin itself; the other styles show the values
                // that CurrentDimensions returns.
                if (commander.AccuDraw.FrameStyle == FrameStyle.FunctionCurve)
                {
                    PointReal point = commander.AccuDraw.AccuOrigin;
                    x = point.X;
                    y = point.Y;
                }
                else
                {
                    commander.AccuDraw.CurrentDimensions(ref x, ref y);
                }
                // A locked field's text is left as it is.
                if (!commander.AccuDraw.DeltaXLocked)
                {
                    // The format string is built from NumDecimals: with 2 it becomes "{0:F2}", so
                    // 12.3456 shows as "12.35".
                    userControlAccuDraw.X = string.Format("{0:F" + Globals.Preferences.NumDecimals.ToString() + "}", x);
                }
                if (commander.AccuDraw.FrameStyle == FrameStyle.Polar)
                {
                    // The Polar angle is converted from radians to degrees for display, so π/2
                    // becomes 90.
                    y *= (180 / Math.PI);
                }
                if (!commander.AccuDraw.DeltaYLocked)
                {
                    userControlAccuDraw.Y = string.Format("{0:F" + Globals.Preferences.NumDecimals.ToString() + "}", y);
                }
                // FunctionCurve forces both locks on in the commander and in the panel. The other
                // styles copy the commander's locks to the panel.
                if (commander.AccuDraw.FrameStyle == FrameStyle.FunctionCurve)
                {
                    commander.AccuDraw.DeltaXLocked = true;
                    commander.AccuDraw.DeltaYLocked = true;
                    userControlAccuDraw.DeltaXLocked = true;
                    userControlAccuDraw.DeltaYLocked = true;
                }
                else
                {
                    userControlAccuDraw.DeltaXLocked = commander.AccuDraw.DeltaXLocked;
                    userControlAccuDraw.DeltaYLocked = commander.AccuDraw.DeltaYLocked;
                }
            }
            finally
            {
                userControlAccuDraw.InUpdate = false;
            }
        }

        /// <summary>
        /// Pre-command check. It accepts only when there is a current layer and both the layer and
        /// its thematics are in zoom range for the editor's Grapher. The tests short-circuit, so a
        /// null layer is never queried.
        /// </summary>
        internal static void ValidateZoomRange(BeforeCommandEventArgs e)
        {
            Layer layer = MapContext.Current.Cad.CurrentLayer();
            Grapher grapher = MapContext.Current.DrawEditorControl.Grapher;

            if (layer == null || !layer.IsInZoomRange(grapher) || !layer.Thematics.IsInZoomRange(grapher))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.No_current_layer_in_zoom_range);
                // On rejection it shows its own message box and leaves ErrorMessage null.
                e.Accept = false;
                e.ErrorMessage = null;
            }
            else
            {
                e.Accept = true;
            }
        }

        /// <summary>
        /// Replaces each selected polygon, polyline, round rectangle, ellipse, arc or spline with a
        /// polygon guide in the same layer. It then clears the selection and repaints.
        /// </summary>
        internal static void ConvertToPolygonGuides()
        {
            Selection selection = MapContext.Current.DrawEditorControl.Selection;
            if (selection.Count == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Nothing_is_selected);
                return;
            }
            for (int i = 0; i < selection.Count; i++)
            {
                Icm.MediaGis.Core.SelectionLayer selectionLayer = selection[i];
                Icm.MediaGis.Core.Layer layer = selectionLayer.Layer;
                List<int> oids = new List<int>();
                for (int j = 0; j < selectionLayer.SelectedOids.Count; j++)
                {
                    int oid = selectionLayer.SelectedOids[j];
                    Icm.MediaGis.Core.BaseShape baseShape = layer.LoadShape(oid);
                    if (baseShape != null)
                    {

                        // Only these six shape kinds are converted. Any other selected shape stays
                        // as it is, though the selection is cleared for all of them.
                        if (baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaPolygonShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaPolylineShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaRoundRectangleShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaEllipseShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaArcShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaSplineShape))
                            )
                        {
                            {
                                // The guide is built from the shape's DrawPoints and normalized
                                // before it is added to the same layer.
                                Icm.MediaGis.Core.BaseShape guideShape = new MediaPolygonGuideShape(baseShape.DrawPoints);
                                Icm.MediaGis.Core.Globals.NormalizePolygon(guideShape);

                                layer.AddShape(guideShape);
                                oids.Add(oid);
                            }
                        }
                    }
                }

                // Originals are deleted only after every guide for this layer has been added, last
                // collected oid first.
                for (int k = oids.Count - 1; k >= 0; k--)
                {
                    layer.DeleteShape(oids[k]);
                }
            }
            MapContext.Current.DrawEditorControl.Selection.Clear();
            MapContext.Current.DrawEditorControl.OnSelectionChanged();
            MapContext.Current.DrawEditorControl.RepaintAll();
        }


        /// <summary>
        /// Same walk as ConvertToPolygonGuides, but each converted shape becomes a
        /// MediaAnimationPathShape built from its DrawPoints, without NormalizePolygon.
        /// </summary>
        internal static void ConvertToAnimationPaths()
        {
            Selection selection = MapContext.Current.DrawEditorControl.Selection;
            if (selection.Count == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Nothing_is_selected);
                return;
            }
            for (int i = 0; i < selection.Count; i++)
            {
                Icm.MediaGis.Core.SelectionLayer selectionLayer = selection[i];
                Icm.MediaGis.Core.Layer layer = selectionLayer.Layer;
                List<int> oids = new List<int>();
                for (int j = 0; j < selectionLayer.SelectedOids.Count; j++)
                {
                    int oid = selectionLayer.SelectedOids[j];
                    Icm.MediaGis.Core.BaseShape baseShape = layer.LoadShape(oid);
                    if (baseShape != null)
                    {

                        if (baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaPolygonShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaPolylineShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaRoundRectangleShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaEllipseShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaArcShape))
                            || baseShape.ShapeIndex == Globals.GetShapeIndex(typeof(MediaSplineShape))
                            )
                        {
                            {
                                Icm.MediaGis.Core.BaseShape pathShape = new MediaAnimationPathShape(baseShape.DrawPoints);
                                layer.AddShape(pathShape);
                                oids.Add(oid);
                            }
                        }
                    }
                }

                for (int k = oids.Count - 1; k >= 0; k--)
                {
                    layer.DeleteShape(oids[k]);
                }
            }
            MapContext.Current.DrawEditorControl.Selection.Clear();
            MapContext.Current.DrawEditorControl.OnSelectionChanged();
            MapContext.Current.DrawEditorControl.RepaintAll();
        }

        /// <summary>
        /// Marks which of imageNames are used by live image shapes in the document whose files
        /// exist.
        /// </summary>
        private static void FoundImages(Icm.MediaGis.Core.Cad drawDocument, string[] imageNames, System.Collections.Generic.List<bool> foundedList)
        {
            foreach (Icm.MediaGis.Core.Layer layer in drawDocument.Layers)
            {
                IShapeEnumerator iShapeEnumerator = layer.GetEnumerator();
                iShapeEnumerator.Reset();

                while (iShapeEnumerator.MoveNext())
                {
                    if (!iShapeEnumerator.IsDeleted)
                    {
                        Icm.MediaGis.Core.BaseShape currentShape = iShapeEnumerator.LoadShape();
                        if (currentShape is MediaImageShape)
                        {
                            MediaImageShape imageShape = currentShape as MediaImageShape;
                            // An image shape's name is joined to the preferences' ImagesPath, and
                            // that full path is compared with imageNames ignoring case. imageNames
                            // must therefore hold full paths built the same way.
                            string imagePath = Path.Combine(Icm.MediaGis.Core.Globals.Preferences.ImagesPath, imageShape.ImageName);
                            if (File.Exists(imagePath))
                            {
                                // foundedList is indexed like imageNames and needs at least as
                                // many entries. Entries are only ever set to true, at the first
                                // matching name, and never reset.
                                int index;
                                for (index = 0; index < imageNames.Length; index++)
                                {
                                    if (String.Compare(imagePath, imageNames[index], true) == 0)
                                    {
                                        foundedList[index] = true;
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
                layer.CancelFilter();
            }
        }

        /// <summary>
        /// Copies into destFilePath those files of sourceFilePath whose extension is listed, then
        /// reports what was copied.
        /// </summary>
        internal static void CopyFilesByExtension(String sourceFilePath, String destFilePath, string[] extensions)
        {
            // GetFiles without a SearchOption lists only the top directory, not subfolders.
            String[] sourceFiles = Directory.GetFiles(Globals.RemoveSlash(sourceFilePath), "*.*");
            StringBuilder stringBuilder = new StringBuilder();
            foreach (String sourceFile in sourceFiles)
            {
                String newFileName = Path.GetFileName(sourceFile);
                // GetExtension includes the leading dot, so extensions must be given like ".png".
                // The comparison ignores case.
                String ext = Path.GetExtension(newFileName);
                bool isRightExt = false;
                foreach (String extension in extensions)
                {
                    if (String.Compare(ext, extension, true) == 0)
                    {
                        isRightExt = true;
                        break;
                    }
                }
                if (isRightExt)
                {
                    String newFile = Path.Combine(destFilePath, newFileName);
                    // Files that already exist at the destination are left alone; only new copies
                    // are listed in the report.
                    if (!File.Exists(newFile))
                    {
                        File.Copy(sourceFile, newFile);
                        stringBuilder.Append(String.Format(Strings.Copy_from_1, newFileName) + "\r\n");
                    }
                }
            }
            string copiedFiles = stringBuilder.ToString();
            // With nothing copied a fixed message is shown; otherwise the list of copied files,
            // one per line.
            if (copiedFiles.Length == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Nothing_Missing);
            }
            else
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(copiedFiles);
            }
        }

        /// <summary>
        /// Renders the selected shapes into a transparent bitmap and deletes them. The bitmap is
        /// cropped to its drawn area and saved as a PNG in the media folder. An image shape showing
        /// that PNG is placed where the shapes were.
        /// </summary>
        internal static void CropSelectionToImage()
        {
            DrawEditorControl drawEditorControl = MapContext.Current.DrawEditorControl;
            Selection selection = drawEditorControl.Selection;
            if (selection.Count == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.Nothing_is_selected);
                return;
            }
            // A clone of the back buffer gives a bitmap of the view's size. It is cleared to
            // transparent so only the selected shapes end up in it.
            using (Bitmap bitmap = drawEditorControl.DoubleBuffer.Clone() as Bitmap)
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.Transparent);

                    for (int i = 0; i < selection.Count; i++)
                    {
                        Icm.MediaGis.Core.SelectionLayer selectionLayer = selection[i];
                        Icm.MediaGis.Core.Layer layer = selectionLayer.Layer;
                        List<int> oids = new List<int>();
                        for (int j = 0; j < selectionLayer.SelectedOids.Count; j++)
                        {
                            int oid = selectionLayer.SelectedOids[j];
                            Icm.MediaGis.Core.BaseShape baseShape = layer.LoadShape(oid);
                            if (baseShape != null)
                            {
                                // Each shape is drawn into the bitmap as it is loaded. Its oid is
                                // collected, and the shapes are deleted only after the draw loop
                                // for the layer.
                                drawEditorControl.DrawShape(graphics, baseShape, ShapeDrawMode.None);
                                oids.Add(oid);
                            }
                        }

                        foreach (int oid in oids)
                        {
                            layer.DeleteShape(oid);
                        }
                    }
                    Point ptMin;
                    Point ptMax;
                    // CropBitmap returns the trimmed image and, through ptMin and ptMax, the pixel
                    // corners of the kept area. These corners are mapped back to document
                    // coordinates with PointToReal.
                    using (Bitmap image = VideoTimeline.Engine.Utils.CropBitmap(bitmap, out ptMin, out ptMax))
                    {
                        PointReal orgMin = drawEditorControl.Grapher.PointToReal(ptMin);
                        PointReal orgMax = drawEditorControl.Grapher.PointToReal(ptMax);

                        RectReal rectReal = new RectReal(orgMin, orgMax);
                        rectReal.Normalize();

                        // The name joins a new GUID with a timestamp, which keeps repeated crops
                        // from colliding; the image is a PNG, which keeps the transparency.
                        String imagePath = Path.Combine(TimelineGlobals.Preferences.MediaPath, Guid.NewGuid().ToString("N") + String.Format(Strings._0__yyyy_MM_dd_HH_mm_ss, DateTime.Now) + FileExtentions.PNG);

                        image.Save(imagePath, System.Drawing.Imaging.ImageFormat.Png);

                        // The image shape stores only the file name and spans the normalized
                        // rectangle's Emin and Emax corners. Its bounds are updated with the
                        // editor's Grapher before it is added to the current layer.
                        MediaImageShape mediaImageShape = new MediaImageShape(rectReal.Emin, rectReal.Emax, Path.GetFileName(imagePath));
                        mediaImageShape.UpdateBounds(drawEditorControl.Grapher);
                        drawEditorControl.AddShape(drawEditorControl.DataSource.CurrentLayerName, mediaImageShape);
                    }
                    selection.Clear();
                    drawEditorControl.OnSelectionChanged();
                    drawEditorControl.RepaintAll();
                }
            }
        }

        /// <summary>
        /// Managed copy of the Win32 BITMAPINFOHEADER passed to CreateDIBSection. C# structs
        /// default to sequential layout, so the field order must stay as it is. Nine Int32 and two
        /// Int16 fields make 40 bytes.
        /// </summary>
        private struct BitmapInfoHeader
        {
            /// <summary>
            /// Holds the header's own size in bytes, which is 40 for this layout.
            /// </summary>
            public int Size;
            public int Width;
            /// <summary>
            /// Under Win32 rules a positive height means rows are stored bottom-up, and a negative
            /// one top-down.
            /// </summary>
            public int Height;
            public short Planes;
            public short BitCount;
            /// <summary>
            /// A Compression value of 0 is BI_RGB, meaning uncompressed pixels.
            /// </summary>
            public int Compression;
            public int ImageSize;       // image size in bytes
            public int XPelsPerMeter;   // x resolution in pixels/meter
            public int YPelsPerMeter;   // y resolution in pixels/meter
            public int ClrUsed;         // number of colors used
            public int ClrImportant;    // number of "important" colors
        }
    }
}
