/*
 * Exposes one wrapped shape's settings as flat, attributed properties for a property grid: glow,
 * drop shadow, text layout and font fill, pen, movie size and colour, name, visibility and
 * smoothing. Most setters write through to the wrapped shape, or to the text part that
 * MediaDrawUtils.GetTextExShape finds for it, and then raise Changed so listeners can redraw or
 * persist. Where the needed part is missing, the getters return a fixed default and the setters do
 * nothing. This applies to a text part for the text properties, a MediaAnimatorShape for the movie
 * properties, and a PenStyle for the pen properties. Enum settings travel as strings and are
 * parsed case-insensitively. Renaming also updates the shape's name in the current animator item
 * or CAD preview editor.
 */
using Animator.MediaDrawEditor.Support;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Icm.MediaGis.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.Shapes;
namespace Animator.MediaDrawEditor.GlobalEditors
{
	public partial class ShapeEditor
	{
		/// <summary>
		/// The shape every property reads and writes; it is assigned only by the constructor, and
		/// Shape returns this same reference.
		/// </summary>
		private BaseShape baseShape;
		/// <summary>
		/// Backing delegate for the Changed event; the explicit add/remove accessors just combine
		/// and remove handlers on it.
		/// </summary>
		private EventHandler changed;
		private VGridControlBase monitor;
		private bool ismultiselectedit;
		private Grapher grapher;
		string _fillLibrary = string.Empty;
		public ShapeEditor( BaseShape shape)
		{
			baseShape = shape;
		}
		public BaseShape Shape {
			get {
				return baseShape;
			}
		}
		public event EventHandler Changed {
			add {
				changed += value;
			}
			remove {
				changed -= value;
			}
		}
		/// <summary>
		/// Raises Changed with this editor as sender and a fresh EventArgs; with no subscribers the
		/// delegate is null and nothing happens.
		/// </summary>
		public void OnChanged() {
			if(changed != null) {
				changed(this, new EventArgs());
			}
		}
		//----------------------------------------------------------------
		[DisplayName("Glow Visible"), Description("Shape glow visibility.")]
		public bool GlowVisible {
			get {
				// The as-cast gives null when the shape does not implement IMediaShape, so the
				// glow and drop shadow properties need a shape that does, or the member access
				// throws.
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.Glow.Visible;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				// Changed is raised only after the value is stored, so handlers already read the
				// new glow state.
				mediaShape.Glow.Visible = value;
				OnChanged();
			}
		}

		[DisplayName("Glow Thickness1"), Description("Shape glow thickness 1."), ParenthesizePropertyName(true)]
		public int GlowThickness1 {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.Glow.Thickness1;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.Glow.Thickness1 = value;
				OnChanged();
			}
		}

