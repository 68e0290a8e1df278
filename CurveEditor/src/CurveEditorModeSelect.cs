/*
 * Shows one button per curve editor mode and records the clicked mode as the dialog's result.
 * SelectedMode stays null until a button is clicked, so callers should read it only after
 * ShowDialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CurveEditor
{
    public partial class CurveEditorModeSelect : Form
    {
        private ICurveEditorMode m_SelectedMode;

        public ICurveEditorMode SelectedMode
        {
            get { return m_SelectedMode; }
        }

        /// <summary>
        /// The buttons are 27 pixels high and each mode gets 28 pixels of client height. For
        /// example, three modes give a client area 84 pixels high.
        /// </summary>
        public CurveEditorModeSelect(List<ICurveEditorMode> KnownModes)
        {
            InitializeComponent();
            foreach (ICurveEditorMode Mode in KnownModes)
            {
                var button = new Button();
                button.Text = Mode.ModeDisplayName;
                button.Tag = Mode;
                button.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
                button.Dock = DockStyle.Top;
                button.Size = new Size(100, 27);
                button.Click += ModeButton_Click;
                this.Controls.Add(button);
            }
            this.ClientSize = new Size(this.Size.Width,28*KnownModes.Count);
        }

        private void ModeButton_Click(object sender, EventArgs e)
        {
            m_SelectedMode = (ICurveEditorMode)((Button)sender).Tag;
            // Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
            // caller.
            this.DialogResult = DialogResult.OK;
        }
    }
}
