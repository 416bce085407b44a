/*
 * Exposes settings of the edited shape, baseShape, as flat properties, each forwarding to the
 * field of whichever shape type carries it. Every accessor tests baseShape against those types and
 * uses the first match, and a setter calls OnChanged only after a real write. Enum-valued settings
 * travel as member-name strings that the setters parse back. The button handlers change a row's
 * EditValue (a colour, a file name, a URL). The group's member combo instead swaps baseShape for
 * one member and rebuilds the grid's rows through AddRows.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Icm.MediaGis.Core;
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw.Shapes;
namespace Animator.MediaDrawEditor.GlobalEditors
{
	/// <summary>
	/// The grid's geometry, image and video, text, font, line, brush and symbol properties, and
	/// the editors' button handlers. A property of another kind of shape reads 0, false, empty or
	/// Transparent, and writes to it return without raising Changed.
	/// </summary>
	public partial class ShapeEditor
	{
		/// <summary>
		/// The grid this editor fills: the memo button closes its active editor, and the member
		/// combo clears and refills its rows.
		/// </summary>
		private VGridControlBase vg;
		/// <summary>
		/// Passed back to AddRows unchanged when the member combo rebuilds the rows.
		/// </summary>
		private bool isCurrentFrameEditor;

		#region Editor handlers
		/// <summary>
		/// The shared colour editor's button: picks the row's colour with its alpha.
		/// </summary>
		protected virtual void OnColorButtonClick(object sender, ButtonPressedEventArgs e) {
			// The row's value must be a boxed Color, because the cast below unboxes it and throws
			// on null or on any other type.
			BaseEdit edit = (BaseEdit)sender;
			using(Frm_ColorEditor dialog = new Frm_ColorEditor()) {
				System.Drawing.Color color = dialog.EnterDialog((System.Drawing.Color)edit.EditValue);
				// An empty colour leaves the row's value as it was; any other colour, alpha
				// included, replaces it.
				if(!color.IsEmpty)
					edit.EditValue = color;
			}
		}

		/// <summary>
		/// The ImageName row's button ("from URL"): the file at the address typed in the row is
		/// copied into the images folder (Globals.Preferences.ImagesPath), and the row takes its
		/// file name.
		/// </summary>
		protected virtual void OnImageButtonClick(object sender, ButtonPressedEventArgs e) {
			BaseEdit edit = (BaseEdit)sender;
			Uri address;
			// Only an absolute address goes on: a bare name such as pic.png fails TryCreate, and
			// the click does nothing.
			if(!Uri.TryCreate(Convert.ToString(edit.EditValue), UriKind.Absolute, out address))
				return;
			string fileName = Path.GetFileName(address.LocalPath);
			try {
				using(WebClient client = new WebClient())
					client.DownloadFile(address, Path.Combine(Globals.Preferences.ImagesPath, fileName));
			}
			catch(WebException ex) {
				// Only download failures are caught; they are shown and stop the handler, so the
				// row keeps the typed address. Other exceptions, such as a failure writing the
				// file, propagate.
				XtraMessageBox.Show(ex.Message);
				return;
			}
			// Reached only after the download returned, so the row never takes the name of a file
			// this handler failed to save.
			edit.EditValue = fileName;
		}

		/// <summary>
		/// The ImageUrl row's button ("from file"): the row takes the URL of the file chosen.
		/// </summary>
		protected virtual void OnImageFileButtonClick(object sender, ButtonPressedEventArgs e) {
			using(OpenFileDialog dialog = new OpenFileDialog()) {
				if(dialog.ShowDialog() == DialogResult.OK)
					((BaseEdit)sender).EditValue = new Uri(dialog.FileName).AbsoluteUri;
			}
		}

		/// <summary>
		/// The text memo's button ends the edit, keeping the text (Enter makes a new line there).
		/// </summary>
		protected virtual void OnMemoButtonClick(object sender, ButtonPressedEventArgs e) {
			// Closing the grid's editor posts the memo's text to the row, as any other end of edit
			// would.
			vg.CloseEditor();
		}

		/// <summary>
		/// The group's member combo: item j ("name (j)") shows the rows of the group's member j.
		/// From then on this editor edits that member, which the group holds, so storing the group
		/// stores the member's changes.
		/// </summary>
		protected virtual void OnEditorItemChanged(object sender, EventArgs e) {
			// Shape must be a GroupShape, and the combo's selected index is used directly as the
			// member index. Every accessor below then reads and writes that member instead of the
			// group.
			baseShape = ((GroupShape)Shape).Shapes[((ComboBoxEdit)sender).SelectedIndex];
			// Rows are cleared first, so the member's rows replace the previous shape's rows
			// instead of being appended to them.
			vg.Rows.Clear();
			// The row set is looked up from the member's runtime type, not from the group's type.
			AddRows(Globals.GetShapeIndex(baseShape.GetType()), vg, isCurrentFrameEditor, grapher);
		}
		#endregion

		#region Geometry
		/// <summary>
		/// There is no type check here: baseShape must be an IMediaShape, because the as cast gives
		/// null otherwise and the access below throws.
		/// </summary>
		public double Rotangle {
			get {
				IMediaShape mediaShape = this.baseShape as IMediaShape;
				return mediaShape.RotateAngle;
			}
			set {
				IMediaShape mediaShape = this.baseShape as IMediaShape;
				mediaShape.RotateAngle = value;
				OnChanged();
			}
		}

		/// <summary>
		/// The round rectangle's corner radius, or the arc's radius.
		/// </summary>
		public double Radius {
			get {
				if(baseShape is MediaRoundRectangleShape)
					return ((MediaRoundRectangleShape)baseShape).Radius;
				if(baseShape is ArcShape)
					return ((ArcShape)baseShape).Radius;
				return 0.0;
			}
			set {
				// The setter tests the types in the same order as the getter, so both always reach
				// the same field. The else return keeps OnChanged from firing when nothing was
				// written.
				if(baseShape is MediaRoundRectangleShape)
					((MediaRoundRectangleShape)baseShape).Radius = value;
				else if(baseShape is ArcShape)
					((ArcShape)baseShape).Radius = value;
				else
					return;
				OnChanged();
			}
		}

		public double CenterX {
			get {
				ArcShape arc = baseShape as ArcShape;
				return arc != null ? arc.Center.X : 0.0;
			}
			set {
				ArcShape arc = baseShape as ArcShape;
				if(arc == null)
					return;
				// Center is replaced by a new PointReal that keeps the current Y, so (10, 20) with
				// X set to 15 becomes (15, 20).
				arc.Center = new PointReal(value, arc.Center.Y);
				OnChanged();
			}
		}

		public double CenterY {
			get {
				ArcShape arc = baseShape as ArcShape;
				return arc != null ? arc.Center.Y : 0.0;
			}
			set {
				ArcShape arc = baseShape as ArcShape;
				if(arc == null)
					return;
				// Same as CenterX with the axes swapped: (10, 20) with Y set to 5 becomes (10, 5).
				arc.Center = new PointReal(arc.Center.X, value);
				OnChanged();
			}
		}

		/// <summary>
		/// The points of the curve of an arc, an ellipse or a spline.
		/// </summary>
		public int NumPointsInCurve {
			get {
				// Arcs, ellipses and splines each keep their own count; the first matching type
				// answers, and the setter tests the same order.
				if(baseShape is ArcShape)
					return ((ArcShape)baseShape).NumPointsInCurve;
				if(baseShape is EllipseShape)
					return ((EllipseShape)baseShape).NumPointsInCurve;
				if(baseShape is SplineShape)
					return ((SplineShape)baseShape).NumPointsInCurve;
				return 0;
			}
			set {
				if(baseShape is ArcShape)
					((ArcShape)baseShape).NumPointsInCurve = value;
				else if(baseShape is EllipseShape)
					((EllipseShape)baseShape).NumPointsInCurve = value;
				else if(baseShape is SplineShape)
					((SplineShape)baseShape).NumPointsInCurve = value;
				else
					return;
				OnChanged();
			}
		}

		public string ArcStyle {
			get {
				ArcShape arc = baseShape as ArcShape;
				// The style is shown as its enum member name; the setter parses that name back.
				return arc != null ? arc.ArcStyle.ToString() : string.Empty;
			}
			set {
				ArcShape arc = baseShape as ArcShape;
				if(arc == null)
					return;
				// Parsing ignores case, so any casing of a member name is accepted. A string that
				// is neither a member name nor a number makes Enum.Parse throw ArgumentException
				// before the arc is touched, so OnChanged is not reached.
				arc.ArcStyle = (Icm.MediaGis.Core.ArcStyle)Enum.Parse(typeof(Icm.MediaGis.Core.ArcStyle), value, true);
				OnChanged();
			}
		}

		public int Order {
			get {
				SplineShape spline = baseShape as SplineShape;
				return spline != null ? spline.Order : 0;
			}
			set {
				SplineShape spline = baseShape as SplineShape;
				if(spline == null)
					return;
				spline.Order = value;
				OnChanged();
			}
		}
		#endregion

		#region Image and video
		/// <summary>
		/// An image's file name, or a video's.
		/// </summary>
		public string ImageName {
			get {
				// The three image kinds store ImageName and the two video kinds VideoFileName, so
				// this one property covers the file of both images and videos.
				if(baseShape is MediaImageShape)
					return ((MediaImageShape)baseShape).ImageName;
				if(baseShape is MediaAnimatedGifShape)
					return ((MediaAnimatedGifShape)baseShape).ImageName;
				if(baseShape is MediaImageWarpShape)
					return ((MediaImageWarpShape)baseShape).ImageName;
				if(baseShape is MediaVideoShape)
					return ((MediaVideoShape)baseShape).VideoFileName;
				if(baseShape is MediaVideoWarpShape)
					return ((MediaVideoWarpShape)baseShape).VideoFileName;
				return string.Empty;
			}
			set {
				// Same type order as the getter. The animated GIF has a name here but no ImageUrl,
				// AsDataUrl or chroma key among these properties.
				if(baseShape is MediaImageShape)
					((MediaImageShape)baseShape).ImageName = value;
				else if(baseShape is MediaAnimatedGifShape)
					((MediaAnimatedGifShape)baseShape).ImageName = value;
				else if(baseShape is MediaImageWarpShape)
					((MediaImageWarpShape)baseShape).ImageName = value;
				else if(baseShape is MediaVideoShape)
					((MediaVideoShape)baseShape).VideoFileName = value;
				else if(baseShape is MediaVideoWarpShape)
					((MediaVideoWarpShape)baseShape).VideoFileName = value;
				else
					return;
				OnChanged();
			}
		}

		/// <summary>
		/// An image's URL, or a video's.
		/// </summary>
		public string ImageUrl {
			get {
				// Image shapes keep ImageUrl and video shapes keep VideoUrl. Animated GIFs are not
				// tested, so for them this reads empty and writes are dropped.
				if(baseShape is MediaImageShape)
					return ((MediaImageShape)baseShape).ImageUrl;
				if(baseShape is MediaImageWarpShape)
					return ((MediaImageWarpShape)baseShape).ImageUrl;
				if(baseShape is MediaVideoShape)
					return ((MediaVideoShape)baseShape).VideoUrl;
				if(baseShape is MediaVideoWarpShape)
					return ((MediaVideoWarpShape)baseShape).VideoUrl;
				return string.Empty;
			}
			set {
				if(baseShape is MediaImageShape)
					((MediaImageShape)baseShape).ImageUrl = value;
				else if(baseShape is MediaImageWarpShape)
					((MediaImageWarpShape)baseShape).ImageUrl = value;
				else if(baseShape is MediaVideoShape)
					((MediaVideoShape)baseShape).VideoUrl = value;
				else if(baseShape is MediaVideoWarpShape)
					((MediaVideoWarpShape)baseShape).VideoUrl = value;
				else
					return;
				OnChanged();
			}
		}

		public bool AsDataUrl {
			get {
				// Only the plain and the warped image shapes carry this flag.
				if(baseShape is MediaImageShape)
					return ((MediaImageShape)baseShape).AsDataUrl;
				if(baseShape is MediaImageWarpShape)
					return ((MediaImageWarpShape)baseShape).AsDataUrl;
				return false;
			}
			set {
				if(baseShape is MediaImageShape)
					((MediaImageShape)baseShape).AsDataUrl = value;
				else if(baseShape is MediaImageWarpShape)
					((MediaImageWarpShape)baseShape).AsDataUrl = value;
				else
					return;
				OnChanged();
			}
		}

		/// <summary>
		/// The image column whose value is shown in place of the file.
		/// </summary>
		public string FieldName {
			get {
				// MediaPictureShape, not MediaImageShape, is the type tested here and in Opacity;
				// the video warp shape also carries a field name.
				if(baseShape is MediaPictureShape)
					return ((MediaPictureShape)baseShape).FieldName;
				if(baseShape is MediaImageWarpShape)
					return ((MediaImageWarpShape)baseShape).FieldName;
				if(baseShape is MediaVideoWarpShape)
					return ((MediaVideoWarpShape)baseShape).FieldName;
				return string.Empty;
			}
			set {
				if(baseShape is MediaPictureShape)
					((MediaPictureShape)baseShape).FieldName = value;
				else if(baseShape is MediaImageWarpShape)
					((MediaImageWarpShape)baseShape).FieldName = value;
				else if(baseShape is MediaVideoWarpShape)
					((MediaVideoWarpShape)baseShape).FieldName = value;
				else
					return;
				OnChanged();
			}
		}

		public float Opacity {
			get {
				if(baseShape is MediaPictureShape)
					return ((MediaPictureShape)baseShape).Opacity;
				if(baseShape is MediaImageWarpShape)
					return ((MediaImageWarpShape)baseShape).Opacity;
				if(baseShape is MediaVideoWarpShape)
					return ((MediaVideoWarpShape)baseShape).Opacity;
				return 0f;
			}
			set {
				if(baseShape is MediaPictureShape)
					((MediaPictureShape)baseShape).Opacity = value;
				else if(baseShape is MediaImageWarpShape)
					((MediaImageWarpShape)baseShape).Opacity = value;
				else if(baseShape is MediaVideoWarpShape)
					((MediaVideoWarpShape)baseShape).Opacity = value;
				else
					return;
				OnChanged();
			}
		}

		public int MaxReflectionLength {
			get {
				MediaImageShape image = baseShape as MediaImageShape;
				// Only MediaImageShape carries a reflection length; a warped image reads 0 like
				// any other shape.
				return image != null ? image.MaxReflectionLength : 0;
			}
			set {
				MediaImageShape image = baseShape as MediaImageShape;
				if(image == null)
					return;
				image.MaxReflectionLength = value;
				OnChanged();
			}
		}

		public double SpeedFactor {
			get {
				if(baseShape is MediaVideoShape)
					return ((MediaVideoShape)baseShape).SpeedFactor;
				if(baseShape is MediaVideoWarpShape)
					return ((MediaVideoWarpShape)baseShape).SpeedFactor;
				return 0.0;
			}
			set {
				if(baseShape is MediaVideoShape)
					((MediaVideoShape)baseShape).SpeedFactor = value;
				else if(baseShape is MediaVideoWarpShape)
					((MediaVideoWarpShape)baseShape).SpeedFactor = value;
				else
					return;
				OnChanged();
			}
		}

		public bool Reverse {
			get {
				if(baseShape is MediaVideoShape)
					return ((MediaVideoShape)baseShape).Reverse;
				if(baseShape is MediaVideoWarpShape)
					return ((MediaVideoWarpShape)baseShape).Reverse;
				return false;
			}
			set {
				if(baseShape is MediaVideoShape)
					((MediaVideoShape)baseShape).Reverse = value;
				else if(baseShape is MediaVideoWarpShape)
					((MediaVideoWarpShape)baseShape).Reverse = value;
				else
					return;
				OnChanged();
			}
		}

		/// <summary>
		/// The chroma key properties go through here; a shape without one (null) reads defaults
		/// and ignores writes.
		/// </summary>
		ChromaKey getChromaKey() {
			// The key is looked up again on every access, so the chroma properties always follow
			// the current baseShape, including after the member combo has switched it.
			if(baseShape is MediaImageShape)
				return ((MediaImageShape)baseShape).ChromaKey;
			if(baseShape is MediaImageWarpShape)
				return ((MediaImageWarpShape)baseShape).ChromaKey;
			if(baseShape is MediaVideoShape)
				return ((MediaVideoShape)baseShape).ChromaKey;
			if(baseShape is MediaVideoWarpShape)
				return ((MediaVideoWarpShape)baseShape).ChromaKey;
			return null;
		}

		public string ChromaType {
			get {
				ChromaKey key = getChromaKey();
				// The chroma type travels as its enum name. The setter parses it ignoring case,
				// and an unknown name throws ArgumentException while the key is still unchanged.
				return key != null ? key.ChromaType.ToString() : string.Empty;
			}
			set {
				ChromaKey key = getChromaKey();
				if(key == null)
					return;
				key.ChromaType = (ChromaKeyType)Enum.Parse(typeof(ChromaKeyType), value, true);
				OnChanged();
			}
		}

		public float AlphaFunction_LowBound {
			get {
				ChromaKey key = getChromaKey();
				return key != null ? key.AlphaFunction_LowBound : 0f;
			}
			set {
				ChromaKey key = getChromaKey();
				if(key == null)
					return;
				// The two bounds are written independently; nothing here keeps the low bound below
				// the upper one.
				key.AlphaFunction_LowBound = value;
				OnChanged();
			}
		}

		public float AlphaFunction_UpperBound {
			get {
				ChromaKey key = getChromaKey();
				return key != null ? key.AlphaFunction_UpperBound : 0f;
			}
			set {
				ChromaKey key = getChromaKey();
				if(key == null)
					return;
				key.AlphaFunction_UpperBound = value;
				OnChanged();
			}
		}

		public bool SoftenGreen {
			get {
				ChromaKey key = getChromaKey();
				// The && short-circuits, so a shape without a key reads false without touching the
				// key.
				return key != null && key.SoftenGreen;
			}
			set {
				ChromaKey key = getChromaKey();
				if(key == null)
					return;
				key.SoftenGreen = value;
				OnChanged();
			}
		}
		#endregion

		#region Text
		/// <summary>
		/// Every text property calls getTextShape on each access. When it gives null, the property
		/// reads its default, and the setter writes nothing and skips OnChanged.
		/// </summary>
		public string Text {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.Text : string.Empty;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.Text = value;
					OnChanged();
				}
			}
		}

		public string BindingText {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.BindingText : string.Empty;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.BindingText = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The size of the text's font. Height is the text box's, which a shape holding the text
		/// sets to its own on every draw.
		/// </summary>
		public double FontHeight {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.FontHeightInPoints : 0.0;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					// The grid edits a double, but the text shape stores points as a float, so the
					// value is narrowed: 12.3 is stored as the nearest float, about 12.3000002.
					textShape.FontHeightInPoints = (float)value;
					OnChanged();
				}
			}
		}

		public double Angle {
			get {
				MediaTextExShape textShape = getTextShape();
				// This is the text shape's RotateAngle from getTextShape, while Rotangle reads
				// baseShape's own.
				return textShape != null ? textShape.RotateAngle : 0.0;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.RotateAngle = value;
					OnChanged();
				}
			}
		}

		public string InsideTextOutlineEffect {
			get {
				MediaTextExShape textShape = getTextShape();
				// The None fallback is applied before ToString, so with no text shape this reads
				// "None", not an empty string.
				return (textShape != null ? textShape.OutlineEffect : VideoTimeline.MediaDraw.Shapes.OutlineEffect.None).ToString();
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					// Parses ignoring case; an unknown name throws ArgumentException before the
					// effect or OnChanged is reached.
					textShape.OutlineEffect = (VideoTimeline.MediaDraw.Shapes.OutlineEffect)Enum.Parse(typeof(VideoTimeline.MediaDraw.Shapes.OutlineEffect), value, true);
					OnChanged();
				}
			}
		}

		public bool InsideTextDropShadowVisible {
			get {
				MediaTextExShape textShape = getTextShape();
				// Only the text shape is null-checked; its DropShadow must be present, or the read
				// and the write throw.
				return textShape != null && textShape.DropShadow.Visible;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.DropShadow.Visible = value;
					OnChanged();
				}
			}
		}

		public int InsideTextDropShadowOffsetX {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.DropShadow.OffsetX : 0;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.DropShadow.OffsetX = value;
					OnChanged();
				}
			}
		}

		public int InsideTextDropShadowOffsetY {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.DropShadow.OffsetY : 0;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.DropShadow.OffsetY = value;
					OnChanged();
				}
			}
		}

		public int InsideTextDropShadowThickness {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.DropShadow.Thickness : 0;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.DropShadow.Thickness = value;
					OnChanged();
				}
			}
		}

		public bool InsideTextDropShadowExtruded {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null && textShape.DropShadow.Extruded;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.DropShadow.Extruded = value;
					OnChanged();
				}
			}
		}

		public bool InsideTextDropShadowDiffused {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null && textShape.DropShadow.Diffused;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.DropShadow.Diffused = value;
					OnChanged();
				}
			}
		}

		public System.Drawing.Color InsideTextDropShadowColor {
			get {
				MediaTextExShape textShape = getTextShape();
				// Transparent is the fallback, so with no text shape the colour reads with alpha
				// 0.
				return textShape != null ? textShape.DropShadow.Color : System.Drawing.Color.Transparent;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.DropShadow.Color = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The alpha of the inside text's shadow colour, as DropShadowTransparency is the shape's.
		/// </summary>
		public byte InsideTextDropShadowTransparency {
			get {
				MediaTextExShape textShape = getTextShape();
				// Reads only the alpha byte of the shadow colour, from 0 to 255.
				return textShape != null ? textShape.DropShadow.Color.A : (byte)0;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					// FromArgb(alpha, colour) keeps the RGB and replaces only the alpha: a shadow
					// of (255, 0, 0, 0) set to 128 becomes (128, 0, 0, 0). Setting
					// InsideTextDropShadowColor afterwards replaces this alpha as well.
					textShape.DropShadow.Color = System.Drawing.Color.FromArgb(value, textShape.DropShadow.Color);
					OnChanged();
				}
			}
		}

		public bool InsideTextGlowVisible {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null && textShape.Glow.Visible;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.Glow.Visible = value;
					OnChanged();
				}
			}
		}

		public System.Drawing.Color InsideTextGlowOutlineColor1 {
			get {
				MediaTextExShape textShape = getTextShape();
				// The glow has two outlines, each with its own colour and thickness; the 1 and 2
				// properties address them separately.
				return textShape != null ? textShape.Glow.OutlineColor1 : System.Drawing.Color.Transparent;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.Glow.OutlineColor1 = value;
					OnChanged();
				}
			}
		}

		public System.Drawing.Color InsideTextGlowOutlineColor2 {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.Glow.OutlineColor2 : System.Drawing.Color.Transparent;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.Glow.OutlineColor2 = value;
					OnChanged();
				}
			}
		}

		public int InsideTextGlowThickness1 {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.Glow.Thickness1 : 0;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.Glow.Thickness1 = value;
					OnChanged();
				}
			}
		}

		public int InsideTextGlowThickness2 {
			get {
				MediaTextExShape textShape = getTextShape();
				return textShape != null ? textShape.Glow.Thickness2 : 0;
			}
			set {
				MediaTextExShape textShape = getTextShape();
				if(textShape != null) {
					textShape.Glow.Thickness2 = value;
					OnChanged();
				}
			}
		}
		#endregion

		#region Options, font, line, brush and symbol
		public string OutlineEffect {
			get {
				IMediaShape mediaShape = this.baseShape as IMediaShape;
				// Like Rotangle, this has no type check: baseShape must be an IMediaShape. It
				// reads baseShape's own effect, whereas InsideTextOutlineEffect reads the text
				// shape's.
				return mediaShape.OutlineEffect.ToString();
			}
			set {
				IMediaShape mediaShape = this.baseShape as IMediaShape;
				// Parsed ignoring case; an unknown name throws ArgumentException, and OnChanged is
				// not reached.
				mediaShape.OutlineEffect = (VideoTimeline.MediaDraw.Shapes.OutlineEffect)Enum.Parse(typeof(VideoTimeline.MediaDraw.Shapes.OutlineEffect), value, true);
				OnChanged();
			}
		}

		/// <summary>
		/// The font's face; without a font it reads empty, and writes are ignored, as for the
		/// style bits below.
		/// </summary>
		public string FontName {
			get {
				// Only FontStyle may be null; baseShape itself is dereferenced without a check.
				return baseShape.FontStyle != null ? baseShape.FontStyle.Name : string.Empty;
			}
			set {
				if(baseShape.FontStyle == null)
					return;
				baseShape.FontStyle.Name = value;
				OnChanged();
			}
		}

		public bool Bold {
			// The four style flags share one Style value; each property reads and writes only its
			// own bit through the two helpers below.
			get { return getFontStyleBit(System.Drawing.FontStyle.Bold); }
			set { setFontStyleBit(System.Drawing.FontStyle.Bold, value); }
		}

		public bool Italic {
			get { return getFontStyleBit(System.Drawing.FontStyle.Italic); }
			set { setFontStyleBit(System.Drawing.FontStyle.Italic, value); }
		}

		public bool Underline {
			get { return getFontStyleBit(System.Drawing.FontStyle.Underline); }
			set { setFontStyleBit(System.Drawing.FontStyle.Underline, value); }
		}

		public bool Strikeout {
			get { return getFontStyleBit(System.Drawing.FontStyle.Strikeout); }
			set { setFontStyleBit(System.Drawing.FontStyle.Strikeout, value); }
		}

		bool getFontStyleBit(System.Drawing.FontStyle bit) {
			// This is a bit test, so Bold reads true for Bold|Italic as well as for Bold alone.
			return baseShape.FontStyle != null && (baseShape.FontStyle.Style & bit) != 0;
		}

		/// <summary>
		/// Sets or clears the one bit, keeping the others.
		/// </summary>
		void setFontStyleBit(System.Drawing.FontStyle bit, bool value) {
			if(baseShape.FontStyle == null)
				return;
			// Setting ORs the bit in, and clearing ANDs with its complement: Bold|Italic (3) with
			// Bold cleared gives 3 & ~1 = 2, which is Italic. OnChanged fires even when the bit
			// was already as requested.
			if(value)
				baseShape.FontStyle.Style |= bit;
			else
				baseShape.FontStyle.Style &= ~bit;
			OnChanged();
		}

		/// <summary>
		/// The pen's dash; without a pen it reads empty, and writes are ignored, as for the
		/// thickness.
		/// </summary>
		public string DashStyle {
			get {
				// The dash travels as a System.Drawing.Drawing2D.DashStyle member name such as
				// Dash or DashDot. The setter parses it ignoring case and throws ArgumentException
				// on any other name.
				return baseShape.PenStyle != null ? baseShape.PenStyle.DashStyle.ToString() : string.Empty;
			}
			set {
				if(baseShape.PenStyle == null)
					return;
				baseShape.PenStyle.DashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), value, true);
				OnChanged();
			}
		}

		public float PenThickness {
			get {
				return baseShape.PenStyle != null ? baseShape.PenStyle.Thickness : 0f;
			}
			set {
				if(baseShape.PenStyle == null)
					return;
				baseShape.PenStyle.Thickness = value;
				OnChanged();
			}
		}

		/// <summary>
		/// The brush's fill; without a brush it reads FillStyle.None, and writes are ignored, as
		/// for the brush's colour and gradient below.
		/// </summary>
		public Icm.MediaGis.Core.FillStyle FillStyle {
			get {
				// Unlike the string-typed enum properties, the brush's enums are exposed with
				// their own types, so no parsing happens here.
				return baseShape.BrushStyle != null ? baseShape.BrushStyle.Style : Icm.MediaGis.Core.FillStyle.None;
			}
			set {
				if(baseShape.BrushStyle == null)
					return;
				baseShape.BrushStyle.Style = value;
				OnChanged();
			}
		}

		public System.Drawing.Color Color {
			get {
				return baseShape.BrushStyle != null ? baseShape.BrushStyle.Color : System.Drawing.Color.Transparent;
			}
			set {
				if(baseShape.BrushStyle == null)
					return;
				baseShape.BrushStyle.Color = value;
				OnChanged();
			}
		}

		public Icm.MediaGis.Core.GradientStyle GradientStyle {
			get {
				// Only the brush is null-checked; QuickGradientParameters must be non-null
				// whenever a brush exists.
				return baseShape.BrushStyle != null ? baseShape.BrushStyle.QuickGradientParameters.GradientStyle : Icm.MediaGis.Core.GradientStyle.None;
			}
			set {
				if(baseShape.BrushStyle == null)
					return;
				baseShape.BrushStyle.QuickGradientParameters.GradientStyle = value;
				OnChanged();
			}
		}

		public QuickGradientLinearDirection LinearGradientDirection {
			get {
				// With a brush, direction and origin return what is stored, whatever the
				// GradientStyle is.
				return baseShape.BrushStyle != null ? baseShape.BrushStyle.QuickGradientParameters.QuickGradientLinearDirection : QuickGradientLinearDirection.None;
			}
			set {
				if(baseShape.BrushStyle == null)
					return;
				baseShape.BrushStyle.QuickGradientParameters.QuickGradientLinearDirection = value;
				OnChanged();
			}
		}

		public QuickGradientRadialPosition RadialGradientOrigin {
			get {
				return baseShape.BrushStyle != null ? baseShape.BrushStyle.QuickGradientParameters.QuickGradientRadialPosition : QuickGradientRadialPosition.None;
			}
			set {
				if(baseShape.BrushStyle == null)
					return;
				baseShape.BrushStyle.QuickGradientParameters.QuickGradientRadialPosition = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Stored in QuickGradientParameters, apart from the brush's own Color above.
		/// </summary>
		public System.Drawing.Color GradientToColor {
			get {
				return baseShape.BrushStyle != null ? baseShape.BrushStyle.QuickGradientParameters.ToColor : System.Drawing.Color.Transparent;
			}
			set {
				if(baseShape.BrushStyle == null)
					return;
				baseShape.BrushStyle.QuickGradientParameters.ToColor = value;
				OnChanged();
			}
		}

		/// <summary>
		/// The symbol's index and height; without a symbol they read 0, and writes are ignored.
		/// </summary>
		public int SymbolIndex {
			get {
				return baseShape.SymbolStyle != null ? baseShape.SymbolStyle.Index : 0;
			}
			set {
				if(baseShape.SymbolStyle == null)
					return;
				baseShape.SymbolStyle.Index = value;
				OnChanged();
			}
		}

		/// <summary>
		/// A double on the symbol, independent of the text's FontHeight.
		/// </summary>
		public double SymbolHeight {
			get {
				return baseShape.SymbolStyle != null ? baseShape.SymbolStyle.Height : 0.0;
			}
			set {
				if(baseShape.SymbolStyle == null)
					return;
				baseShape.SymbolStyle.Height = value;
				OnChanged();
			}
		}
		#endregion
	}
}