		[DisplayName("Glow Thickness2"), Description("Shape glow thickness 2."), ParenthesizePropertyName(true)]
		public int GlowThickness2 {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.Glow.Thickness2;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.Glow.Thickness2 = value;
				OnChanged();
			}
		}

		/// <summary>
		/// The two outline colours are stored independently; the description ties them to the
		/// progressive gradient style, but no style is checked or set here.
		/// </summary>
		[DisplayName("Glow Progressive Color1"), Description("Shape glow first outline color of GradientStyle.Progressive."), ParenthesizePropertyName(true)]
		public System.Drawing.Color GlowOutlineColor1 {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.Glow.OutlineColor1;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.Glow.OutlineColor1 = value;
				OnChanged();
			}
		}

		[DisplayName("Glow Progressive Color2"), Description("Shape glow second outline color of GradientStyle.Progressive."), ParenthesizePropertyName(true)]
		public System.Drawing.Color GlowOutlineColor2 {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.Glow.OutlineColor2;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.Glow.OutlineColor2 = value;
				OnChanged();
			}
		}

		//----------------------------------------------------------------

		[DisplayName("DropShadow Visible"), Description("Shape drop shadow visibility.")]
		public bool DropShadowVisible {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.DropShadow.Visible;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.DropShadow.Visible = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Offsets are passed through unchanged, so negative values reach the drop shadow as given.
		/// </summary>
		[DisplayName("DropShadow OffsetX"), Description("Shape drop shadow offset x."), ParenthesizePropertyName(true)]
		public int DropShadowOffsetX {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.DropShadow.OffsetX;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.DropShadow.OffsetX = value;
				OnChanged();
			}
		}

		[DisplayName("DropShadow OffsetY"), Description("Shape drop shadow offset y."), ParenthesizePropertyName(true)]
		public int DropShadowOffsetY {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.DropShadow.OffsetY;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.DropShadow.OffsetY = value;
				OnChanged();
			}
		}

		[DisplayName("DropShadow Thickness"), Description("Shape drop shadow thickness."), ParenthesizePropertyName(true)]
		public int DropShadowThickness {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.DropShadow.Thickness;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.DropShadow.Thickness = value;
				OnChanged();
			}
		}

		[DisplayName("DropShadow Diffused"), Description("Shape drop shadow diffused or tapered."), ParenthesizePropertyName(true)]
		public bool DropShadowDiffused {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.DropShadow.Diffused;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.DropShadow.Diffused = value;
				OnChanged();
			}
		}


		[DisplayName("DropShadow Extruded"), Description("Shape drop shadow extruded or depressed."), ParenthesizePropertyName(true)]
		public bool DropShadowExtruded {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.DropShadow.Extruded;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.DropShadow.Extruded = value;
				OnChanged();
			}
		}


		/// <summary>
		/// Assigning a whole colour here also replaces its alpha, overwriting whatever
		/// DropShadowTransparency set before.
		/// </summary>
		[DisplayName("DropShadow Color"), Description("Shape drop shadow color."), ParenthesizePropertyName(true)]
		public System.Drawing.Color DropShadowColor {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.DropShadow.Color;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				mediaShape.DropShadow.Color = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Transparency is not a separate field; it is the alpha channel of DropShadow.Color.
		/// </summary>
		[DisplayName("DropShadow Transparency"), Description("Shape drop shadow transparency [0,255]."), ParenthesizePropertyName(true)]
		public byte DropShadowTransparency {
			get {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				return mediaShape.DropShadow.Color.A;
			}
			set {
				IMediaShape mediaShape = this.Shape as IMediaShape;
				// Color.FromArgb(alpha, baseColor) keeps the red, green and blue of the current
				// colour and swaps only the alpha, e.g. (255, 10, 20, 30) set to 128 becomes (128,
				// 10, 20, 30).
				mediaShape.DropShadow.Color = System.Drawing.Color.FromArgb(value, mediaShape.DropShadow.Color);
				OnChanged();
			}
		}

		//----------------------------------------------------------------
		[DisplayName("Height"), Description("Font unit in pixels")]
		public double Height {
			get {
				// A shape without a text part reports height 0.0, and writes to it are dropped
				// without raising Changed.
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.Height;
				else
					return 0.0;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					tld.Height = value;
					OnChanged();
				}
			}
		}

		[DisplayName("Alignment"), Description("StringAlignment")]
		public string Alignment {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.Alignment.ToString();
				else
					return System.Drawing.StringAlignment.Near.ToString();
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					// Parsing ignores case, so "center" yields StringAlignment.Center; an unknown
					// name throws before anything is assigned, and Changed is not raised.
					tld.Alignment = (System.Drawing.StringAlignment)System.Enum.Parse(typeof(System.Drawing.StringAlignment), value, true);
					OnChanged();
				}
			}
		}



		[DisplayName("LineAlignment"), Description("StringAlignment")]
		public string LineAlignment {
			get {
				// Like Alignment, a shape without text reports Near so the grid always has a valid
				// enum name to show.
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.LineAlignment.ToString();
				else
					return System.Drawing.StringAlignment.Near.ToString();
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					tld.LineAlignment = (System.Drawing.StringAlignment)System.Enum.Parse(typeof(System.Drawing.StringAlignment), value, true);
					OnChanged();
				}
			}
		}


		/// <summary>
		/// Each FormatFlags property maps one StringFormatFlags bit to a bool: the getter tests
		/// that bit, and the setter ORs it in or masks it out, leaving every other bit as it was.
		/// </summary>
		[DisplayName("DirectionRightToLeft"), Description("StringFormatFlags.DirectionRightToLeft")]
		public bool FormatFlags_DirectionRightToLeft {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.DirectionRightToLeft) != 0;
				else
					return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.DirectionRightToLeft;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.DirectionRightToLeft;
					OnChanged();
				}
			}
		}

		[DisplayName("DirectionVertical"), Description("StringFormatFlags.DirectionVertical")]
		public bool FormatFlags_DirectionVertical {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.DirectionVertical) != 0;
				else
					return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.DirectionVertical;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.DirectionVertical;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Same single-bit pattern as the other flag properties, here for FitBlackBox.
		/// </summary>
		[DisplayName("FitBlackBox"), Description("StringFormatFlags.FitBlackBox")]
		public bool FormatFlags_FitBlackBox {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.FitBlackBox) != 0;
				else
					return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.FitBlackBox;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.FitBlackBox;
					OnChanged();
				}
			}
		}

		[DisplayName("DisplayFormatControl"), Description("StringFormatFlags.DisplayFormatControl")]
		public bool FormatFlags_DisplayFormatControl {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.DisplayFormatControl) != 0;
				else
					return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.DisplayFormatControl;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.DisplayFormatControl;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Same single-bit pattern; this getter returns false through a plain fall-through rather
		/// than an else branch, with the same result.
		/// </summary>
		[DisplayName("NoFontFallback"), Description("StringFormatFlags.NoFontFallback")]
		public bool FormatFlags_NoFontFallback {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.NoFontFallback) != 0;
				return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.NoFontFallback;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.NoFontFallback;
					OnChanged();
				}
			}
		}


		[DisplayName("MeasureTrailingSpaces"), Description("StringFormatFlags.MeasureTrailingSpaces")]
		public bool FormatFlags_MeasureTrailingSpaces {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.MeasureTrailingSpaces) != 0;
				return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Same single-bit pattern for NoWrap; no other flag is touched when it changes.
		/// </summary>
		[DisplayName("NoWrap"), Description("StringFormatFlags.NoWrap")]
		public bool FormatFlags_NoWrap {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.NoWrap) != 0;
				else
					return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.NoWrap;
					OnChanged();
				}
			}
		}

		[DisplayName("LineLimit"), Description("StringFormatFlags.LineLimit")]
		public bool FormatFlags_LineLimit {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.LineLimit) != 0;
				else
					return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.LineLimit;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.LineLimit;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Same single-bit pattern for NoClip, the last of the flag properties.
		/// </summary>
		[DisplayName("NoClip"), Description("StringFormatFlags.NoClip")]
		public bool FormatFlags_NoClip {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return (tld.FormatFlags & System.Drawing.StringFormatFlags.NoClip) != 0;
				return false;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					if(value)
						tld.FormatFlags |= System.Drawing.StringFormatFlags.NoClip;
					else
						tld.FormatFlags &= ~System.Drawing.StringFormatFlags.NoClip;
					OnChanged();
				}
			}
		}

		//----------------------------------------------------------------
		[DisplayName("Name"), Description("Shape name.")]
		public string Name {
			get {
				return baseShape.Name;
			}
			// The track item is renamed first because RenameShape receives the shape's current
			// name as the old one; changing baseShape.Name first would pass the new name twice.
			set {
				if (MapContext.AnimatorItem!=null)
					{
					
					// When an animator item is active, the rename goes to its Instance, and the
					// CAD preview editor is not consulted.
					VideoTimeline.TrackItems.AnimatorTrackItem.RenameShape(MapContext.AnimatorItem.Instance, this.baseShape.Name, value);
					
					}
				else
					if(DataSourceHost.GlobalCadPreview.CadPreviewEditor!=null) 
					{
					// This runs only without an animator item; if neither exists, only the shape's
					// own name changes below.
					VideoTimeline.TrackItems.AnimatorTrackItem.RenameShape(DataSourceHost.GlobalCadPreview.CadPreviewEditor, this.baseShape.Name, value);
					}
				baseShape.Name = value;
				OnChanged();
			}
		}
		[DisplayName("Visible"), Description("Shape visible in grapher. 'false' can cause hiding of this shape.")]
		public bool Visible {
			get {
				// Uses the same IMediaShape cast as the glow properties, with the same requirement
				// on the wrapped shape.
				IMediaShape mediaShape = this.baseShape as IMediaShape;
				return mediaShape.Visible;
			}
			set {
				IMediaShape mediaShape = this.baseShape as IMediaShape;
				mediaShape.Visible = value;
				OnChanged();
			}
		}
		[DisplayName("SmoothingMode"), Description("Shape SmoothingMode. Defines if image quality goes before performance.")]
		public string SmoothingMode {
			get {
				IMediaShape mediaShape = this.baseShape as IMediaShape;
				return mediaShape.SmoothingMode.ToString();
			}
			set {
				IMediaShape mediaShape = this.baseShape as IMediaShape;
				// The string is parsed case-insensitively into the GDI+ SmoothingMode enum; a name
				// that does not match throws before the shape is changed.
				mediaShape.SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)System.Enum.Parse(typeof(System.Drawing.Drawing2D.SmoothingMode), value, true);
				OnChanged();
			}
		}
		/// <summary>
		/// The string is stored as given; no check of its content happens here.
		/// </summary>
		[DisplayName("Bounds X Top Left Y Top Left X Bottom Right Y Bottom Right"), Description("Shape composite operation. Defines what algorithm to use during drawing shape on grapher.")]
		public string CompositeOperation {
			get {
				return baseShape.CompositeOperation;
			}
			set {
				baseShape.CompositeOperation = value;
				OnChanged();
			}
		}
		/// <summary>
		/// Read-only text form of the shape's bounds; with no setter the grid cannot edit it, and
		/// it raises no Changed.
		/// </summary>
		[ParenthesizePropertyName(true)]
		public string Bounds {
			get {
				return baseShape.Bounds.ToString();
			}
		}
		/// <summary>
		/// Shapes without a PenStyle show an empty string, and writes are ignored; a value that is
		/// not a LineStyle name makes Enum.Parse throw.
		/// </summary>
		public string PenStyle {
			get {
				if(baseShape.PenStyle == null)
					return string.Empty;
				else
					return baseShape.PenStyle.Style.ToString();
			}
			set {
				if(baseShape.PenStyle == null)
					return;
				baseShape.PenStyle.Style = (LineStyle)Enum.Parse(typeof(LineStyle), value, true);
				OnChanged();
			}
		}

		/// <summary>
		/// Movie settings apply only to MediaAnimatorShape; any other shape reads 0 here and drops
		/// writes without raising Changed.
		/// </summary>
		public int MovieWidth {
			get {
				if(!(baseShape is MediaAnimatorShape))
					return 0;
				return ((MediaAnimatorShape)baseShape).MovieWidth;
			}
			set {
				if(!(baseShape is MediaAnimatorShape))
					return;
				((MediaAnimatorShape)baseShape).MovieWidth = value;
				OnChanged();
			}
		}

		public int MovieHeight {
			get {
				if(!(baseShape is MediaAnimatorShape))
					return 0;
				return ((MediaAnimatorShape)baseShape).MovieHeight;
			}
			set {
				if(!(baseShape is MediaAnimatorShape))
					return;
				((MediaAnimatorShape)baseShape).MovieHeight = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Non-animator shapes report false and ignore writes, like the other movie properties.
		/// </summary>
		public bool PreserveAspectRatio {
			get {
				if(!(baseShape is MediaAnimatorShape))
					return false;
				return ((MediaAnimatorShape)baseShape).PreserveAspectRatio;
			}
			set {
				if(!(baseShape is MediaAnimatorShape))
					return;
				((MediaAnimatorShape)baseShape).PreserveAspectRatio = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Reads and writes the animator shape's BackColor; other shapes show Transparent.
		/// </summary>
		public System.Drawing.Color MovieBackColor {
			get {
				if(!(baseShape is MediaAnimatorShape))
					return System.Drawing.Color.Transparent;
				return ((MediaAnimatorShape)baseShape).BackColor;
			}
			set {
				if(!(baseShape is MediaAnimatorShape))
					return;
				((MediaAnimatorShape)baseShape).BackColor = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Without a PenStyle the colour reads as Transparent and writes are dropped.
		/// </summary>
		public System.Drawing.Color PenColor {
			get {
				if(baseShape.PenStyle == null)
					return System.Drawing.Color.Transparent;
				return baseShape.PenStyle.Color;
			}
			set {
				if(baseShape.PenStyle == null)
					return;
				baseShape.PenStyle.Color = value;
				OnChanged();
				// After Changed has fired, the new pen colour is also copied to the active
				// animator item's TextActionFontColor, so handlers run before that copy is made;
				// it is read back through PenColor, which returns the colour just stored.
				if(MapContext.AnimatorItem!=null)
					{MapContext.AnimatorItem.TextActionFontColor=this.PenColor;
					}
			}
		}

		public string TextAutoSizeMode {
			// A shape without text reports AutoSizeMode.None.
			get {
				// The text part is looked up again on every access rather than cached, so it
				// always reflects the current Shape.
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.AutoSizeMode.ToString();
				else
					return VideoTimeline.MediaDraw.Shapes.AutoSizeMode.None.ToString();
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					// The string is parsed case-insensitively into the shape library's own
					// AutoSizeMode enum, not the Windows Forms one of the same name.
					tld.AutoSizeMode = (VideoTimeline.MediaDraw.Shapes.AutoSizeMode)System.Enum.Parse(typeof(VideoTimeline.MediaDraw.Shapes.AutoSizeMode), value, true);
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The font colour is the colour of the text font's brush style; shapes without text show
		/// Transparent and ignore writes.
		/// </summary>
		public System.Drawing.Color FontColor {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.FontStyle.BrushStyle.Color;
				else
					return System.Drawing.Color.Transparent;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					tld.FontStyle.BrushStyle.Color = value;
					OnChanged();
				}
			}
		}
		/// <summary>
		/// Every text property goes through this helper and treats a null result as a shape with no
		/// text part.
		/// </summary>
		VideoTimeline.MediaDraw.Shapes.MediaTextExShape getTextShape() {
			return MediaDrawUtils.GetTextExShape(Shape);
		}
		/// <summary>
		/// Fill, gradient style, direction, origin and target colour all live on the font brush
		/// style, so these properties together describe how text is painted.
		/// </summary>
		public Icm.MediaGis.Core.FillStyle FontFillStyle {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.FontStyle.BrushStyle.Style;
				else
					return Icm.MediaGis.Core.FillStyle.BrushStyle;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					tld.FontStyle.BrushStyle.Style = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Without a text part the gradient style reads as Horizontal and writes are ignored.
		/// </summary>
		public Icm.MediaGis.Core.GradientStyle FontGradientStyle {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.FontStyle.BrushStyle.QuickGradientParameters.GradientStyle;
				else
					return Icm.MediaGis.Core.GradientStyle.Horizontal;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					tld.FontStyle.BrushStyle.QuickGradientParameters.GradientStyle = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The linear direction sits in QuickGradientParameters next to the gradient style; shapes
		/// without text report Left.
		/// </summary>
		public QuickGradientLinearDirection FontLinearGradientDirection {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.FontStyle.BrushStyle.QuickGradientParameters.QuickGradientLinearDirection;
				else
					return QuickGradientLinearDirection.Left;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					tld.FontStyle.BrushStyle.QuickGradientParameters.QuickGradientLinearDirection = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The radial origin is stored separately from the linear direction, so switching gradient
		/// style keeps both values; shapes without text report TopLeft.
		/// </summary>
		public QuickGradientRadialPosition FontRadialGradientOrigin {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.FontStyle.BrushStyle.QuickGradientParameters.QuickGradientRadialPosition;
				else
					return QuickGradientRadialPosition.TopLeft;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					tld.FontStyle.BrushStyle.QuickGradientParameters.QuickGradientRadialPosition = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// ToColor is the gradient's second colour, paired with the brush colour that FontColor
		/// edits; shapes without text show Transparent.
		/// </summary>
		public System.Drawing.Color FontGradientToColor {
			get {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null)
					return tld.FontStyle.BrushStyle.QuickGradientParameters.ToColor;
				else
					return System.Drawing.Color.Transparent;
			}
			set {
				VideoTimeline.MediaDraw.Shapes.MediaTextExShape tld = getTextShape();
				if(tld != null) {
					tld.FontStyle.BrushStyle.QuickGradientParameters.ToColor = value;
					OnChanged();
				}
			}
		}

	}
}
