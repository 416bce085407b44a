/*
 * Gives each resource key of the editor's string table a static property of the same name. The
 * ResourceManager is created on first use from the SR resources embedded in this assembly, and
 * every property calls GetString on it. Each read therefore looks the string up under the current
 * UI culture, falling back to the neutral resources, and a key with no entry reads null. Nothing
 * here caches a string; only the manager is kept.
 */
using System.Resources;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// A strongly-typed resource class for the shape property grid (SR.resx): row captions,
    /// category captions and row field names. A key used as a row's field name holds the name of
    /// the ShapeEditor property the row edits (SR.Transformation is "Rotangle", each ...Field key is
    /// the key without "Field").
    /// </summary>
    internal static class SR
    {
        /// <summary>
        /// Stays null until the first read of ResourceManager; the properties below always go
        /// through that getter, never through this field.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created lazily. The base name must match the embedded resource's
                // namespace-qualified name, or every GetString below throws
                // MissingManifestResourceException.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Animator.MediaDrawEditor.SR", typeof(SR).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Each property fetches its string on every read. The key is the literal in the call,
        /// which always equals the property's own name here, so a renamed property must keep its
        /// literal or it reads a different entry.
        /// </summary>
        internal static string Alignment { get { return ResourceManager.GetString("Alignment"); } }
        /// <summary>
        /// Pairs with ShapeEditor.AlphaFunction_LowBound, a float read from the chroma key that
        /// reads 0 and ignores writes when the shape has no key.
        /// </summary>
        internal static string AlphaFunction_LowBound { get { return ResourceManager.GetString("AlphaFunction_LowBound"); } }
        internal static string AlphaFunction_LowBoundField { get { return ResourceManager.GetString("AlphaFunction_LowBoundField"); } }
        /// <summary>
        /// Pairs with the upper bound in ShapeEditor, which writes the two bounds independently;
        /// nothing behind these keys keeps the low bound below the upper one.
        /// </summary>
        internal static string AlphaFunction_UpperBound { get { return ResourceManager.GetString("AlphaFunction_UpperBound"); } }
        internal static string AlphaFunction_UpperBoundField { get { return ResourceManager.GetString("AlphaFunction_UpperBoundField"); } }
        /// <summary>
        /// Pairs with ShapeEditor.Angle, the text shape's rotation, which differs from Rotangle,
        /// the rotation of baseShape itself.
        /// </summary>
        internal static string Angle { get { return ResourceManager.GetString("Angle"); } }
        internal static string AngleField { get { return ResourceManager.GetString("AngleField"); } }
        /// <summary>
        /// Shape-kind names such as AnimatedGif, Arc, Ellipse and Spline sit among the property
        /// keys, because the properties are listed in key order, not grouped by role.
        /// </summary>
        internal static string AnimatedGif { get { return ResourceManager.GetString("AnimatedGif"); } }
        internal static string Animator { get { return ResourceManager.GetString("Animator"); } }
        internal static string Arc { get { return ResourceManager.GetString("Arc"); } }
        /// <summary>
        /// ShapeEditor.ArcStyle exposes the arc's style as an enum member name; its setter parses
        /// the name ignoring case and throws ArgumentException on anything else.
        /// </summary>
        internal static string ArcStyle { get { return ResourceManager.GetString("ArcStyle"); } }
        internal static string AreaAngle { get { return ResourceManager.GetString("AreaAngle"); } }
        /// <summary>
        /// Pairs with ShapeEditor.AsDataUrl, which only the plain and the warped image shapes
        /// carry.
        /// </summary>
        internal static string AsDataUrl { get { return ResourceManager.GetString("AsDataUrl"); } }
        internal static string AsDataUrlField { get { return ResourceManager.GetString("AsDataUrlField"); } }
        internal static string Autosize { get { return ResourceManager.GetString("Autosize"); } }
        internal static string BackgroundColor { get { return ResourceManager.GetString("BackgroundColor"); } }
        /// <summary>
        /// Pairs with ShapeEditor.BindingText, read from the text shape and empty when there is
        /// none.
        /// </summary>
        internal static string BindingText { get { return ResourceManager.GetString("BindingText"); } }
        internal static string BindingTextField { get { return ResourceManager.GetString("BindingTextField"); } }
        /// <summary>
        /// Bold, Italic, Underline and Strikeout each pair with the ShapeEditor property of that
        /// name, which sets or clears one System.Drawing.FontStyle bit and leaves the others.
        /// </summary>
        internal static string Bold { get { return ResourceManager.GetString("Bold"); } }
        internal static string Bounds { get { return ResourceManager.GetString("Bounds"); } }
        /// <summary>
        /// The Brush keys sit beside the brush settings in ShapeEditor, where FillStyle, Color and
        /// the gradient properties read from BrushStyle and ignore writes when the shape has none.
        /// </summary>
        internal static string Brush { get { return ResourceManager.GetString("Brush"); } }
        internal static string BrushColor { get { return ResourceManager.GetString("BrushColor"); } }
        internal static string BrushGradientStyle { get { return ResourceManager.GetString("BrushGradientStyle"); } }
        internal static string BrushGradientToColor { get { return ResourceManager.GetString("BrushGradientToColor"); } }
        internal static string BrushStyle { get { return ResourceManager.GetString("BrushStyle"); } }
        /// <summary>
        /// Pairs with ShapeEditor.CenterX, whose setter replaces the arc's whole Center and keeps
        /// Y; CenterY does the same for the other axis.
        /// </summary>
        internal static string CenterX { get { return ResourceManager.GetString("CenterX"); } }
        internal static string CenterXField { get { return ResourceManager.GetString("CenterXField"); } }
        internal static string CenterY { get { return ResourceManager.GetString("CenterY"); } }
        internal static string CenterYField { get { return ResourceManager.GetString("CenterYField"); } }
        /// <summary>
        /// ChromaKeyFilter and the chroma keys after it sit beside the properties ShapeEditor
        /// reaches through getChromaKey, which are shared by image, image warp, video and video
        /// warp shapes.
        /// </summary>
        internal static string ChromaKeyFilter { get { return ResourceManager.GetString("ChromaKeyFilter"); } }
        internal static string ChromaType { get { return ResourceManager.GetString("ChromaType"); } }
        internal static string ChromaTypeField { get { return ResourceManager.GetString("ChromaTypeField"); } }
        /// <summary>
        /// Pairs with ShapeEditor.Color, the brush colour, which reads Transparent when the shape
        /// has no brush.
        /// </summary>
        internal static string Color { get { return ResourceManager.GetString("Color"); } }
        internal static string ColorEditButton { get { return ResourceManager.GetString("ColorEditButton"); } }
        internal static string CompositeOperation { get { return ResourceManager.GetString("CompositeOperation"); } }
        internal static string CompositeOperationField { get { return ResourceManager.GetString("CompositeOperationField"); } }
        /// <summary>
        /// Pairs with ShapeEditor.DashStyle, a System.Drawing.Drawing2D.DashStyle member name such
        /// as Dash or DashDot, parsed ignoring case.
        /// </summary>
        internal static string DashStyle { get { return ResourceManager.GetString("DashStyle"); } }
        internal static string DashStyleField { get { return ResourceManager.GetString("DashStyleField"); } }
        internal static string Diffused { get { return ResourceManager.GetString("Diffused"); } }
        /// <summary>
        /// The DropShadow keys mirror the InsideTextDropShadow keys below; those pair with
        /// ShapeEditor properties on the text shape's shadow.
        /// </summary>
        internal static string DropShadow { get { return ResourceManager.GetString("DropShadow"); } }
        internal static string DropShadowColor { get { return ResourceManager.GetString("DropShadowColor"); } }
        internal static string DropShadowDiffused { get { return ResourceManager.GetString("DropShadowDiffused"); } }
        internal static string DropShadowExtruded { get { return ResourceManager.GetString("DropShadowExtruded"); } }
        internal static string DropShadowOffsetX { get { return ResourceManager.GetString("DropShadowOffsetX"); } }
        internal static string DropShadowOffsetY { get { return ResourceManager.GetString("DropShadowOffsetY"); } }
        internal static string DropShadowThickness { get { return ResourceManager.GetString("DropShadowThickness"); } }
        /// <summary>
        /// Its InsideText twin, ShapeEditor.InsideTextDropShadowTransparency, edits only the alpha
        /// byte of the shadow colour, from 0 to 255, and keeps the RGB.
        /// </summary>
        internal static string DropShadowTransparency { get { return ResourceManager.GetString("DropShadowTransparency"); } }
        internal static string DropShadowVisible { get { return ResourceManager.GetString("DropShadowVisible"); } }
        internal static string Ellipse { get { return ResourceManager.GetString("Ellipse"); } }
        internal static string Extruded { get { return ResourceManager.GetString("Extruded"); } }
        internal static string FaceName { get { return ResourceManager.GetString("FaceName"); } }
        /// <summary>
        /// Pairs with ShapeEditor.FieldName, carried by picture, image warp and video warp shapes.
        /// </summary>
        internal static string FieldName { get { return ResourceManager.GetString("FieldName"); } }
        internal static string FieldToUseAsUrl { get { return ResourceManager.GetString("FieldToUseAsUrl"); } }
        internal static string Fill { get { return ResourceManager.GetString("Fill"); } }
        /// <summary>
        /// Pairs with ShapeEditor.FillStyle, which is typed as the core enum rather than a string,
        /// so no parsing is involved.
        /// </summary>
        internal static string FillStyle { get { return ResourceManager.GetString("FillStyle"); } }
        internal static string Font { get { return ResourceManager.GetString("Font"); } }
        internal static string FontColor { get { return ResourceManager.GetString("FontColor"); } }
        internal static string FontFillStyle { get { return ResourceManager.GetString("FontFillStyle"); } }
        internal static string FontGradientStyle { get { return ResourceManager.GetString("FontGradientStyle"); } }
        internal static string FontGradientToColor { get { return ResourceManager.GetString("FontGradientToColor"); } }
        /// <summary>
        /// Pairs with ShapeEditor.FontHeight, which narrows the grid's double to the float the text
        /// shape stores in points.
        /// </summary>
        internal static string FontHeight { get { return ResourceManager.GetString("FontHeight"); } }
        internal static string FontHeightField { get { return ResourceManager.GetString("FontHeightField"); } }
        internal static string FontLinearGradientDirection { get { return ResourceManager.GetString("FontLinearGradientDirection"); } }
        /// <summary>
        /// Pairs with ShapeEditor.FontName, the face of baseShape's FontStyle, which reads empty
        /// when there is no font.
        /// </summary>
        internal static string FontName { get { return ResourceManager.GetString("FontName"); } }
        internal static string FontRadialGradientOrigin { get { return ResourceManager.GetString("FontRadialGradientOrigin"); } }
        /// <summary>
        /// The FormatFlags_ keys come in caption and Field pairs, one pair for each flag, named
        /// like the members of System.Drawing.StringFormatFlags.
        /// </summary>
        internal static string FormatFlags_DirectionRightToLeft { get { return ResourceManager.GetString("FormatFlags_DirectionRightToLeft"); } }
        internal static string FormatFlags_DirectionRightToLeftField { get { return ResourceManager.GetString("FormatFlags_DirectionRightToLeftField"); } }
        internal static string FormatFlags_DirectionVertical { get { return ResourceManager.GetString("FormatFlags_DirectionVertical"); } }
        internal static string FormatFlags_DirectionVerticalField { get { return ResourceManager.GetString("FormatFlags_DirectionVerticalField"); } }
        internal static string FormatFlags_DisplayFormatControl { get { return ResourceManager.GetString("FormatFlags_DisplayFormatControl"); } }
        internal static string FormatFlags_DisplayFormatControlField { get { return ResourceManager.GetString("FormatFlags_DisplayFormatControlField"); } }
        internal static string FormatFlags_FitBlackBox { get { return ResourceManager.GetString("FormatFlags_FitBlackBox"); } }
        internal static string FormatFlags_FitBlackBoxField { get { return ResourceManager.GetString("FormatFlags_FitBlackBoxField"); } }
        internal static string FormatFlags_LineLimit { get { return ResourceManager.GetString("FormatFlags_LineLimit"); } }
        internal static string FormatFlags_LineLimitField { get { return ResourceManager.GetString("FormatFlags_LineLimitField"); } }
        internal static string FormatFlags_MeasureTrailingSpaces { get { return ResourceManager.GetString("FormatFlags_MeasureTrailingSpaces"); } }
        internal static string FormatFlags_MeasureTrailingSpacesField { get { return ResourceManager.GetString("FormatFlags_MeasureTrailingSpacesField"); } }
        internal static string FormatFlags_NoClip { get { return ResourceManager.GetString("FormatFlags_NoClip"); } }
        internal static string FormatFlags_NoClipField { get { return ResourceManager.GetString("FormatFlags_NoClipField"); } }
        internal static string FormatFlags_NoFontFallback { get { return ResourceManager.GetString("FormatFlags_NoFontFallback"); } }
        internal static string FormatFlags_NoFontFallbackField { get { return ResourceManager.GetString("FormatFlags_NoFontFallbackField"); } }
        internal static string FormatFlags_NoWrap { get { return ResourceManager.GetString("FormatFlags_NoWrap"); } }
        internal static string FormatFlags_NoWrapField { get { return ResourceManager.GetString("FormatFlags_NoWrapField"); } }
        /// <summary>
        /// The Glow keys name a glow with two outlines, each with a colour and a thickness; their
        /// InsideText twins pair with ShapeEditor properties on the text shape's Glow.
        /// </summary>
        internal static string Glow { get { return ResourceManager.GetString("Glow"); } }
        internal static string GlowOutlineColor1 { get { return ResourceManager.GetString("GlowOutlineColor1"); } }
        internal static string GlowOutlineColor2 { get { return ResourceManager.GetString("GlowOutlineColor2"); } }
        internal static string GlowThickness1 { get { return ResourceManager.GetString("GlowThickness1"); } }
        internal static string GlowThickness2 { get { return ResourceManager.GetString("GlowThickness2"); } }
        internal static string GlowVisible { get { return ResourceManager.GetString("GlowVisible"); } }
        /// <summary>
        /// GradientStyle, LinearGradientDirection, RadialGradientOrigin and GradientToColor pair
        /// with ShapeEditor properties on the brush's QuickGradientParameters; direction and origin
        /// read None when there is no brush.
        /// </summary>
        internal static string GradientStyle { get { return ResourceManager.GetString("GradientStyle"); } }
        internal static string GradientToColor { get { return ResourceManager.GetString("GradientToColor"); } }
        internal static string Height { get { return ResourceManager.GetString("Height"); } }
        /// <summary>
        /// Image, ImageWarp, Video and VideoWarp name the shape kinds whose file, URL and chroma
        /// key ShapeEditor edits.
        /// </summary>
        internal static string Image { get { return ResourceManager.GetString("Image"); } }
        internal static string ImageFromFile { get { return ResourceManager.GetString("ImageFromFile"); } }
        internal static string ImageFromURL { get { return ResourceManager.GetString("ImageFromURL"); } }
        /// <summary>
        /// Pairs with ShapeEditor.ImageName, which covers an image's ImageName and a video's
        /// VideoFileName alike.
        /// </summary>
        internal static string ImageName { get { return ResourceManager.GetString("ImageName"); } }
        /// <summary>
        /// Pairs with ShapeEditor.ImageUrl, which covers ImageUrl and VideoUrl; animated GIFs read
        /// empty there.
        /// </summary>
        internal static string ImageUrl { get { return ResourceManager.GetString("ImageUrl"); } }
        internal static string ImageWarp { get { return ResourceManager.GetString("ImageWarp"); } }
        /// <summary>
        /// Each InsideText key shares its name with a ShapeEditor property that goes through
        /// getTextShape, reads its default when that gives null, and then skips OnChanged on write.
        /// </summary>
        internal static string InsideTextDropShadowColor { get { return ResourceManager.GetString("InsideTextDropShadowColor"); } }
        internal static string InsideTextDropShadowDiffused { get { return ResourceManager.GetString("InsideTextDropShadowDiffused"); } }
        internal static string InsideTextDropShadowExtruded { get { return ResourceManager.GetString("InsideTextDropShadowExtruded"); } }
        internal static string InsideTextDropShadowOffsetX { get { return ResourceManager.GetString("InsideTextDropShadowOffsetX"); } }
        internal static string InsideTextDropShadowOffsetY { get { return ResourceManager.GetString("InsideTextDropShadowOffsetY"); } }
        internal static string InsideTextDropShadowThickness { get { return ResourceManager.GetString("InsideTextDropShadowThickness"); } }
        internal static string InsideTextDropShadowTransparency { get { return ResourceManager.GetString("InsideTextDropShadowTransparency"); } }
        internal static string InsideTextDropShadowVisible { get { return ResourceManager.GetString("InsideTextDropShadowVisible"); } }
        internal static string InsideTextGlowOutlineColor1 { get { return ResourceManager.GetString("InsideTextGlowOutlineColor1"); } }
        internal static string InsideTextGlowOutlineColor2 { get { return ResourceManager.GetString("InsideTextGlowOutlineColor2"); } }
        internal static string InsideTextGlowThickness1 { get { return ResourceManager.GetString("InsideTextGlowThickness1"); } }
        internal static string InsideTextGlowThickness2 { get { return ResourceManager.GetString("InsideTextGlowThickness2"); } }
        internal static string InsideTextGlowVisible { get { return ResourceManager.GetString("InsideTextGlowVisible"); } }
        /// <summary>
        /// Pairs with ShapeEditor.InsideTextOutlineEffect, which reads "None" rather than empty
        /// when there is no text shape.
        /// </summary>
        internal static string InsideTextOutlineEffect { get { return ResourceManager.GetString("InsideTextOutlineEffect"); } }
        internal static string InsideTextParentRows { get { return ResourceManager.GetString("InsideTextParentRows"); } }
        internal static string Inthickness { get { return ResourceManager.GetString("Inthickness"); } }
        internal static string Italic { get { return ResourceManager.GetString("Italic"); } }
        internal static string Line { get { return ResourceManager.GetString("Line"); } }
        internal static string LineAlignment { get { return ResourceManager.GetString("LineAlignment"); } }
        internal static string LineAlignmentField { get { return ResourceManager.GetString("LineAlignmentField"); } }
        internal static string LinearGradientDirection { get { return ResourceManager.GetString("LinearGradientDirection"); } }
        internal static string LineColor { get { return ResourceManager.GetString("LineColor"); } }
        internal static string LineStyle { get { return ResourceManager.GetString("LineStyle"); } }
        /// <summary>
        /// Pairs with ShapeEditor.MaxReflectionLength, which only MediaImageShape carries.
        /// </summary>
        internal static string MaxReflectionLength { get { return ResourceManager.GetString("MaxReflectionLength"); } }
        internal static string MemberShape { get { return ResourceManager.GetString("MemberShape"); } }
        internal static string MovieHeight { get { return ResourceManager.GetString("MovieHeight"); } }
        internal static string MovieWidth { get { return ResourceManager.GetString("MovieWidth"); } }
        internal static string Name { get { return ResourceManager.GetString("Name"); } }
        /// <summary>
        /// Pairs with ShapeEditor.NumPointsInCurve, which arcs, ellipses and splines each keep
        /// separately.
        /// </summary>
        internal static string NumPointsInCurve { get { return ResourceManager.GetString("NumPointsInCurve"); } }
        internal static string NumPointsInCurveField { get { return ResourceManager.GetString("NumPointsInCurveField"); } }
        /// <summary>
        /// Pairs with ShapeEditor.Opacity, a float on picture, image warp and video warp shapes.
        /// </summary>
        internal static string Opacity { get { return ResourceManager.GetString("Opacity"); } }
        internal static string OpacityField { get { return ResourceManager.GetString("OpacityField"); } }
        internal static string Options { get { return ResourceManager.GetString("Options"); } }
        /// <summary>
        /// Pairs with ShapeEditor.Order, the spline's order, which reads 0 for every other shape.
        /// </summary>
        internal static string Order { get { return ResourceManager.GetString("Order"); } }
        internal static string OrderField { get { return ResourceManager.GetString("OrderField"); } }
        internal static string OutlineColor1 { get { return ResourceManager.GetString("OutlineColor1"); } }
        internal static string OutlineColor2 { get { return ResourceManager.GetString("OutlineColor2"); } }
        /// <summary>
        /// Pairs with ShapeEditor.OutlineEffect, which requires baseShape to be an IMediaShape and
        /// parses the name ignoring case.
        /// </summary>
        internal static string OutlineEffect { get { return ResourceManager.GetString("OutlineEffect"); } }
        internal static string OutlineEffectField { get { return ResourceManager.GetString("OutlineEffectField"); } }
        internal static string Outthickness { get { return ResourceManager.GetString("Outthickness"); } }
        /// <summary>
        /// PenColor, PenStyle and PenThickness sit beside the pen settings;
        /// ShapeEditor.PenThickness reads 0 and ignores writes when the shape has no PenStyle.
        /// </summary>
        internal static string PenColor { get { return ResourceManager.GetString("PenColor"); } }
        internal static string PenStyle { get { return ResourceManager.GetString("PenStyle"); } }
        internal static string PenThickness { get { return ResourceManager.GetString("PenThickness"); } }
        internal static string PreserveAspectRatio { get { return ResourceManager.GetString("PreserveAspectRatio"); } }
        internal static string PreserveRatio { get { return ResourceManager.GetString("PreserveRatio"); } }
        internal static string QuickGradientLinearDirection { get { return ResourceManager.GetString("QuickGradientLinearDirection"); } }
        internal static string QuickGradientRadialPosition { get { return ResourceManager.GetString("QuickGradientRadialPosition"); } }
        internal static string RadialGradientOrigin { get { return ResourceManager.GetString("RadialGradientOrigin"); } }
        /// <summary>
        /// Pairs with ShapeEditor.Radius: the round rectangle's corner radius when the shape is
        /// one, otherwise the arc's radius.
        /// </summary>
        internal static string Radius { get { return ResourceManager.GetString("Radius"); } }
        internal static string Reflections { get { return ResourceManager.GetString("Reflections"); } }
        /// <summary>
        /// Reverse and SpeedFactor pair with ShapeEditor properties shared by the plain and the
        /// warped video shapes.
        /// </summary>
        internal static string Reverse { get { return ResourceManager.GetString("Reverse"); } }
        internal static string RoundCornersRadius { get { return ResourceManager.GetString("RoundCornersRadius"); } }
        internal static string RoundRectangle { get { return ResourceManager.GetString("RoundRectangle"); } }
        internal static string ShadowColor { get { return ResourceManager.GetString("ShadowColor"); } }
        internal static string ShadowThickness { get { return ResourceManager.GetString("ShadowThickness"); } }
        internal static string Shape { get { return ResourceManager.GetString("Shape"); } }
        internal static string ShowGlow { get { return ResourceManager.GetString("ShowGlow"); } }
        internal static string ShowShadow { get { return ResourceManager.GetString("ShowShadow"); } }
        internal static string SmoothingMode { get { return ResourceManager.GetString("SmoothingMode"); } }
        internal static string SmoothingModeField { get { return ResourceManager.GetString("SmoothingModeField"); } }
        /// <summary>
        /// Pairs with ShapeEditor.SoftenGreen, which reads false when the shape has no chroma key.
        /// </summary>
        internal static string SoftenGreen { get { return ResourceManager.GetString("SoftenGreen"); } }
        internal static string SoftenGreenField { get { return ResourceManager.GetString("SoftenGreenField"); } }
        internal static string SpeedFactor { get { return ResourceManager.GetString("SpeedFactor"); } }
        internal static string SpeedFactorField { get { return ResourceManager.GetString("SpeedFactorField"); } }
        internal static string Spline { get { return ResourceManager.GetString("Spline"); } }
        internal static string Strikeout { get { return ResourceManager.GetString("Strikeout"); } }
        internal static string Style { get { return ResourceManager.GetString("Style"); } }
        /// <summary>
        /// Symbol, SymbolIndex and SymbolHeight sit beside ShapeEditor's SymbolIndex and
        /// SymbolHeight, which read 0 when the shape has no SymbolStyle.
        /// </summary>
        internal static string Symbol { get { return ResourceManager.GetString("Symbol"); } }
        internal static string SymbolCategory { get { return ResourceManager.GetString("SymbolCategory"); } }
        internal static string SymbolHeight { get { return ResourceManager.GetString("SymbolHeight"); } }
        internal static string SymbolHeightField { get { return ResourceManager.GetString("SymbolHeightField"); } }
        internal static string SymbolIndex { get { return ResourceManager.GetString("SymbolIndex"); } }
        /// <summary>
        /// Pairs with ShapeEditor.Text, the text shape's string, which reads empty when there is no
        /// text shape.
        /// </summary>
        internal static string Text { get { return ResourceManager.GetString("Text"); } }
        internal static string TextAngle { get { return ResourceManager.GetString("TextAngle"); } }
        internal static string TextAutoSizeMode { get { return ResourceManager.GetString("TextAutoSizeMode"); } }
        internal static string TextColor { get { return ResourceManager.GetString("TextColor"); } }
        internal static string TextGradientStyle { get { return ResourceManager.GetString("TextGradientStyle"); } }
        internal static string TextGradientToColor { get { return ResourceManager.GetString("TextGradientToColor"); } }
        internal static string TextQuickGradientLinearDirection { get { return ResourceManager.GetString("TextQuickGradientLinearDirection"); } }
        internal static string TextQuickGradientRadialPosition { get { return ResourceManager.GetString("TextQuickGradientRadialPosition"); } }
        internal static string TextRenderingHints { get { return ResourceManager.GetString("TextRenderingHints"); } }
        internal static string TextShape { get { return ResourceManager.GetString("TextShape"); } }
        internal static string Thickness { get { return ResourceManager.GetString("Thickness"); } }
        internal static string Transformation { get { return ResourceManager.GetString("Transformation"); } }
        internal static string Transparency { get { return ResourceManager.GetString("Transparency"); } }
        internal static string Underline { get { return ResourceManager.GetString("Underline"); } }
        internal static string UserFriendly { get { return ResourceManager.GetString("UserFriendly"); } }
        internal static string Video { get { return ResourceManager.GetString("Video"); } }
        internal static string VideoWarp { get { return ResourceManager.GetString("VideoWarp"); } }
        internal static string Visible { get { return ResourceManager.GetString("Visible"); } }
        internal static string Width { get { return ResourceManager.GetString("Width"); } }
        internal static string Xoffset { get { return ResourceManager.GetString("Xoffset"); } }
        /// <summary>
        /// A property added here reads null until the resources hold an entry with the same key.
        /// </summary>
        internal static string Yoffset { get { return ResourceManager.GetString("Yoffset"); } }
    }
}
