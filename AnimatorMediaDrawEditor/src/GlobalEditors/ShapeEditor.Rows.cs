/*
 * Builds the property rows that a DevExpress vertical grid shows for one shape, as the AddRows
 * part of the partial ShapeEditor class. AddRows first stores the grid, the current-frame flag and
 * the grapher on the instance and clears the grid's repository of in-place editors. It then
 * registers new repository items and adds category rows whose child EditorRows take their values
 * from this editor's own properties. Shape-specific categories come first, chosen by comparing
 * shapeIndex with Globals.GetShapeIndex for each type, followed by options, font, line, brush,
 * symbol, drop shadow, glow and, for some outline shapes, an inside-text group. Rows often find
 * their editors by position in the repository, so the order of the Add calls decides which editor
 * each row gets.
 */
#region using

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

using Icm.MediaGis.Core;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

using Animator.MediaDrawEditor.Support;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.MediaDraw.Shapes.MoreShapes;
using VideoTimeline.MediaDraw;

#endregion

namespace Animator.MediaDrawEditor.GlobalEditors
{
    // ####################################################
    /// <summary>
    /// Represents an editor for the shapes.
    /// </summary>
    public partial class ShapeEditor
    {
        // ########################################################
        #region Virtual property editor methods (override any of them in derived classes)

