/*
 * Lets the user set up an event that changes one property of a media object during animation:
 * which property, its new value, whether the event is enabled, its delay and duration, and its
 * easing. EnterDialog fills the property list, loads the event's values, selects the row whose key
 * matches the stored PropertyName, and shows the form modally. While the form is open, each list
 * selection clears the stored value and calls UpdateEditor, which puts a type-specific editor
 * control into panelControl1. On OK, EnterDialog reads that editor back through a second switch
 * over the same keys. The global grid display preference is switched off while the dialog is up.
 */
using System;
using VideoTimeline.MediaDraw.EventsDef;
using Animator.MediaDrawEditor.Brushes;
using System.Drawing;
using Animator.MediaDrawEditor.GlobalEditors.UserControls;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw;

namespace Animator.MediaDrawEditor.GlobalEditors
{
    #region Interface
    /// <summary>
    /// Щепка предоставляет пользователю возможность изменения свойств мед. объекта в ходе анимации
    /// </summary>
    public partial class Frm_EventChangeProperty : DevExpress.XtraEditors.XtraForm
    {
        #region Fields
        /// <summary>
        /// Editor control currently hosted in panelControl1. Its concrete type depends on the
        /// selected key, and the OK branch of EnterDialog casts it back to that same type.
        /// </summary>
        private System.Windows.Forms.UserControl _editor;
        /// <summary>
        /// Event being edited. PropertyValue is changed while the dialog is open, because selection
        /// changes clear it. The other fields are written only when the user presses OK.
        /// </summary>
        private VideoTimeline.MediaDraw.EventsDef.EventChangeProperty _chp;
        /// <summary>
        /// True while EnterDialog is filling and preselecting the list, so the selection handler
        /// does not clear PropertyValue during setup.
        /// </summary>
        private bool _isLoading;
        #endregion

        #region Initialization
        /// <summary>
        /// Код инициализации
        /// </summary>
        public Frm_EventChangeProperty()
        {
            // Builds the layout and wires listBoxControl1.SelectedIndexChanged to
            // listBoxControl1_SelectedIndexChanged, which depends on _chp being set by EnterDialog
            // first.
            InitializeComponent();
        }
        #endregion

