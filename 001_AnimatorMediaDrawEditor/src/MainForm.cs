using System;
using System.Drawing;
using System.Windows.Forms;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The editor's main window; its caption shows the application and the open document.
    /// </summary>
    public class MainForm : Form
    {
        private string _ApplicationCaption = "Animator";
        private string _ApplicationDocumentCaption = string.Empty;

        public MainForm()
        {
            Size = new Size(1280, 800);
            StartPosition = FormStartPosition.CenterScreen;
            UpdateCaption();
        }

        public string ApplicationCaption
        {
            get { return _ApplicationCaption; }
            set { _ApplicationCaption = value; UpdateCaption(); }
        }

        public string ApplicationDocumentCaption
        {
            get { return _ApplicationDocumentCaption; }
            set { _ApplicationDocumentCaption = value; UpdateCaption(); }
        }

        private void UpdateCaption()
        {
            Text = string.IsNullOrEmpty(_ApplicationDocumentCaption)
                ? _ApplicationCaption
                : _ApplicationCaption + " - " + _ApplicationDocumentCaption;
        }
    }
}
