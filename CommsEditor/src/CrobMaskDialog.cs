using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommsEditor
{
    /// <summary>
    /// Picks the parts of a CROB mask or of a DNP3 class. ReceiveData gives the names to choose
    /// from and the current text ("LATCH ON + PULSE ON", "CLASS 1 + 3"); NewChoice returns the
    /// ticked names joined the same way.
    /// </summary>
    public class CrobMaskDialog : Form
    {
        private CheckedListBox Choices = new CheckedListBox();

        public CrobMaskDialog()
        {
            Text = "Select";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(220, 170);
            Choices.SetBounds(10, 10, 200, 120);
            Choices.CheckOnClick = true;
            Button OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(54, 138, 75, 23) };
            Button Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(135, 138, 75, 23) };
            Controls.AddRange(new Control[] { Choices, OK, Cancel });
            AcceptButton = OK;
            CancelButton = Cancel;
        }

        public void ReceiveData(List<string> Names, string Current)
        {
            // "CLASS 1 + 3" names class 3 by its number alone, so a name also counts as chosen
            // when its last word stands alone between the " + ".
            List<string> Parts = new List<string>(Current.Split(new string[] { " + " }, StringSplitOptions.None));
            Choices.Items.Clear();
            foreach (string Name in Names)
            {
                Choices.Items.Add(Name, Parts.Contains(Name) || Parts.Contains(Name.Substring(Name.LastIndexOf(' ') + 1)));
            }
        }

        public string NewChoice()
        {
            List<string> Chosen = new List<string>();
            foreach (object Item in Choices.CheckedItems)
            {
                Chosen.Add(Item.ToString());
            }
            return string.Join(" + ", Chosen.ToArray());
        }
    }
}