        // ==============================================
        /// <summary>
        /// Adds rows to the grid that correspond to the added shape. Use 'shapeIndex' parameter
        /// to get the current shape's index. Then, use 'if' statement and append the appropriate 
        /// editors to the grid for your shape.
        /// </summary>
        /// <param name="shapeIndex">Index of a property added to the shape's Type. For example: 
        /// Globals.GetShapeIndex(typeof(VideoTimeline.MediaDraw.Shapes.MediaImageShape))
        /// finds an index of a MediaImageShape shape.</param>
        /// <param name="vg">VGrid control to which you must add the new row.</param>
        /// <param name="isCurrentFrameEditor">True when the rows are added for the current frame's 
        /// editor. Then only a limited set of the properties is shown so that the user wont have 
        /// to scroll down endlessly trying to find the actual property he is interested in.</param>
        /// <param name="grapher">A grapher object.</param>
        public virtual void AddRows(int shapeIndex, VGridControlBase vg, bool isCurrentFrameEditor, 
            Grapher grapher
            )
        {
            // These three fields are set before the area-guide early return, so after any call
            // they hold the grid, the mode flag and the grapher that were passed most recently,
            // whichever branch runs.
            this.vg = vg;
            this.isCurrentFrameEditor = isCurrentFrameEditor;
            this.grapher = grapher;

            // CloseEditor ends any in-place edit still open in the grid before the repository
            // items are removed on the next line. Clearing the repository also resets its count to
            // zero, and the index arithmetic below relies on that: the first item added after this
            // gets index 0.
            vg.CloseEditor();
            vg.RepositoryItems.Clear();

            // The area guide gets only a short Options category with name, angle and visibility.
            // It returns before any repository item is registered, so these three rows use the
            // grid's default editors and none of the common categories further down are added.
            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaAreaGuideShape)))
            {
                // The category is created with its caption text, and the three rows below become
                // its children before it is added to vg.Rows.
                CategoryRow crCaption = new CategoryRow(SR.Options);

                // The parameterless EditorRow constructor leaves FieldName empty, so this row sets
                // it explicitly. Rows built with new EditorRow(name) take that name as their
                // FieldName from the constructor.
                EditorRow rowShape = new EditorRow();
                rowShape.Properties.Caption = SR.Name; rowShape.Properties.FieldName = SR.Name;
                rowShape.Properties.Value = this.Name;
                crCaption.ChildRows.Add(rowShape);

                // The angle row is bound to the SR.Transformation field name and shows Rotangle.
                // The angle rows of the round rectangle, ellipse and image/video categories use
                // the same field name.
                rowShape = new EditorRow(SR.Transformation);
                rowShape.Properties.Caption = SR.AreaAngle;
                rowShape.Properties.Value = this.Rotangle;
                crCaption.ChildRows.Add(rowShape);

                rowShape = new EditorRow(); rowShape.Properties.Caption = SR.Visible;
                rowShape.Properties.FieldName = SR.Visible;
                rowShape.Properties.Value = this.Visible;
                crCaption.ChildRows.Add(rowShape);

                vg.Rows.Add(crCaption);
                return;
            }

            // repItemIndex is read right after Clear, so it is 0, and the color editor added next
            // also lands at index 0, which makes colorIndex equal to repItemIndex. Every color row
            // below that looks up vg.RepositoryItems[repItemIndex] or [colorIndex], or uses
            // colorEditor directly, therefore shares this one color editor and its button handler.
            int repItemIndex = vg.RepositoryItems.Count;
            RepositoryItemColorEdit colorEditor = new RepositoryItemColorEdit();
            // The color editor gets an extra button with the Close glyph and the
            // SR.ColorEditButton caption. Clicks on its buttons are routed to OnColorButtonClick.
            DevExpress.XtraEditors.Controls.EditorButton eButton = new DevExpress.XtraEditors.Controls.EditorButton(
                  DevExpress.XtraEditors.Controls.ButtonPredefines.Close, SR.ColorEditButton);
            colorEditor.Buttons.Add(eButton);
            colorEditor.ButtonClick += this.OnColorButtonClick;
            // The index returned by Add is kept so that the animator's background row can fetch
            // this same editor from the repository.
            int colorIndex = vg.RepositoryItems.Add(colorEditor);

            // One outline effect combo lists the OutlineEffect enum names, and its text box is
            // hidden so a value is picked from the list. It sits at index 1 and is shared by the
            // Options outline row and the inside-text outline row.
            RepositoryItemComboBox outlineEffectCombo = new RepositoryItemComboBox();
            outlineEffectCombo.Items.AddRange(Enum.GetNames(typeof(OutlineEffect)));
            outlineEffectCombo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            vg.RepositoryItems.Add(outlineEffectCombo);

            // category and currentRow are reused by every block. Each category is added to
            // vg.Rows, or to a parent category, before the variable is given a new row.
            CategoryRow category;
            EditorRow currentRow;

            // The shape-specific blocks are separate if statements rather than an else-if chain,
            // and each compares shapeIndex with the index of a different type. Their categories
            // appear at the top of the grid, ahead of the Options category.
            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaAnimatorShape)))
            {
                // Animator category: movie width, movie height, the aspect-ratio flag and the
                // background color. Only the background row gets an explicit editor; the other
                // three use the grid's default editor for their value type.
                category = new CategoryRow(SR.Animator);

                currentRow = new EditorRow(SR.MovieWidth);
                currentRow.Properties.Caption = SR.Width;
                currentRow.Properties.Value = MovieWidth;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.MovieHeight);
                currentRow.Properties.Caption = SR.Height;
                currentRow.Properties.Value = MovieHeight;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.PreserveAspectRatio);
                currentRow.Properties.Caption = SR.PreserveRatio;
                currentRow.Properties.Value = this.PreserveAspectRatio;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.UserFriendly);
                currentRow.Properties.Caption = SR.BackgroundColor;
                currentRow.Properties.Value = MovieBackColor;
                // The background row fetches the shared color editor through colorIndex, which is
                // 0 after the Clear above.
                currentRow.Properties.RowEdit = vg.RepositoryItems[colorIndex];
                category.ChildRows.Add(currentRow);

                vg.Rows.Add(category);
            }

            // Round rectangle category with the corner radius and the rotation angle.
            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaRoundRectangleShape)))
            {
                category = new CategoryRow(SR.RoundRectangle);
                currentRow = new EditorRow(SR.Radius);
                currentRow.Properties.Caption = SR.RoundCornersRadius;
                // Radius is cast to float for this row's value, while the arc block further down
                // assigns Radius without a cast.
                currentRow.Properties.Value= (float)Radius;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.Transformation);
                currentRow.Properties.Caption = SR.Angle;
                currentRow.Properties.Value = this.Rotangle;
                category.ChildRows.Add(currentRow);

                vg.Rows.Add(category);
            }

            // Arc category: center X and Y, radius, number of curve points and an ArcStyle combo.
            // The combo is registered inside this branch, so its index depends on what was added
            // before it: after Clear come the color editor at 0 and the outline combo at 1, which
            // puts the ArcStyle combo at index 2 for an arc shape.
            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaArcShape)))
            {
                // The count is read before Add, so arcStyleIndex equals editorIndex. That is the
                // index of the ArcStyle combo filled on the next line.
                int arcStyleIndex = vg.RepositoryItems.Count;
                int editorIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());
                ComboBoxHelper.Fill(vg.RepositoryItems[arcStyleIndex] as RepositoryItemComboBox, Enum.GetNames(typeof(ArcStyle)));

                category = new CategoryRow(SR.Arc);

                currentRow = new EditorRow(SR.CenterXField);
                currentRow.Properties.Caption = SR.CenterX;
                currentRow.Properties.Value = this.CenterX;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.CenterYField);
                currentRow.Properties.Caption = SR.CenterY;
                currentRow.Properties.Value = this.CenterY;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.Radius);
                currentRow.Properties.Caption = SR.Radius;
                currentRow.Properties.Value = Radius;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.NumPointsInCurveField);
                currentRow.Properties.Caption = SR.NumPointsInCurve;
                currentRow.Properties.Value = NumPointsInCurve;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.ArcStyle);
                currentRow.Properties.Caption = SR.Style;
                // The style row fetches the combo through arcStyleIndex, the same item filled with
                // the ArcStyle names above.
                currentRow.Properties.RowEdit = vg.RepositoryItems[arcStyleIndex];
                currentRow.Properties.Value = ArcStyle;
                category.ChildRows.Add(currentRow);

                vg.Rows.Add(category);
            }

            // Ellipse category with the rotation angle and the number of points in the curve. Both
            // rows use default editors.
            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaEllipseShape)))
            {
                category = new CategoryRow(SR.Ellipse);
                currentRow = new EditorRow(SR.Transformation);
                currentRow.Properties.Caption = SR.Angle;
                currentRow.Properties.Value = this.Rotangle;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.NumPointsInCurveField);
                currentRow.Properties.Caption = SR.NumPointsInCurve;
                currentRow.Properties.Value = NumPointsInCurve;
                category.ChildRows.Add(currentRow);

                vg.Rows.Add(category);
            }

            // One block serves the five bitmap and video shapes. It registers four repository
            // items in a fixed order: URL button edit, file button edit, image-field combo and
            // chroma-key combo. For a still image shape only the two shared items come before
            // them, so they get indexes 2, 3, 4 and 5.
            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaImageShape)) 
                || shapeIndex == Globals.GetShapeIndex(typeof(MediaAnimatedGifShape)) 
                || shapeIndex == Globals.GetShapeIndex(typeof(MediaVideoShape)) 
                || shapeIndex == Globals.GetShapeIndex(typeof(MediaImageWarpShape)) 
                || shapeIndex == Globals.GetShapeIndex(typeof(MediaVideoWarpShape)) )
            {
                // URL button edit with a standard text box, so a value can be typed. Clicks on its
                // button go to OnImageButtonClick.
                int urlButtonIndex = vg.RepositoryItems.Count;
                RepositoryItemButtonEdit urlButtonEditor = new RepositoryItemButtonEdit();
                urlButtonEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                urlButtonEditor.ButtonClick += this.OnImageButtonClick;
                vg.RepositoryItems.Add(urlButtonEditor);

                // File button edit whose button clicks go to OnImageFileButtonClick. Only the
                // from-file row uses it.
                int fileButtonIndex = vg.RepositoryItems.Count;
                RepositoryItemButtonEdit fileButtonEditor = new RepositoryItemButtonEdit();
                fileButtonEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                fileButtonEditor.ButtonClick += this.OnImageFileButtonClick;
                int editorIndex = vg.RepositoryItems.Add(fileButtonEditor);

                // The image-field combo is registered empty here and gets its items only in the
                // full editor, further down.
                int imageFieldsIndex = vg.RepositoryItems.Count;
                RepositoryItemComboBox editorItemFields = new RepositoryItemComboBox();
                vg.RepositoryItems.Add(editorItemFields);

                // The chroma-key combo is filled with the ChromaKeyType enum names and feeds the
                // ChromaType row of the chroma-key category.
                int chromaKeysIndex = vg.RepositoryItems.Count;
                RepositoryItemComboBox editorItemFieldsKeys = new RepositoryItemComboBox();
                ComboBoxHelper.Fill(editorItemFieldsKeys, Enum.GetNames(typeof(VideoTimeline.ImageFilter.ChromaKeyType)));
                int editorIndex1 = vg.RepositoryItems.Add(editorItemFieldsKeys);

                // The else-if chain below tests the same five types as the enclosing if, so one
                // branch always matches and category is set before any child row is added to it.
                category = null;

                if (shapeIndex == Globals.GetShapeIndex(typeof(MediaImageShape)))
                {
                    category = new CategoryRow(SR.Image);
                }
                else if (shapeIndex == Globals.GetShapeIndex(typeof(MediaAnimatedGifShape)))
                {
                    category = new CategoryRow(SR.AnimatedGif);
                }
                else if (shapeIndex == Globals.GetShapeIndex(typeof(MediaVideoShape)))
                {
                    category = new CategoryRow(SR.Video);
                }
                else if (shapeIndex == Globals.GetShapeIndex(typeof(MediaImageWarpShape)))
                {
                    category = new CategoryRow(SR.ImageWarp);
                }
                else if (shapeIndex == Globals.GetShapeIndex(typeof(MediaVideoWarpShape)))
                {
                    category = new CategoryRow(SR.VideoWarp);
                }

                // In the current-frame editor the image source rows (URL, file, data-URL flag and
                // field name) are left out. Opacity, angle and the per-type rows after this block
                // are shown in both modes.
                if (!isCurrentFrameEditor)
                {
                    currentRow = new EditorRow(SR.ImageName);
                    currentRow.Properties.Caption = SR.ImageFromURL;
                    // The URL editor object is assigned directly rather than fetched by index, so
                    // this row does not depend on where the item landed in the repository.
                    currentRow.Properties.RowEdit = urlButtonEditor;
                    currentRow.Properties.Value = this.ImageName;
                    category.ChildRows.Add(currentRow);

                    // Animated GIFs get no from-file row; the other four types in this block do.
                    if (shapeIndex != Globals.GetShapeIndex(typeof(MediaAnimatedGifShape)))
                    {
                        currentRow = new EditorRow(SR.ImageUrl);
                        currentRow.Properties.Caption = SR.ImageFromFile;
                        currentRow.Properties.RowEdit = fileButtonEditor;
                        currentRow.Properties.Value = this.ImageUrl;
                        category.ChildRows.Add(currentRow);
                    }

                    // The AsDataUrl flag is offered only for the still image and image warp
                    // shapes.
                    if (shapeIndex == Globals.GetShapeIndex(typeof(MediaImageShape))
                       || shapeIndex == Globals.GetShapeIndex(typeof(MediaImageWarpShape)))
                    {
                        currentRow = new EditorRow(SR.AsDataUrlField);
                        currentRow.Properties.Caption = SR.AsDataUrl;
                        currentRow.Properties.Value = this.AsDataUrl;
                        category.ChildRows.Add(currentRow);
                    }

                    // The combo's list is rebuilt from DataSourceHost.ImageFieldSource.ImageFields
                    // each time the rows are built, with one item per field name in that
                    // collection's order.
                    editorItemFields.Items.Clear();
                    foreach (string s in DataSourceHost.ImageFieldSource.ImageFields)
                    {
                        editorItemFields.Items.Add(s);
                    }

                    currentRow = new EditorRow(SR.FieldName);
                    currentRow.Properties.Caption = SR.FieldToUseAsUrl;
                    currentRow.Properties.RowEdit = editorItemFields;
                    // The selected field name is bound to the FieldName property through the
                    // SR.FieldName field.
                    currentRow.Properties.Value = this.FieldName;
                    category.ChildRows.Add(currentRow);
                }

                // Opacity and angle rows are shown for all five types and in both editor modes.
                currentRow = new EditorRow(SR.OpacityField);
                currentRow.Properties.Caption = SR.Opacity;
                currentRow.Properties.Value = Opacity;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.Transformation);
                currentRow.Properties.Caption = SR.Angle;
                currentRow.Properties.Value = this.Rotangle;
                category.ChildRows.Add(currentRow);

                // Only the still image shape gets the reflection length row.
                if (shapeIndex == Globals.GetShapeIndex(typeof(MediaImageShape)))
                {
                    currentRow = new EditorRow(SR.Reflections);
                    currentRow.Properties.Caption = SR.MaxReflectionLength;
                    currentRow.Properties.Value = MaxReflectionLength;
                    category.ChildRows.Add(currentRow);
                }

                // Video and video warp shapes get the speed factor and reverse rows.
                if (shapeIndex == Globals.GetShapeIndex(typeof(MediaVideoShape))
                    || shapeIndex == Globals.GetShapeIndex(typeof(MediaVideoWarpShape)))
                {
                    currentRow = new EditorRow(SR.SpeedFactorField);
                    currentRow.Properties.Caption = SR.SpeedFactor;
                    currentRow.Properties.Value = this.SpeedFactor;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow(SR.Reverse);
                    currentRow.Properties.Caption = SR.Reverse;
                    currentRow.Properties.Value = Reverse;
                    category.ChildRows.Add(currentRow);
                }

                // The image/video category is added before the chroma-key category, so the chroma
                // settings appear directly below it.
                vg.Rows.Add(category);

                // Chroma-key filter category for every type in this block except the animated GIF:
                // chroma type, low and upper alpha bounds, and the soften-green setting. These
                // rows are shown in the current-frame editor too.
                if (shapeIndex == Globals.GetShapeIndex(typeof(MediaImageShape))
                    || shapeIndex == Globals.GetShapeIndex(typeof(MediaVideoShape))
                    || shapeIndex == Globals.GetShapeIndex(typeof(MediaImageWarpShape))
                    || shapeIndex == Globals.GetShapeIndex(typeof(MediaVideoWarpShape))
                    )
                {
                    category = new CategoryRow(SR.ChromaKeyFilter);

                    currentRow = new EditorRow(SR.ChromaTypeField);
                    currentRow.Properties.Caption = SR.ChromaType;
                    // The chroma-type row uses the combo filled with the ChromaKeyType names
                    // above; the bound and soften rows use default editors.
                    currentRow.Properties.RowEdit = editorItemFieldsKeys;
                    currentRow.Properties.Value = this.ChromaType;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow(SR.AlphaFunction_LowBoundField);
                    currentRow.Properties.Caption = SR.AlphaFunction_LowBound;
                    currentRow.Properties.Value = this.AlphaFunction_LowBound;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow(SR.AlphaFunction_UpperBoundField);
                    currentRow.Properties.Caption = SR.AlphaFunction_UpperBound;
                    currentRow.Properties.Value = this.AlphaFunction_UpperBound;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow(SR.SoftenGreenField);
                    currentRow.Properties.Caption = SR.SoftenGreen;
                    currentRow.Properties.Value = this.SoftenGreen;
                    category.ChildRows.Add(currentRow);

                    vg.Rows.Add(category);
                }
            }

            // Spline category with the spline order and the number of points in the curve, both on
            // default editors.
            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaSplineShape)))
            {
                category = new CategoryRow(SR.Spline);
                currentRow = new EditorRow(SR.OrderField);
                currentRow.Properties.Caption = SR.Order;
                currentRow.Properties.Value = Order;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.NumPointsInCurveField);
                currentRow.Properties.Caption = SR.NumPointsInCurve;
                currentRow.Properties.Value = NumPointsInCurve;
                category.ChildRows.Add(currentRow);

                vg.Rows.Add(category);
            }

            // Group shape: one combo lists the group's members for the Shape row, and selection
            // changes go to OnEditorItemChanged. this.Shape must be a GroupShape here, otherwise
            // the cast throws InvalidCastException.
            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaGroupShape)))
            {
                int groupEditorIndex = vg.RepositoryItems.Count;
                RepositoryItemComboBox groupEditor = new RepositoryItemComboBox();
                groupEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                groupEditor.SelectedIndexChanged += new EventHandler(OnEditorItemChanged);
                vg.RepositoryItems.Add(groupEditor);
                category = new CategoryRow(SR.MemberShape);
                GroupShape thisGroup = (GroupShape)this.Shape;
                // BeginUpdate and EndUpdate batch the item additions into a single update of the
                // combo.
                groupEditor.BeginUpdate();
                for (int j = 0; j < thisGroup.Shapes.Count; j++)
                {
                    // The member's type name, without its namespace. Each entry reads as
                    // "<name> (<j>)", and the index in brackets keeps two members of the same type
                    // distinct.
                    string shapeName = thisGroup.Shapes[j].GetType().Name;
                    int indexRow = groupEditor.Items.Add(string.Format("{0} ({1})", shapeName, j));
                }
                groupEditor.EndUpdate();
                currentRow = new EditorRow(SR.Shape);
                currentRow.Properties.Caption = SR.Shape;
                // The member list combo is assigned directly as the row's editor.
                currentRow.Properties.RowEdit = groupEditor;

                // The row starts on the first member's entry, built with the same format as the
                // list, so a group whose first member's type name is X shows "X (0)". An empty
                // group adds the row with no value set.
                if (groupEditor.Items.Count > 0)
                {
                    string shapeName = thisGroup.Shapes[0].GetType().Name;
                    currentRow.Properties.Value = string.Format("{0} ({1})", shapeName, 0);
                }

                category.ChildRows.Add(currentRow);
                vg.Rows.Add(category);
            }

            if (shapeIndex == Globals.GetShapeIndex(typeof(MediaTextExShape)))
            {
                // Repository layout for this block: textIndex is the memo editor for text, textIndex + 1
                // and textIndex + 2 are the StringAlignment combos, and textIndex + 3 is the checked
                // combo. The fill calls and RowEdit lookups below rely on these offsets.
                int textIndex = vg.RepositoryItems.Count;
                // Memo popup editor for the text. It gets a Close-glyph button handled by
                // OnMemoButtonClick, no icon, a vertical scroll bar and a 400 by 50 popup, and it
                // backs both the Text row and the BindingText row.
                RepositoryItemMemoExEdit textMemoEditor = new RepositoryItemMemoExEdit();
                DevExpress.XtraEditors.Controls.EditorButton closeButton =
                    new DevExpress.XtraEditors.Controls.EditorButton(
                      DevExpress.XtraEditors.Controls.ButtonPredefines.Close);
                textMemoEditor.Buttons.Add(closeButton);
                textMemoEditor.ButtonClick += this.OnMemoButtonClick;
                textMemoEditor.ShowIcon = false;
                textMemoEditor.ScrollBars = ScrollBars.Vertical;
                textMemoEditor.PopupFormSize = new Size(400, 50);
                int memoIndex = vg.RepositoryItems.Add(textMemoEditor);

                int alignmentIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());

                int lineAlignmentIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());

                RepositoryItemCheckedComboBoxEdit checkedComboEditor = new RepositoryItemCheckedComboBoxEdit();
                vg.RepositoryItems.Add(checkedComboEditor);


                // textIndex + 1 feeds the Alignment row and textIndex + 2 feeds the LineAlignment row.
                // Both lists hold the same StringAlignment names.
                ComboBoxHelper.Fill(vg.RepositoryItems[textIndex + 1] as RepositoryItemComboBox, Enum.GetNames(typeof(StringAlignment)));
                ComboBoxHelper.Fill(vg.RepositoryItems[textIndex + 2] as RepositoryItemComboBox, Enum.GetNames(typeof(StringAlignment)));

                category = null;
                category = new CategoryRow(SR.TextShape);
                // Text and binding text rows appear only in the full editor; the current-frame
                // editor shows the formatting rows that follow.
                if (!isCurrentFrameEditor)
                {
                    currentRow = new EditorRow(SR.Text);
                    currentRow.Properties.Caption = SR.Text;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[textIndex];
                    currentRow.Properties.Value = this.Text;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow(SR.BindingTextField);
                    currentRow.Properties.Caption = SR.BindingText;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[textIndex];
                    currentRow.Properties.Value = this.BindingText;
                    int bindingTextRowIndex = category.ChildRows.Add(currentRow);
                }

                // Font height is always shown and uses the grid's default editor.
                currentRow = new EditorRow(SR.FontHeightField);
                currentRow.Properties.Caption = SR.FontHeight;
                currentRow.Properties.Value = this.FontHeight;
                int fontHeightRowIndex = category.ChildRows.Add(currentRow);

                // Font fill editors take six slots from indexEditorFontFill: 0 fill style, 1
                // linear direction, 2 button edit, 3 radial position, 4 gradient style, 5
                // auto-size mode. For a text shape nothing is added before its block, so textIndex
                // is 2, the four text items fill 2 to 5, and this group starts at 6.
                int indexEditorFontFill = vg.RepositoryItems.Count;
                RepositoryItemComboBox fillStyleCombo = new RepositoryItemComboBox();
                int fillStyleIndex = vg.RepositoryItems.Add(fillStyleCombo);

                RepositoryItemComboBox linearDirectionCombo = new RepositoryItemComboBox();
                int linearDirectionIndex = vg.RepositoryItems.Add(linearDirectionCombo);

                RepositoryItemButtonEdit fontFillButtonEdit = new RepositoryItemButtonEdit();
                int fontFillButtonIndex = vg.RepositoryItems.Add(fontFillButtonEdit);

                vg.RepositoryItems.Add(new RepositoryItemComboBox());

                int editorFontGradStyleIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());

                vg.RepositoryItems.Add(new RepositoryItemComboBox());

                // Each fill uses the enum's names, so the combos hold names such as the FillStyle
                // member names, and the rows pick them by the offsets listed above.
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill] as RepositoryItemComboBox, Enum.GetNames(typeof(FillStyle)));
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill + 1] as RepositoryItemComboBox, Enum.GetNames(typeof(QuickGradientLinearDirection)));
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill + 3] as RepositoryItemComboBox, Enum.GetNames(typeof(QuickGradientRadialPosition)));
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill + 4] as RepositoryItemComboBox, Enum.GetNames(typeof(GradientStyle)));
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill + 5] as RepositoryItemComboBox, Enum.GetNames(typeof(VideoTimeline.MediaDraw.Shapes.AutoSizeMode)));

                // Font fill rows in display order: fill style, text color, gradient style, linear
                // direction, radial origin and gradient end color.
                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Fill;
                currentRow.Properties.FieldName = SR.FontFillStyle;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill];
                currentRow.Properties.Value = this.FontFillStyle;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextColor;
                currentRow.Properties.FieldName = SR.FontColor;
                // Both text color rows use the shared color editor at repItemIndex, which is index
                // 0.
                currentRow.Properties.RowEdit = vg.RepositoryItems[repItemIndex];
                currentRow.Properties.Value = this.FontColor;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextGradientStyle;
                currentRow.Properties.FieldName = SR.FontGradientStyle;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill + 4];
                currentRow.Properties.Value = this.FontGradientStyle;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextQuickGradientLinearDirection;
                currentRow.Properties.FieldName = SR.FontLinearGradientDirection;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill + 1];
                currentRow.Properties.Value = this.FontLinearGradientDirection;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextQuickGradientRadialPosition;
                currentRow.Properties.FieldName = SR.FontRadialGradientOrigin;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill + 3];
                currentRow.Properties.Value = this.FontRadialGradientOrigin;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextGradientToColor;
                currentRow.Properties.FieldName = SR.FontGradientToColor;
                currentRow.Properties.RowEdit = vg.RepositoryItems[repItemIndex];
                currentRow.Properties.Value = this.FontGradientToColor;
                category.ChildRows.Add(currentRow);

                // The text angle row is bound to the Angle property, which is separate from the
                // Rotangle used by the shape angle rows above.
                currentRow = new EditorRow(SR.AngleField); currentRow.Properties.Caption = SR.TextAngle;
                currentRow.Properties.Value = this.Angle;
                category.ChildRows.Add(currentRow);

                // The alignment and line alignment rows use the two StringAlignment combos at
                // textIndex + 1 and textIndex + 2.
                currentRow = new EditorRow(SR.Alignment); currentRow.Properties.Caption = SR.Alignment;
                currentRow.Properties.RowEdit = vg.RepositoryItems[textIndex + 1];
                currentRow.Properties.Value = this.Alignment;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.LineAlignmentField);
                currentRow.Properties.Caption = SR.LineAlignment;
                currentRow.Properties.RowEdit = vg.RepositoryItems[textIndex + 2];
                currentRow.Properties.Value = this.LineAlignment;
                category.ChildRows.Add(currentRow);

                // This subcategory, captioned Text Rendering Hints, holds the string format flag rows.
                // Smoothing mode is set in the Options category.
                CategoryRow formatFlagsCategory = new CategoryRow(SR.TextRenderingHints);

                // Nine format flag rows follow, one per FormatFlags_ property, each on the default
                // editor for its value type.
                currentRow = new EditorRow(SR.FormatFlags_DirectionRightToLeftField);
                currentRow.Properties.Caption = SR.FormatFlags_DirectionRightToLeft;
                currentRow.Properties.Value = FormatFlags_DirectionRightToLeft;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_DirectionVerticalField);
                currentRow.Properties.Caption = SR.FormatFlags_DirectionVertical;
                currentRow.Properties.Value = FormatFlags_DirectionVertical;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_FitBlackBoxField);
                currentRow.Properties.Caption = SR.FormatFlags_FitBlackBox;
                currentRow.Properties.Value = FormatFlags_FitBlackBox;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_DisplayFormatControlField);
                currentRow.Properties.Caption = SR.FormatFlags_DisplayFormatControl;
                currentRow.Properties.Value = FormatFlags_DisplayFormatControl;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_NoFontFallbackField);
                currentRow.Properties.Caption = SR.FormatFlags_NoFontFallback;
                currentRow.Properties.Value = FormatFlags_NoFontFallback;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_MeasureTrailingSpacesField);
                currentRow.Properties.Caption = SR.FormatFlags_MeasureTrailingSpaces;
                currentRow.Properties.Value = FormatFlags_MeasureTrailingSpaces;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_NoWrapField);
                currentRow.Properties.Caption = SR.FormatFlags_NoWrap;
                currentRow.Properties.Value = FormatFlags_NoWrap;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_LineLimitField);
                currentRow.Properties.Caption = SR.FormatFlags_LineLimit;
                currentRow.Properties.Value = FormatFlags_LineLimit;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_NoClipField);
                currentRow.Properties.Caption = SR.FormatFlags_NoClip;
                currentRow.Properties.Value = FormatFlags_NoClip;
                formatFlagsCategory.ChildRows.Add(currentRow);

                // The flag category is nested as a child of the text category, so it folds and
                // unfolds inside it.
                category.ChildRows.Add(formatFlagsCategory);

                // The autosize row takes the AutoSizeMode combo at offset 5 of the font fill
                // group.
                currentRow = new EditorRow(SR.TextAutoSizeMode);
                currentRow.Properties.Caption = SR.Autosize;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill+5];
                currentRow.Properties.Value = this.TextAutoSizeMode;
                category.ChildRows.Add(currentRow);

                vg.Rows.Add(category);
            }

            // From here the code runs for every shape except the area guide. This larger memo
            // editor, with a 400 by 200 popup, a vertical scroll bar and no icon, is used only by
            // the Bounds row.
            int memoEditorIndex = vg.RepositoryItems.Count;
            RepositoryItemMemoExEdit memoEditor = new RepositoryItemMemoExEdit();
            memoEditor.PopupFormSize = new System.Drawing.Size(400, 200);
            memoEditor.ScrollBars = ScrollBars.Vertical;
            memoEditor.ShowIcon = false;
            vg.RepositoryItems.Add(memoEditor);

            // Smoothing mode combo listing the SmoothingMode enum names, filled inside BeginUpdate
            // and EndUpdate and with its text box hidden.
            RepositoryItemComboBox comboSmoothingMode = new RepositoryItemComboBox();
            comboSmoothingMode.BeginUpdate();
            ComboBoxHelper.Fill(comboSmoothingMode, Enum.GetNames(typeof(System.Drawing.Drawing2D.SmoothingMode)));
            comboSmoothingMode.EndUpdate();
            comboSmoothingMode.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            int smoothingIndex = vg.RepositoryItems.Add(comboSmoothingMode);

            // Composite operation combo whose items come from
            // ComboBoxHelper2.FillCompositeOperations; its text box is hidden as well.
            RepositoryItemComboBox comboCompositeOperation = new RepositoryItemComboBox();
            comboCompositeOperation.BeginUpdate();
            ComboBoxHelper2.FillCompositeOperations(comboCompositeOperation);
            comboCompositeOperation.EndUpdate();
            comboCompositeOperation.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            int compositeOperationIndex = vg.RepositoryItems.Add(comboCompositeOperation);

            // Options category. Name and Visible are shown only in the full editor; composite
            // operation, outline effect, smoothing mode and bounds are shown in both modes.
            category = new CategoryRow(SR.Options);
            if (!isCurrentFrameEditor)
            {
                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Name; currentRow.Properties.FieldName = SR.Name;
                currentRow.Properties.Value = this.Name;
                category.ChildRows.Add(currentRow);
            }

            if (!isCurrentFrameEditor)
            {
                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Visible;
                currentRow.Properties.FieldName = SR.Visible;
                currentRow.Properties.Value = this.Visible;
                category.ChildRows.Add(currentRow);
            }

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.CompositeOperation;
            currentRow.Properties.FieldName = SR.CompositeOperationField;
            currentRow.Properties.RowEdit = comboCompositeOperation;
            currentRow.Properties.Value = this.CompositeOperation;
            category.ChildRows.Add(currentRow);

            currentRow = new EditorRow(SR.OutlineEffectField);
            currentRow.Properties.Caption = SR.OutlineEffect;
            currentRow.Properties.RowEdit = outlineEffectCombo;
            // The outline row uses the shared outline combo registered at index 1 near the start
            // of the method.
            currentRow.Properties.Value = this.OutlineEffect;
            category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.SmoothingMode;
            currentRow.Properties.FieldName = SR.SmoothingModeField;
            currentRow.Properties.RowEdit = comboSmoothingMode;
            currentRow.Properties.Value = this.SmoothingMode;
            category.ChildRows.Add(currentRow);

            // Spin editor limited to the range 0 to 255. It is shared by the thickness and
            // transparency rows of the drop shadow and glow categories, including those of the
            // inside-text group, which refer to this object directly rather than by index.
            RepositoryItemSpinEdit spinEditor = new RepositoryItemSpinEdit();
            spinEditor.MinValue = 0;
            spinEditor.MaxValue = 255;
            int spinEditorIndex = vg.RepositoryItems.Add(spinEditor);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.Bounds;
            currentRow.Properties.FieldName = SR.Bounds;
            currentRow.Properties.RowEdit = vg.RepositoryItems[memoEditorIndex];
            // Bounds is shown in the large memo editor registered at memoEditorIndex.
            currentRow.Properties.Value = this.Bounds;
            category.ChildRows.Add(currentRow);

            vg.Rows.Add(category);

            //-------------------------
            // Fonts
            if (baseShape.FontStyle != null)
            {
                // Font category, present only when the base shape has a FontStyle. Two items are
                // registered in a row: a combo of font family names at fontIndex and a single
                // check edit at fontIndex + 1, which the four style rows share.
                int fontIndex = vg.RepositoryItems.Count;
                vg.RepositoryItems.Add(new RepositoryItemComboBox());

                vg.RepositoryItems.Add(new RepositoryItemCheckEdit());

                // The item at fontIndex was added as a combo just above, so the as cast yields
                // that combo, whose text box is then hidden.
                RepositoryItemComboBox item = vg.RepositoryItems[fontIndex] as RepositoryItemComboBox;
                item.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

                // FontFamily.Families returns the font families installed on the machine; the
                // combo gets one entry per family name in that array's order.
                FontFamily[] fontFamilies = FontFamily.Families;
                item.BeginUpdate();
                for (int ix = 0; ix < fontFamilies.Length; ix++)
                {
                    item.Items.Add(fontFamilies[ix].Name);
                }
                item.EndUpdate();

                category = new CategoryRow(SR.Font);
                currentRow = new EditorRow(SR.FontName);
                currentRow.Properties.Caption = SR.FaceName;
                currentRow.Properties.RowEdit = vg.RepositoryItems[fontIndex];
                currentRow.Properties.Value = FontName;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.Bold); currentRow.Properties.Caption = SR.Bold;
                // Bold, italic, underline and strikeout all point at the same check edit at
                // fontIndex + 1.
                currentRow.Properties.RowEdit = vg.RepositoryItems[(fontIndex + 1)];
                currentRow.Properties.Value = Bold;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.Italic); currentRow.Properties.Caption = SR.Italic;
                currentRow.Properties.RowEdit = vg.RepositoryItems[(fontIndex + 1)];
                currentRow.Properties.Value = Italic;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.Underline); currentRow.Properties.Caption = SR.Underline;
                currentRow.Properties.RowEdit = vg.RepositoryItems[(fontIndex + 1)];
                currentRow.Properties.Value = Underline;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.Strikeout); currentRow.Properties.Caption = SR.Strikeout;
                currentRow.Properties.RowEdit = vg.RepositoryItems[(fontIndex + 1)];
                currentRow.Properties.Value = Strikeout;
                category.ChildRows.Add(currentRow);

                vg.Rows.Add(category);
            }

            //-------------------------
            // Line
            if (baseShape.PenStyle != null)
            {
                // Line category for shapes with a PenStyle, except the still image, animated GIF,
                // image warp and video warp shapes; a MediaVideoShape with a pen style still gets
                // it. It registers two combos, LineStyle at lineIndex and DashStyle at lineIndex +
                // 1.
                if (shapeIndex != Globals.GetShapeIndex(typeof(MediaImageShape))
                    && shapeIndex != Globals.GetShapeIndex(typeof(MediaAnimatedGifShape))
                    && shapeIndex != Globals.GetShapeIndex(typeof(MediaImageWarpShape))
                    && shapeIndex != Globals.GetShapeIndex(typeof(MediaVideoWarpShape))
                    )
                {
                    int lineIndex = vg.RepositoryItems.Count;
                    vg.RepositoryItems.Add(new RepositoryItemComboBox());

                    vg.RepositoryItems.Add(new RepositoryItemComboBox());

                    ComboBoxHelper.Fill(vg.RepositoryItems[lineIndex] as RepositoryItemComboBox, Enum.GetNames(typeof(LineStyle)));
                    ComboBoxHelper.Fill(vg.RepositoryItems[lineIndex + 1] as RepositoryItemComboBox, Enum.GetNames(typeof(System.Drawing.Drawing2D.DashStyle)));

                    category = new CategoryRow(SR.Line);
                    currentRow = new EditorRow();
                    currentRow.Properties.Caption = SR.LineStyle;
                    currentRow.Properties.FieldName = SR.PenStyle;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[lineIndex];
                    currentRow.Properties.Value = this.PenStyle;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow();
                    currentRow.Properties.Caption = SR.LineColor;
                    currentRow.Properties.FieldName = SR.PenColor;
                    // Line color uses the shared color editor; the thickness row further down
                    // keeps the default editor, not the 0 to 255 spin editor.
                    currentRow.Properties.RowEdit = vg.RepositoryItems[repItemIndex];
                    currentRow.Properties.Value = this.PenColor;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow();
                    currentRow.Properties.Caption = SR.DashStyle;
                    currentRow.Properties.FieldName = SR.DashStyleField;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[lineIndex + 1];
                    currentRow.Properties.Value = this.DashStyle;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow();
                    currentRow.Properties.Caption = SR.Thickness;
                    currentRow.Properties.FieldName = SR.PenThickness;
                    currentRow.Properties.Value = this.PenThickness;
                    category.ChildRows.Add(currentRow);

                    vg.Rows.Add(category);
                }
            }

            //-------------------------
            // Brush
           
            if (baseShape.BrushStyle != null)
            {
                // Brush category under the same exclusions as the line category. Five items start
                // at brushIndex: fill style at 0, linear direction at 1, a button edit at 2,
                // radial position at 3 and gradient style at 4, the same offsets the text shape's
                // font fill group uses.
                if (shapeIndex != Globals.GetShapeIndex(typeof(MediaImageShape))
                    && shapeIndex != Globals.GetShapeIndex(typeof(MediaAnimatedGifShape))
                    && shapeIndex != Globals.GetShapeIndex(typeof(MediaImageWarpShape))
                    && shapeIndex != Globals.GetShapeIndex(typeof(MediaVideoWarpShape))
                    )
                {
                    int brushIndex = vg.RepositoryItems.Count;
                    vg.RepositoryItems.Add(new RepositoryItemComboBox());
                    RepositoryItemComboBox comboFillStyles = new RepositoryItemComboBox();
                    int comboFillStyleIndex = vg.RepositoryItems.Add(comboFillStyles);
                    RepositoryItemButtonEdit buttonQuickGradientFillStyles = new RepositoryItemButtonEdit();
                    int buttonEditorFillStyleIndex = vg.RepositoryItems.Add(buttonQuickGradientFillStyles);
                    vg.RepositoryItems.Add(new RepositoryItemComboBox());

                    int comboGradientStyleIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());

                    ComboBoxHelper.Fill(vg.RepositoryItems[brushIndex] as RepositoryItemComboBox, Enum.GetNames(typeof(FillStyle)));
                    ComboBoxHelper.Fill(vg.RepositoryItems[brushIndex + 1] as RepositoryItemComboBox, Enum.GetNames(typeof(QuickGradientLinearDirection)));
                    ComboBoxHelper.Fill(vg.RepositoryItems[brushIndex + 3] as RepositoryItemComboBox, Enum.GetNames(typeof(QuickGradientRadialPosition)));
                    ComboBoxHelper.Fill(vg.RepositoryItems[brushIndex + 4] as RepositoryItemComboBox, Enum.GetNames(typeof(GradientStyle)));

                    // Brush rows in display order: fill style, brush color, gradient style, linear
                    // direction, radial origin and gradient end color. Both colors use the shared
                    // color editor.
                    category = new CategoryRow(SR.Brush);
                    currentRow = new EditorRow();
                    currentRow.Properties.Caption = SR.BrushStyle;
                    currentRow.Properties.FieldName = SR.FillStyle;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[brushIndex];
                    currentRow.Properties.Value = this.FillStyle;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow(); currentRow.Properties.Caption = SR.BrushColor;
                    currentRow.Properties.FieldName = SR.Color;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[repItemIndex];
                    currentRow.Properties.Value = this.Color;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow(); currentRow.Properties.Caption = SR.BrushGradientStyle;
                    currentRow.Properties.FieldName = SR.GradientStyle;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[brushIndex + 4];
                    currentRow.Properties.Value = this.GradientStyle;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow();
                    currentRow.Properties.Caption = SR.QuickGradientLinearDirection;
                    currentRow.Properties.FieldName = SR.LinearGradientDirection;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[brushIndex + 1];
                    currentRow.Properties.Value = this.LinearGradientDirection;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow();
                    currentRow.Properties.Caption = SR.QuickGradientRadialPosition;
                    currentRow.Properties.FieldName = SR.RadialGradientOrigin;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[brushIndex + 3];
                    currentRow.Properties.Value = this.RadialGradientOrigin;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow();
                    currentRow.Properties.Caption = SR.BrushGradientToColor;
                    currentRow.Properties.FieldName = SR.GradientToColor;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[repItemIndex];
                    currentRow.Properties.Value = this.GradientToColor;
                    category.ChildRows.Add(currentRow);

                    vg.Rows.Add(category);
                }
            }

            // Symbol category when the base shape has a SymbolStyle. A button edit at repSymIndex
            // comes first, then the symbol combo at repSymIndex + 1, which equals symbolIndex and
            // is the editor of the Symbol row.
            if (baseShape.SymbolStyle != null)
            {
                int repSymIndex = vg.RepositoryItems.Count;
                vg.RepositoryItems.Add(new RepositoryItemButtonEdit());
                int symbolIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());

                category = new CategoryRow(SR.SymbolCategory);
                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Symbol;
                currentRow.Properties.FieldName = SR.SymbolIndex;
                currentRow.Properties.RowEdit = vg.RepositoryItems[repSymIndex + 1];
                // The combo is filled with the feature symbols by
                // ComboBoxHelper.FillWithFeatureSymbols, and the row's value is SymbolIndex.
                ComboBoxHelper.FillWithFeatureSymbols(vg.RepositoryItems[repSymIndex + 1] as RepositoryItemComboBox);
                currentRow.Properties.Value = this.SymbolIndex;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.SymbolHeight;
                currentRow.Properties.FieldName = SR.SymbolHeightField;
                // Symbol height uses the grid's default editor.
                currentRow.Properties.Value = SymbolHeight;
                category.ChildRows.Add(currentRow);

                vg.Rows.Add(category);
            }

            //-------------------------
            // Shadow
            category = new CategoryRow(SR.DropShadow);
            // Drop shadow category, added for every shape that reaches this point: visibility, X
            // and Y offsets, thickness and transparency on the 0 to 255 spin editor, extruded and
            // diffused flags, and a color on the shared color editor.
            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.ShowShadow;
            currentRow.Properties.FieldName = SR.DropShadowVisible;
            currentRow.Properties.Value = this.DropShadowVisible;
            category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.Xoffset; 
            currentRow.Properties.FieldName = SR.DropShadowOffsetX;
            currentRow.Properties.Value = this.DropShadowOffsetX;
            int IndexRowxoffset = category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.Yoffset; 
            currentRow.Properties.FieldName = SR.DropShadowOffsetY;
            currentRow.Properties.Value = this.DropShadowOffsetY;
            int IndexRowYOffset = category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.ShadowThickness; 
            currentRow.Properties.FieldName = SR.DropShadowThickness;
            currentRow.Properties.RowEdit = spinEditor;
            currentRow.Properties.Value = this.DropShadowThickness;
            int IndexRowThickness = category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.Extruded; 
            currentRow.Properties.FieldName = SR.DropShadowExtruded;
            currentRow.Properties.Value = this.DropShadowExtruded;
            category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.Diffused; 
            currentRow.Properties.FieldName = SR.DropShadowDiffused;
            currentRow.Properties.Value = this.DropShadowDiffused;
            category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.ShadowColor;
            currentRow.Properties.FieldName = SR.DropShadowColor;
            currentRow.Properties.RowEdit = colorEditor;
            currentRow.Properties.Value = this.DropShadowColor;
            int IndexRowShadowColor = category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.Transparency;
            currentRow.Properties.FieldName = SR.DropShadowTransparency;
            // ReadOnly is set to false explicitly on the transparency row; the other shadow rows
            // leave it at its default.
            currentRow.Properties.ReadOnly = false;
            currentRow.Properties.RowEdit = spinEditor;
            currentRow.Properties.Value = this.DropShadowTransparency;
            int IndexRowTransparency = category.ChildRows.Add(currentRow);
            // The drop shadow category comes after the symbol category and before glow in the
            // grid.
            int dropShadowCategoryIndex = vg.Rows.Add(category);

            // Glow category: visibility, two outline colors on the shared color editor, and inner
            // and outer thickness on the 0 to 255 spin editor.
            category = new CategoryRow(SR.Glow);
            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.ShowGlow; currentRow.Properties.FieldName = SR.GlowVisible;
            currentRow.Properties.Value = this.GlowVisible;
            int IndexRowGlowVisible = category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.OutlineColor1; 
            currentRow.Properties.FieldName = SR.GlowOutlineColor1;
            currentRow.Properties.RowEdit = colorEditor;
            currentRow.Properties.Value = this.GlowOutlineColor1;
            int IndexRowOutlineColor1 = category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.OutlineColor2; 
            currentRow.Properties.FieldName = SR.GlowOutlineColor2;
            currentRow.Properties.RowEdit = colorEditor;
            currentRow.Properties.Value = this.GlowOutlineColor2;
            category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.Inthickness; 
            currentRow.Properties.FieldName = SR.GlowThickness1;
            currentRow.Properties.RowEdit = spinEditor;
            currentRow.Properties.Value = this.GlowThickness1;
            int IndexRowOutlineThickness1 = category.ChildRows.Add(currentRow);

            currentRow = new EditorRow();
            currentRow.Properties.Caption = SR.Outthickness; 
            currentRow.Properties.FieldName = SR.GlowThickness2;
            currentRow.Properties.RowEdit = spinEditor;
            currentRow.Properties.Value = this.GlowThickness2;
            category.ChildRows.Add(currentRow);

            vg.Rows.Add(category);

            // The inside-text group is added only for these base shape types, and only when
            // MediaDrawUtils.GetTextExShape finds a text shape for the base shape.
            if (baseShape is VideoTimeline.MediaDraw.Shapes.MoreShapes.MediaBaseRectShape
                || baseShape is VideoTimeline.MediaDraw.Shapes.MediaEllipseShape
                || baseShape is VideoTimeline.MediaDraw.Shapes.MediaArcShape
                || baseShape is VideoTimeline.MediaDraw.Shapes.MediaPolygonShape
                || baseShape is VideoTimeline.MediaDraw.Shapes.MediaRoundRectangleShape
                || baseShape is VideoTimeline.MediaDraw.Shapes.MoreShapes.MediaDiagonalRoundRectShape
                )
            {
                MediaTextExShape tShape = MediaDrawUtils.GetTextExShape(baseShape);
                // A null text shape returns here, leaving the grid with every category already
                // added above and no inside-text group.
                if (tShape == null)
                {
                    return;
                }

                // insideTextParentRow collects three subcategories, text, drop shadow and glow,
                // and is added to the grid as one top-level row at the end.
                var insideTextParentRow = new CategoryRow(SR.InsideTextParentRows);

                // Inside-text layout: insideTextIndex/memoIndex is the memo, alignmentIndex and
                // lineAlignmentIndex are the alignment combos, and one more combo follows unfilled.
                int insideTextIndex = vg.RepositoryItems.Count;
                // This memo editor has the same button, handler, icon, scroll bar and popup
                // settings as the one in the text shape block, and backs the Text and BindingText
                // rows here.
                RepositoryItemMemoExEdit textMemoEditor = new RepositoryItemMemoExEdit();
                DevExpress.XtraEditors.Controls.EditorButton closeButton = new DevExpress.XtraEditors.Controls.EditorButton(
                  DevExpress.XtraEditors.Controls.ButtonPredefines.Close);
                textMemoEditor.Buttons.Add(closeButton);
                textMemoEditor.ButtonClick += this.OnMemoButtonClick;
                textMemoEditor.ShowIcon = false;
                textMemoEditor.ScrollBars = ScrollBars.Vertical;
                textMemoEditor.PopupFormSize = new Size(400, 50);
                int memoIndex = vg.RepositoryItems.Add(textMemoEditor);

                int alignmentIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());
                int lineAlignmentIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());
                vg.RepositoryItems.Add(new RepositoryItemComboBox());
                ComboBoxHelper.Fill(vg.RepositoryItems[alignmentIndex] as RepositoryItemComboBox, Enum.GetNames(typeof(StringAlignment)));
                ComboBoxHelper.Fill(vg.RepositoryItems[lineAlignmentIndex] as RepositoryItemComboBox, Enum.GetNames(typeof(StringAlignment)));

                // Text subcategory. Text and binding text again appear only in the full editor,
                // and the values come from the same Text, BindingText, font and alignment
                // properties the text shape block reads.
                category = new CategoryRow(SR.Text);
                if (!isCurrentFrameEditor)
                {
                    currentRow = new EditorRow(SR.Text); currentRow.Properties.Caption = SR.Text;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[memoIndex];
                    currentRow.Properties.Value = this.Text;
                    category.ChildRows.Add(currentRow);

                    currentRow = new EditorRow(SR.BindingTextField);
                    currentRow.Properties.Caption = SR.BindingText;
                    currentRow.Properties.RowEdit = vg.RepositoryItems[memoIndex];
                    currentRow.Properties.Value = this.BindingText;
                    int bindingTextRowIndex = category.ChildRows.Add(currentRow);
                }

                // The inside-text outline row reuses the shared outline combo registered near the
                // start but binds to the InsideTextOutlineEffect field.
                currentRow = new EditorRow(SR.InsideTextOutlineEffect);
                currentRow.Properties.Caption = SR.OutlineEffect;
                currentRow.Properties.RowEdit = outlineEffectCombo;
                currentRow.Properties.Value = this.InsideTextOutlineEffect;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FontHeightField);
                currentRow.Properties.Caption = SR.FontHeight;
                currentRow.Properties.Value = this.FontHeight;
                int fontHeightRowIndex = category.ChildRows.Add(currentRow);

                // Font fill group with the same six-slot layout and offsets as the text shape
                // block, so the same offsets pick fill style, linear direction, radial position
                // and gradient style.
                int indexEditorFontFill = vg.RepositoryItems.Count;
                RepositoryItemComboBox fillStyleCombo = new RepositoryItemComboBox();
                int fillStyleIndex = vg.RepositoryItems.Add(fillStyleCombo);
                RepositoryItemComboBox linearDirectionCombo = new RepositoryItemComboBox();
                int linearDirectionIndex = vg.RepositoryItems.Add(linearDirectionCombo);
                RepositoryItemButtonEdit fontFillButtonEdit = new RepositoryItemButtonEdit();
                int fontFillButtonIndex = vg.RepositoryItems.Add(fontFillButtonEdit);
                vg.RepositoryItems.Add(new RepositoryItemComboBox());
                int editorFontGradStyleIndex = vg.RepositoryItems.Add(new RepositoryItemComboBox());
                vg.RepositoryItems.Add(new RepositoryItemComboBox());
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill] as RepositoryItemComboBox, Enum.GetNames(typeof(FillStyle)));
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill + 1] as RepositoryItemComboBox, Enum.GetNames(typeof(QuickGradientLinearDirection)));
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill + 3] as RepositoryItemComboBox, Enum.GetNames(typeof(QuickGradientRadialPosition)));
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill + 4] as RepositoryItemComboBox, Enum.GetNames(typeof(GradientStyle)));
                ComboBoxHelper.Fill(vg.RepositoryItems[indexEditorFontFill + 5] as RepositoryItemComboBox, Enum.GetNames(typeof(VideoTimeline.MediaDraw.Shapes.AutoSizeMode)));

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Fill;
                currentRow.Properties.FieldName = SR.FontFillStyle;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill];
                currentRow.Properties.Value = this.FontFillStyle;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextColor;
                currentRow.Properties.FieldName = SR.FontColor;
                // The inside-text color rows also use the shared color editor at repItemIndex,
                // index 0.
                currentRow.Properties.RowEdit = vg.RepositoryItems[repItemIndex];
                currentRow.Properties.Value = this.FontColor;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextGradientStyle;
                currentRow.Properties.FieldName = SR.FontGradientStyle;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill + 4];
                currentRow.Properties.Value = this.FontGradientStyle;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextQuickGradientLinearDirection;
                currentRow.Properties.FieldName = SR.FontLinearGradientDirection;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill + 1];
                currentRow.Properties.Value = this.FontLinearGradientDirection;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextQuickGradientRadialPosition;
                currentRow.Properties.FieldName = SR.FontRadialGradientOrigin;
                currentRow.Properties.RowEdit = vg.RepositoryItems[indexEditorFontFill + 3];
                currentRow.Properties.Value = this.FontRadialGradientOrigin;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.TextGradientToColor;
                currentRow.Properties.FieldName = SR.FontGradientToColor;
                currentRow.Properties.RowEdit = vg.RepositoryItems[repItemIndex];
                currentRow.Properties.Value = this.FontGradientToColor;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.Alignment);
                currentRow.Properties.Caption = SR.Alignment;
                // Alignment and line alignment here are looked up through alignmentIndex and
                // lineAlignmentIndex rather than offsets from insideTextIndex.
                currentRow.Properties.RowEdit = vg.RepositoryItems[alignmentIndex];
                currentRow.Properties.Value = this.Alignment;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.LineAlignmentField);
                currentRow.Properties.Caption = SR.LineAlignment;
                currentRow.Properties.RowEdit = vg.RepositoryItems[lineAlignmentIndex];
                currentRow.Properties.Value = this.LineAlignment;
                category.ChildRows.Add(currentRow);

                CategoryRow formatFlagsCategory = new CategoryRow(SR.TextRenderingHints);

                currentRow = new EditorRow(SR.FormatFlags_DirectionRightToLeftField);
                currentRow.Properties.Caption = SR.FormatFlags_DirectionRightToLeft;
                currentRow.Properties.Value = FormatFlags_DirectionRightToLeft;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_DirectionVerticalField);
                currentRow.Properties.Caption = SR.FormatFlags_DirectionVertical;
                currentRow.Properties.Value = FormatFlags_DirectionVertical;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_FitBlackBoxField);
                currentRow.Properties.Caption = SR.FormatFlags_FitBlackBox;
                currentRow.Properties.Value = FormatFlags_FitBlackBox;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_DisplayFormatControlField);
                currentRow.Properties.Caption = SR.FormatFlags_DisplayFormatControl;
                currentRow.Properties.Value = FormatFlags_DisplayFormatControl;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_NoFontFallbackField);
                currentRow.Properties.Caption = SR.FormatFlags_NoFontFallback;
                currentRow.Properties.Value = FormatFlags_NoFontFallback;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_MeasureTrailingSpacesField);
                currentRow.Properties.Caption = SR.FormatFlags_MeasureTrailingSpaces;
                currentRow.Properties.Value = FormatFlags_MeasureTrailingSpaces;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_NoWrapField);
                currentRow.Properties.Caption = SR.FormatFlags_NoWrap;
                currentRow.Properties.Value = FormatFlags_NoWrap;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_LineLimitField);
                currentRow.Properties.Caption = SR.FormatFlags_LineLimit;
                currentRow.Properties.Value = FormatFlags_LineLimit;
                formatFlagsCategory.ChildRows.Add(currentRow);

                currentRow = new EditorRow(SR.FormatFlags_NoClipField);
                currentRow.Properties.Caption = SR.FormatFlags_NoClip;
                currentRow.Properties.Value = FormatFlags_NoClip;
                formatFlagsCategory.ChildRows.Add(currentRow);

                // The format flag subcategory sits inside the Text subcategory, which sits inside
                // insideTextParentRow, three levels deep.
                category.ChildRows.Add(formatFlagsCategory);

                insideTextParentRow.ChildRows.Add(category);


                //-------------------------
                // Shadow
                category = new CategoryRow(SR.DropShadow);
                // Drop shadow rows mirror the shape's own, but every field name and value uses the
                // InsideText-prefixed properties, so they edit the text's shadow separately from
                // the shape's shadow.
                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.ShowShadow;
                currentRow.Properties.FieldName = SR.InsideTextDropShadowVisible;
                currentRow.Properties.Value = this.InsideTextDropShadowVisible;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Xoffset;
                currentRow.Properties.FieldName = SR.InsideTextDropShadowOffsetX;
                currentRow.Properties.Value = this.InsideTextDropShadowOffsetX;
                IndexRowxoffset = category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Yoffset;
                currentRow.Properties.FieldName = SR.InsideTextDropShadowOffsetY;
                currentRow.Properties.Value = this.InsideTextDropShadowOffsetY;
                IndexRowYOffset = category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.ShadowThickness;
                currentRow.Properties.FieldName = SR.InsideTextDropShadowThickness;
                // Thickness and transparency reuse the same 0 to 255 spin editor object as the
                // shape's shadow rows.
                currentRow.Properties.RowEdit = spinEditor;
                currentRow.Properties.Value = this.InsideTextDropShadowThickness;
                IndexRowThickness = category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Extruded;
                currentRow.Properties.FieldName = SR.InsideTextDropShadowExtruded;
                currentRow.Properties.Value = this.InsideTextDropShadowExtruded;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Diffused;
                currentRow.Properties.FieldName = SR.InsideTextDropShadowDiffused;
                currentRow.Properties.Value = this.InsideTextDropShadowDiffused;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.ShadowColor;
                currentRow.Properties.FieldName = SR.InsideTextDropShadowColor;
                currentRow.Properties.RowEdit = colorEditor;
                currentRow.Properties.Value = this.InsideTextDropShadowColor;
                IndexRowShadowColor = category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Transparency;
                currentRow.Properties.FieldName = SR.InsideTextDropShadowTransparency;
                currentRow.Properties.ReadOnly = false;
                currentRow.Properties.RowEdit = spinEditor;
                currentRow.Properties.Value = this.InsideTextDropShadowTransparency;
                IndexRowTransparency = category.ChildRows.Add(currentRow);
                insideTextParentRow.ChildRows.Add(category);

                // Glow subcategory for the inside text, bound to the InsideTextGlow properties,
                // with colors on the shared color editor and thickness on the spin editor.
                category = new CategoryRow(SR.Glow);
                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.ShowGlow; 
                currentRow.Properties.FieldName = SR.InsideTextGlowVisible;
                currentRow.Properties.Value = this.InsideTextGlowVisible;
                IndexRowGlowVisible = category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.OutlineColor1;
                currentRow.Properties.FieldName = SR.InsideTextGlowOutlineColor1;
                currentRow.Properties.RowEdit = colorEditor;
                currentRow.Properties.Value = this.InsideTextGlowOutlineColor1;
                IndexRowOutlineColor1 = category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.OutlineColor2;
                currentRow.Properties.FieldName = SR.InsideTextGlowOutlineColor2;
                currentRow.Properties.RowEdit = colorEditor;
                currentRow.Properties.Value = this.InsideTextGlowOutlineColor2;
                category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Inthickness;
                currentRow.Properties.FieldName = SR.InsideTextGlowThickness1;
                currentRow.Properties.RowEdit = spinEditor;
                currentRow.Properties.Value = this.InsideTextGlowThickness1;
                IndexRowOutlineThickness1 = category.ChildRows.Add(currentRow);

                currentRow = new EditorRow();
                currentRow.Properties.Caption = SR.Outthickness;
                currentRow.Properties.FieldName = SR.InsideTextGlowThickness2;
                currentRow.Properties.RowEdit = spinEditor;
                currentRow.Properties.Value = this.InsideTextGlowThickness2;
                category.ChildRows.Add(currentRow);

                insideTextParentRow.ChildRows.Add(category);

                // The parent row is added last, so the inside-text settings appear after the
                // shape's own glow category.
                vg.Rows.Add(insideTextParentRow);
            }
        }
        #endregion
    }
}