        #region Function
        /// <summary>
        /// Вызов формы
        /// </summary>
        /// <param name="chp">Событие - изменение свойства</param>
        /// <returns>Результат вызова</returns>
        public System.Windows.Forms.DialogResult EnterDialog(EventChangeProperty chp)
        {
            // Must be assigned before any selection change, because both the selection handler and
            // UpdateEditor read _chp.
            _chp = chp;
            // Kept so that Cancel can undo the clearing of PropertyValue that each row switch
            // performs.
            string initialValue = chp.PropertyValue;
            // Raised before the list is filled and preselected. Without it, setting SelectedIndex
            // would wipe the stored value before UpdateEditor reads it.
            _isLoading = true;
            // Each row pairs the key stored in PropertyName with a localised caption. The keys are
            // compared without regard to case, both when searching and in the switches, so their
            // spelling must match the case labels.
            listBoxControl1.Items.Add(new ChangePropertyItem("IsVisible", Core.Globals.LangResource.GetString("mdEventCommonOptions_IsVisible")));

            #region Выключатель событий
            // EventSwitch has no arm in either switch. Neither do ShadowPosition, ShadowPen,
            // ShadowBrush, Font, StartApp, Latitude, Longitude, InvokeDialog, ViewStyle,
            // VectorLatitude, VectorLongitude, RWidth or RHeight. Picking one of them leaves the
            // panel empty. OK then stores the key but leaves PropertyValue as it stands: the
            // initial value if the row was preselected and untouched, or empty after a switch to
            // it.
            listBoxControl1.Items.Add(new ChangePropertyItem("EventSwitch", Core.Globals.LangResource.GetString("mdEventSwitch")));
            #endregion

            #region Текст объекта
            listBoxControl1.Items.Add(new ChangePropertyItem("Text", Core.Globals.LangResource.GetString("mdText")));
            #endregion

            #region Цвет - контура
            listBoxControl1.Items.Add(new ChangePropertyItem("PenColor", Core.Globals.LangResource.GetString("mdPenColor")));
            #endregion

            #region Тип отображения контура
            listBoxControl1.Items.Add(new ChangePropertyItem("PenLineStyle", Core.Globals.LangResource.GetString("mdPenLineStyle")));
            #endregion

            #region Тип отрисовки объекта
            listBoxControl1.Items.Add(new ChangePropertyItem("FillStyle", Core.Globals.LangResource.GetString("mdBrushFillStyle")));
            #endregion

            #region Цвет заполнения - 1
            listBoxControl1.Items.Add(new ChangePropertyItem("BrushColor1", Core.Globals.LangResource.GetString("mdBrushColor1")));
            #endregion

            #region Цвет заполнения - 2
            listBoxControl1.Items.Add(new ChangePropertyItem("BrushColor2", Core.Globals.LangResource.GetString("mdBrushColor2")));
            #endregion

            #region Тип градиентного заполнения
            listBoxControl1.Items.Add(new ChangePropertyItem("GradientStyle", Core.Globals.LangResource.GetString("mdBrushGradientStyle")));
            #endregion

            #region Направление линейного градиента
            listBoxControl1.Items.Add(new ChangePropertyItem("LinearGradientDirection", Core.Globals.LangResource.GetString("mdBrushLinearGradientDirection")));
            #endregion

            #region Направление радиального градиента
            listBoxControl1.Items.Add(new ChangePropertyItem("RadialGradientOrigin", Core.Globals.LangResource.GetString("mdBrushRadialGradientOrigin")));
            #endregion

            #region = Положение курсора у шейдированного заполнения
            listBoxControl1.Items.Add(new ChangePropertyItem("ShadowPosition", Core.Globals.LangResource.GetString("mdBrushPosition")));
            #endregion

            #region Шейдированное заполнение (контур)
            listBoxControl1.Items.Add(new ChangePropertyItem("ShadowPen", Core.Globals.LangResource.GetString("mdBrushPen")));
            #endregion

            #region Шейдированное заполнение (объект)
            listBoxControl1.Items.Add(new ChangePropertyItem("ShadowBrush", Core.Globals.LangResource.GetString("mdBrushBrush")));
            #endregion

            #region Цвет текста
            listBoxControl1.Items.Add(new ChangePropertyItem("TextColor", Core.Globals.LangResource.GetString("mdTextColor")));
            #endregion

            #region Тип шрифта
            listBoxControl1.Items.Add(new ChangePropertyItem("Font", Core.Globals.LangResource.GetString("mdSettingsDictionaryFontCaption")));
            #endregion

            #region Видимость сетки
            listBoxControl1.Items.Add(new ChangePropertyItem("IsGridVisible", Core.Globals.LangResource.GetString("mdGridOptions_IsVisible")));
            #endregion

            #region Цвет штриха сетки
            listBoxControl1.Items.Add(new ChangePropertyItem("GridColor", Core.Globals.LangResource.GetString("mdGridOptions_Color")));
            #endregion

            #region Габарит ячейки сетки по ширине
            listBoxControl1.Items.Add(new ChangePropertyItem("GridCellWidth", Core.Globals.LangResource.GetString("mdGridOptions_CellWidth")));
            #endregion

            #region Габарит ячейки сетки по высоте
            listBoxControl1.Items.Add(new ChangePropertyItem("GridCellHeight", Core.Globals.LangResource.GetString("mdGridOptions_CellHeight")));
            #endregion

            #region Прозрачность изображения
            listBoxControl1.Items.Add(new ChangePropertyItem("Luminance", Core.Globals.LangResource.GetString("mdImageLuminance")));
            #endregion

            #region Вызов события Запуск программы
            listBoxControl1.Items.Add(new ChangePropertyItem("StartApp", Core.Globals.LangResource.GetString("mdStartAppEvent")));
            #endregion

            #region Вызов события Изменение текста
            listBoxControl1.Items.Add(new ChangePropertyItem("ChangeText", Core.Globals.LangResource.GetString("mdEventChangeText")));
            #endregion

            #region Широта для объекта GPS-ИА
            listBoxControl1.Items.Add(new ChangePropertyItem("Latitude", Core.Globals.LangResource.GetString("mdGpsIAObject_Latitude")));
            #endregion

            #region Долгота для объекта GPS-ИА
            listBoxControl1.Items.Add(new ChangePropertyItem("Longitude", Core.Globals.LangResource.GetString("mdGpsIAObject_Longitude")));
            #endregion

            #region Положение открытой формы поиска объекта на видеоряд по одному из параметров
            listBoxControl1.Items.Add(new ChangePropertyItem("InvokeDialog", Core.Globals.LangResource.GetString("mdInvokeDialog")));
            #endregion

            #region Режим демонстрации изображения
            listBoxControl1.Items.Add(new ChangePropertyItem("ViewStyle", Core.Globals.LangResource.GetString("mdImagePropViewStyle")));
            #endregion

            #region Широта для объекта-точки
            listBoxControl1.Items.Add(new ChangePropertyItem("VectorLatitude", Core.Globals.LangResource.GetString("mdVCPointLatitude")));
            #endregion

            #region Долгота для объекта-точки
            listBoxControl1.Items.Add(new ChangePropertyItem("VectorLongitude", Core.Globals.LangResource.GetString("mdVCPointLongitude")));
            #endregion

            #region Ширина объекта RectangleObject
            // This row and the next use literal captions instead of resource lookups, so they are
            // not localised.
            listBoxControl1.Items.Add(new ChangePropertyItem("RWidth", "Ширина объекта"));
            #endregion

            #region Высота объекта RectangleObject
            listBoxControl1.Items.Add(new ChangePropertyItem("RHeight", "Высота объекта"));
            #endregion

            // These three fields are only copied back on OK; Cancel leaves them unchanged on the
            // event.
            checkEdit1.Checked = chp.Enabled;
            textEditDelay.EditValue = chp.Delay;
            textEditDuration.EditValue = chp.Duration;

            // The current grid setting is saved here and switched off for the duration of the
            // dialog. It is restored right after ShowDialog returns, whatever the result.
            bool showGrid = Icm.MediaGis.Core.Globals.Preferences.GridInfo.ShowGrid;
            Icm.MediaGis.Core.Globals.Preferences.GridInfo.ShowGrid = false;

            // The easing control is loaded from the event. Its choice is read back through
            // SelectedEasing only on the OK path.
            userControl_Easing1.EnterControl(chp);

            // Finds the first row whose key equals PropertyName, ignoring case. For example, a
            // stored "pencolor" selects the "PenColor" row. If nothing matches, the index stays -1
            // and no row is selected.
            int selectedIndex = -1;
            for (int i = 0; i < listBoxControl1.Items.Count; i++)
            {
                ChangePropertyItem item = listBoxControl1.Items[i] as ChangePropertyItem;
                if (String.Compare(item.Property, chp.PropertyName, true) == 0)
                {
                    selectedIndex = i;
                    break;
                }
            }
            // With the handler muted by _isLoading, this selection does not clear PropertyValue,
            // so the editor opens on the stored value.
            listBoxControl1.SelectedIndex = selectedIndex;
            // Called explicitly because the suppressed handler will not do it. With index -1 it
            // returns at once and the panel stays empty.
            UpdateEditor();

            // From here on, every user selection clears PropertyValue and rebuilds the editor.
            _isLoading = false;

            // Blocks until the form closes. The Ok and Cancel buttons carry DialogResult values
            // and are the AcceptButton and CancelButton, so Enter and Escape close the form too.
            System.Windows.Forms.DialogResult result = ShowDialog();

            Icm.MediaGis.Core.Globals.Preferences.GridInfo.ShowGrid = showGrid;

            // Any result other than OK, or OK with no row selected, puts back the value captured
            // at entry and writes nothing else.
            if (result != System.Windows.Forms.DialogResult.OK || listBoxControl1.SelectedIndex < 0)
            {
                _chp.PropertyValue = initialValue;
                return result;
            }

            _chp.Enabled = checkEdit1.Checked;
            _chp.Delay = Convert.ToDouble(textEditDelay.EditValue);
            _chp.Duration = Convert.ToDouble(textEditDuration.EditValue);
            _chp.EasingFunction = userControl_Easing1.SelectedEasing;

            ChangePropertyItem selectedItem = listBoxControl1.SelectedItem as ChangePropertyItem;
            // The name takes the list's spelling of the key. For example, a stored "pencolor" is
            // rewritten as "PenColor".
            _chp.PropertyName = selectedItem.Property;

            // The arms here must mirror UpdateEditor's. Each cast assumes _editor was built by the
            // matching arm there. A key present in only one of the two switches either keeps the
            // old value or fails the cast or a null dereference.
            switch (((ChangePropertyItem)listBoxControl1.SelectedItem).Property.ToLower())
            {
                #region Текст объекта
                case "text":
                case "redraw":
                case "strictiarzoom":
                case "strictiarzoomposition":
                case "isautorarzoom":
                case "maximumauto":
                case "minimumauto":
                case "tiledimage":
                case "createclip":
                #endregion
                    // Text-like keys store the editor's string as is.
                    _chp.PropertyValue = ((UserControl_Text)_editor).Value;
                    break;

                #region Цвет текста

                case "pencolor":
                case "brushcolor1":
                case "brushcolor2":
                case "brushcolor":
                case "textcolor":
                case "lgcolor":
                case "bkcolor":
                case "snakecolor":
                case "gridcolor":
                #endregion
                    // Colours are stored as the decimal form of the ARGB integer. For example,
                    // opaque red (0xFFFF0000) becomes "-65536".
                    _chp.PropertyValue = ((UserControl_Color)_editor).Color.ToArgb().ToString();
                    break;

                #region Тип отображения контура

                case "penlinestyle":
                #endregion
                    // Enum-valued keys store the enum's underlying integer as text. UpdateEditor
                    // reads it back with Convert.ToInt32 and a cast.
                    _chp.PropertyValue = Convert.ToInt32(((UserControl_LineStyle)_editor).LineStyle).ToString();
                    break;

                #region Набор PanelObject

                // PanelObject values go through the same plain text editor as "text". UpdateEditor
                // builds a UserControl_Text for them as well.
                case "value1":
                case "value2":
                case "value3":
                case "value4":
                case "value5":
                case "value6":
                        _chp.PropertyValue = ((UserControl_Text)_editor).Value;
                        break;
                #endregion
                    
                #region Тип отрисовки объекта

                case "fillstyle":
                case "isfill":
                #endregion
                    // "isfill" shares the fill-style editor, so it is stored as a FillStyle
                    // integer and not as a boolean.
                    _chp.PropertyValue = Convert.ToInt32(((UserControl_FillStyle)_editor).FillStyle).ToString();
                    break;

                #region Тип градиентного заполнения

                case "gradientstyle":
                #endregion
                    // Stored as the GradientStyle integer. When no value is stored, UpdateEditor
                    // opens on Horizontal.
                    _chp.PropertyValue = Convert.ToInt32(((UserControl_GradientStyle)_editor).GradientStyle).ToString();
                    break;

                #region Направление линейного градиента

                case "lineargradientdirection":
                #endregion
                    // Stored as the QuickGradientLinearDirection integer. When no value is stored,
                    // UpdateEditor opens on Diagonal.
                    _chp.PropertyValue = Convert.ToInt32(((UserControl_LinearGradientDirection)_editor).LinearGradientDirection).ToString();
                    break;

                #region Направление радиального градиента

                case "radialgradientorigin":
                #endregion
                    // Stored as the QuickGradientRadialPosition integer. When no value is stored,
                    // UpdateEditor opens on Center.
                    _chp.PropertyValue = Convert.ToInt32(((UserControl_RadialGradientOrigin)_editor).RadialGradientOrigin).ToString();
                    break;

                #region Свойства интенсивности, яркости
                case "luminance":
                case "inflate":
                case "position":
                case "fracturewidth":
                case "fractureheight":
                case "intensity":
                case "rampcount":
                case "startvalue":
                case "minvalue":
                case "maxvalue":
                case "valuecount":
                case "brightness":
                //GridProperties:
                case "cellwidth":
                case "cellheight":
                case "gridcellwidth":
                case "gridcellheight":
                case "lineswidth":
                case "cellxoffset":
                case "cellyoffset":
                case "componentalpha":
                #endregion
                    // All numeric and grid keys share the luminance editor. UpdateEditor reads
                    // their value back with Convert.ToByte, so only text that fits in 0 to 255 can
                    // be reopened.
                    _chp.PropertyValue = ((UserControl_Luminance)_editor).Luminance.ToString();
                    break;

                #region ChangeText Event

                case "outstring":
                case "changetext":
                #endregion
                    // The change-text editor's string is stored without any defaulting or parsing.
                    _chp.PropertyValue = ((UserControl_ChangeText)_editor).Value;
                    break;

                #region BaseArrowObject и BaseShadeMapObject

                case "arrowstartobject":
                case "arrowendobject":
                case "enddate":
                case "fromdate":
                case "arrowlinewidth":
                case "bottomdate":
                case "mapresources":
                #endregion
                    // These keys are edited as text. UpdateEditor replaces any stored value that
                    // Double.TryParse rejects with "0" before showing it.
                    _chp.PropertyValue = ((UserControl_Text)_editor).Value;
                    break;

                #region Свойства типа Boolean

                case "forcewindowtop":
                case "getglobalmouse":
                case "refreshplayerinterface":
                case "visible":
                case "createclip2":
                case "isvisible":
                case "inversphoto":
                case "enabled":
                case "outmodality":
                case "loop":
                case "autospeededit":
                case "showhelp":
                case "repeat":
                case "selectingframe":
                case "showditector":
                case "proxymode":
                case "messageonstart":
                case "isgridvisible":
                case "morethanzoom":
                case "equalzoom":
                case "smallerzoom":
                case "resizecontainer":
                case "autocontainersize":
                case "textreadonly":
                case "activeanimationengine":
                case "isparallelgradient":
                case "isrepeatable":
                case "processmessages":
                case "inscreenchange":
                case "isusebrush":
                case "isusepen":
                case "isuseshadowpen":
                #endregion
                    // Booleans are stored as bool.ToString(), that is "True" or "False", which
                    // Boolean.TryParse reads back in UpdateEditor.
                    _chp.PropertyValue = ((UserControl_BooleanEditor)_editor).IsChecked.ToString();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Обработка события изменения свойства
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Не используется</param>
        private void listBoxControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the selections made while EnterDialog sets up the form. UpdateEditor is called
            // there directly.
            if (_isLoading)
                return;

            // Clears the value so a value written for one kind of property is not parsed as
            // another. For example, switching from IsVisible ("True") to PenLineStyle would
            // otherwise hand "True" to Convert.ToInt32, which throws FormatException. After
            // clearing, the new editor starts from its default.
            _chp.PropertyValue = string.Empty;
            UpdateEditor();
        }

        /// <summary>
        /// Обновление интерфейса
        /// </summary>
        private void UpdateEditor()
        {
            // With no selected row, the current editor and panel are left as they are.
            if (listBoxControl1.SelectedIndex < 0)
                return;

            // The old editor is removed from the panel and disposed before its replacement is
            // built, so at most one editor is ever hosted.
            if (_editor != null)
            {
                panelControl1.Controls.Clear();
                _editor.Dispose();
                _editor = null;
            }

            // Lowercased so the match against the lowercase case labels ignores the case of the
            // key.
            string property = ((ChangePropertyItem)listBoxControl1.SelectedItem).Property.ToLower();

            // Declared once here because all switch sections share one scope, and several sections
            // assign the same names.
            string val;
            Color color;
            double parsedNumber;
            byte luminancevalue;
            bool parsedFlag;
            Icm.MediaGis.Core.LineStyle lineStyle;
            Icm.MediaGis.Core.FillStyle fillstyle;
            Icm.MediaGis.Core.GradientStyle gradientstyle;
            Icm.MediaGis.Core.QuickGradientLinearDirection direction;
            Icm.MediaGis.Core.QuickGradientRadialPosition position;

            switch (property)
            {
                #region Текст объекта
                case "text":
                case "redraw":
                case "strictiarzoom":
                case "strictiarzoomposition":
                case "isautorarzoom":
                case "maximumauto":
                case "minimumauto":
                case "tiledimage":
                case "createclip":
                #endregion
                    _editor = new UserControl_Text();
                    // When IsNotEmpty reports no stored value, the text editor opens with an empty
                    // string.
                    val = _chp.PropertyValue.IsNotEmpty() ? _chp.PropertyValue : "";
                    ((UserControl_Text)_editor).EnterControl(val);
                    break;

                #region Цвет текста, Цвет объекта, Цвет контура, Цвет заполнения 1, цвет заполнения 2
                case "pencolor":
                case "brushcolor1":
                case "brushcolor2":
                case "brushcolor":
                case "textcolor":
                case "lgcolor":
                case "bkcolor":
                case "snakecolor":
                case "gridcolor":
                #endregion
                    _editor = new UserControl_Color();
                    // A stored value goes through HexColorUtil.HexToColor. With none stored, the
                    // editor opens on black.
                    color = _chp.PropertyValue.IsNotEmpty() ? HexColorUtil.HexToColor(_chp.PropertyValue) : Color.Black;
                    ((UserControl_Color)_editor).EnterControl(color);
                    break;
                    
                #region Тип отображения контура
                case "penlinestyle":
                #endregion
                    _editor = new UserControl_LineStyle();
                    // The stored integer is cast to LineStyle without a range check. With none
                    // stored, the editor opens on Solid.
                    lineStyle = _chp.PropertyValue.IsNotEmpty() ? (Icm.MediaGis.Core.LineStyle)Convert.ToInt32(_chp.PropertyValue) : Icm.MediaGis.Core.LineStyle.Solid;
                    ((UserControl_LineStyle)_editor).EnterControl(lineStyle);
                    break;

                #region Набор PanelObject

                case "value1":
                case "value2":
                case "value3":
                case "value4":
                case "value5":
                case "value6":
                    // Same editor and defaulting as the "text" group. EnterDialog reads it back
                    // through UserControl_Text.Value.
                    _editor = new UserControl_Text();
                    val = _chp.PropertyValue.IsNotEmpty() ? _chp.PropertyValue : "";
                    ((UserControl_Text)_editor).EnterControl(val);
                    break;
                #endregion

                #region Тип отрисовки объекта
                case "fillstyle":
                case "isfill":
                #endregion
                    _editor = new UserControl_FillStyle();
                    // "isfill" also lands here and is read as a FillStyle integer. With no stored
                    // value, the editor opens on Solid.
                    fillstyle = _chp.PropertyValue.IsNotEmpty() ? (Icm.MediaGis.Core.FillStyle)Convert.ToInt32(_chp.PropertyValue) : Icm.MediaGis.Core.FillStyle.Solid;
                    ((UserControl_FillStyle)_editor).EnterControl(fillstyle);
                    break;

                #region Тип градиентного заполнения
                case "gradientstyle":
                #endregion
                    _editor = new UserControl_GradientStyle();
                    // A non-numeric stored value makes Convert.ToInt32 throw FormatException.
                    // Switching rows clears the value to prevent that.
                    gradientstyle = _chp.PropertyValue.IsNotEmpty() ? (Icm.MediaGis.Core.GradientStyle)Convert.ToInt32(_chp.PropertyValue) :
                                                                      Icm.MediaGis.Core.GradientStyle.Horizontal;
                    ((UserControl_GradientStyle)_editor).EnterControl(gradientstyle);
                    break;

                #region Направление линейного градиента
                case "lineargradientdirection":
                #endregion
                    _editor = new UserControl_LinearGradientDirection();
                    // The stored integer is cast to the direction enum without a range check. With
                    // no value stored, the editor opens on Diagonal.
                    direction = _chp.PropertyValue.IsNotEmpty() ? (Icm.MediaGis.Core.QuickGradientLinearDirection)Convert.ToInt32(_chp.PropertyValue) : 
                                                                  Icm.MediaGis.Core.QuickGradientLinearDirection.Diagonal;
                    ((UserControl_LinearGradientDirection)_editor).EnterControl(direction);
                    break;

                #region Направление радиального градиента
                case "radialgradientorigin":
                #endregion
                    _editor = new UserControl_RadialGradientOrigin();
                    // The stored integer is cast to the radial position enum without a range
                    // check. With no value stored, the editor opens on Center.
                    position = _chp.PropertyValue.IsNotEmpty() ? (Icm.MediaGis.Core.QuickGradientRadialPosition)Convert.ToInt32(_chp.PropertyValue) : 
                                                                 Icm.MediaGis.Core.QuickGradientRadialPosition.Center;
                    ((UserControl_RadialGradientOrigin)_editor).EnterControl(position);
                    break;

                #region Свойства интенсивности, яркости
                case "luminance":
                case "inflate":
                case "position":
                case "fracturewidth":
                case "fractureheight":
                case "intensity":
                case "rampcount":
                case "startvalue":
                case "minvalue":
                case "maxvalue":
                case "valuecount":
                case "brightness":
                //GridProperties:
                case "cellwidth":
                case "cellheight":
                case "gridcellwidth":
                case "gridcellheight":
                case "lineswidth":
                case "cellxoffset":
                case "cellyoffset":
                case "componentalpha":
                #endregion
                    _editor = new UserControl_Luminance();
                    // Defaults to 100. Convert.ToByte throws OverflowException for a value such as
                    // "300" and FormatException for one such as "1.5".
                    luminancevalue = _chp.PropertyValue.IsNotEmpty() ? Convert.ToByte(_chp.PropertyValue) : (byte)100;
                    ((UserControl_Luminance)_editor).EnterControl(luminancevalue);
                    break;

                #region ChangeText Event
                case "outstring":
                case "changetext":
                #endregion
                    _editor = new UserControl_ChangeText();
                    ((UserControl_ChangeText)_editor).EnterControl(_chp.PropertyValue);
                    break;

                #region BaseArrowObject и BaseShadeMapObject
                case "arrowstartobject":
                case "arrowendobject":
                case "enddate":
                case "fromdate":
                case "arrowlinewidth":
                case "bottomdate":
                case "mapresources":
                #endregion
                    _editor = new UserControl_Text();
                    // Values are normalised to a number. For example, "abc" becomes "0" while "12"
                    // stays. Double.TryParse uses the current culture, so the decimal separator it
                    // accepts depends on the machine.
                    val = _chp.PropertyValue.IsNotEmpty() ? _chp.PropertyValue : "0";
                    if (!Double.TryParse(val, out parsedNumber))
                        val = "0";
                    ((UserControl_Text)_editor).EnterControl(val);
                    break;

                #region Свойства типа Boolean
                case "forcewindowtop":
                case "getglobalmouse":
                case "refreshplayerinterface":
                case "visible":
                case "createclip2":
                case "isvisible":
                case "inversphoto":
                case "enabled":
                case "outmodality":
                case "loop":
                case "autospeededit":
                case "showhelp":
                case "repeat":
                case "selectingframe":
                case "showditector":
                case "proxymode":
                case "messageonstart":
                case "isgridvisible":
                case "morethanzoom":
                case "equalzoom":
                case "smallerzoom":
                case "resizecontainer":
                case "autocontainersize":
                case "textreadonly":
                case "activeanimationengine":
                case "isparallelgradient":
                case "isrepeatable":
                case "processmessages":
                case "inscreenchange":
                case "isusebrush":
                case "isusepen":
                case "isuseshadowpen":
                #endregion
                    _editor = new UserControl_BooleanEditor();
                    // Boolean.TryParse ignores case and surrounding spaces. For example, "true" is
                    // accepted, while "yes" falls back to False.
                    val = _chp.PropertyValue.IsNotEmpty() ? _chp.PropertyValue : false.ToString();
                    if (!Boolean.TryParse(val, out parsedFlag))
                        val = false.ToString();
                    ((UserControl_BooleanEditor)_editor).EnterControl("", Convert.ToBoolean(val));
                    break;
            }

            // A key with no arm leaves _editor null, so the panel stays empty.
            if (_editor == null)
                return;

            // The editor fills the panel the layout reserves for the value, between the property
            // list and the buttons.
            _editor.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl1.Controls.Add(_editor);
        }
        #endregion

        /// <summary>
        /// One row of the property list. Property holds the key that both switches match on, and
        /// Caption holds the text shown to the user.
        /// </summary>
        public class ChangePropertyItem
        {
            string __property;
            string __caption;
            public ChangePropertyItem(string property, string caption)
            {
                Property = property;
                Caption = caption;
            }

            public string Property
            {
                get { return __property; }
                set { __property = value; }
            }

            public string Caption
            {
                get { return __caption; }
                set { __caption = value; }
            }

            /// <summary>
            /// The list box displays items through ToString, so the user sees the caption and never
            /// the key.
            /// </summary>
            public override string ToString()
            {
                return Caption;
            }
        }
    }
    #endregion
}
