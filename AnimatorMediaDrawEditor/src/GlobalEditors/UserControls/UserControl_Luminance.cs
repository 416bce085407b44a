using System;
using System.Windows.Forms;

namespace Animator.MediaDrawEditor.GlobalEditors.UserControls
{
    /// <summary>
    /// The editor of a luminance (or any small number): a value from 0 to 255, set on a slider or typed in the box beside it;
    /// the two always show the same value.
    /// </summary>
    public class UserControl_Luminance : UserControl
    {
        #region Fields
        private readonly TrackBar _TrackBar = new TrackBar { Dock = DockStyle.Fill, Maximum = 255, TickFrequency = 16 };
        private readonly NumericUpDown _Spin = new NumericUpDown { Dock = DockStyle.Right, Width = 60, Maximum = 255 };
        #endregion

        #region Initialization
        public UserControl_Luminance()
        {
            Controls.Add(_TrackBar);
            Controls.Add(_Spin);
            _TrackBar.ValueChanged += (s, e) => _Spin.Value = _TrackBar.Value;
            _Spin.ValueChanged += (s, e) => _TrackBar.Value = Convert.ToInt32(_Spin.Value);
        }
        #endregion

        #region Function
        public void EnterControl(byte value)
        {
            _Spin.Value = value;
        }

        public byte Luminance
        {
            get { return Convert.ToByte(_Spin.Value); }
        }
        #endregion
    }
}
