using System;
using System.Windows.Forms;
using Icm.MediaGis.Core;

namespace Animator.MediaDrawEditor.GlobalEditors.UserControls
{
    /// <summary>
    /// The editor of an enum value: a drop-down list of the names of the enum T. The value shown is
    /// always one of them.
    /// </summary>
    public abstract class UserControl_EnumEditor<T> : UserControl where T : struct
    {
        #region Fields
        private readonly ComboBox _ComboBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        #endregion

        #region Initialization
        protected UserControl_EnumEditor()
        {
            foreach (object value in Enum.GetValues(typeof(T)))
                _ComboBox.Items.Add(value);
            _ComboBox.SelectedIndex = 0;
            Controls.Add(_ComboBox);
        }
        #endregion

        #region Function
        public void EnterControl(T value)
        {
            _ComboBox.SelectedItem = value;
        }

        protected T Value
        {
            get { return (T)_ComboBox.SelectedItem; }
        }
        #endregion
    }

    /// <summary>The pen line style.</summary>
    public class UserControl_LineStyle : UserControl_EnumEditor<LineStyle>
    {
        public LineStyle LineStyle { get { return Value; } }
    }

    /// <summary>The fill style.</summary>
    public class UserControl_FillStyle : UserControl_EnumEditor<FillStyle>
    {
        public FillStyle FillStyle { get { return Value; } }
    }

    /// <summary>The gradient style.</summary>
    public class UserControl_GradientStyle : UserControl_EnumEditor<GradientStyle>
    {
        public GradientStyle GradientStyle { get { return Value; } }
    }

    /// <summary>The linear gradient direction.</summary>
    public class UserControl_LinearGradientDirection : UserControl_EnumEditor<QuickGradientLinearDirection>
    {
        public QuickGradientLinearDirection LinearGradientDirection { get { return Value; } }
    }

    /// <summary>The radial gradient origin.</summary>
    public class UserControl_RadialGradientOrigin : UserControl_EnumEditor<QuickGradientRadialPosition>
    {
        public QuickGradientRadialPosition RadialGradientOrigin { get { return Value; } }
    }
}
