using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommsEditor
{
    /// <summary>
    /// Edits the display options (cell colours, text colour, font). The colours in use when the
    /// window opened are kept, so the caller can repaint the cells that still show them.
    /// </summary>
    public class ColourProperties : Form
    {
        public readonly Color OldDefaultColour = Properties.Settings.Default.DefaultCellBGround;
        public readonly Color OldDisabledColour = Properties.Settings.Default.DisabledCellBGround;
        public readonly Color OldEditedColour = Properties.Settings.Default.EditedCellBGround;
        public readonly Color OldReadOnlyColour = Properties.Settings.Default.ReadOnlyColour;

        public ColourProperties()
        {
            Text = "Properties";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 300);
            Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = Properties.Settings.Default, ToolbarVisible = false });
            Button OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(OK);
            CancelButton = OK;
        }
    }
}
