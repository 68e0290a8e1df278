/*
 * Offers a fixed drop-down list of UTC offsets in 15-minute steps, from -12:00 to +14:00, and
 * turns the selected text into signed hour and minute parts. The constructor builds the list, and
 * Hour and Minute parse the selected item's text on each read.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    public class UtcOffsetComboBox : ComboBox
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Hidden keeps the designer from writing the list built in the constructor into form code.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public new ComboBox.ObjectCollection Items
        {
            get
            {
                return base.Items;
            }
        }

        public int Hour
        {
            get 
            {
                int hour = 0;
                if (this.SelectedItem != null)
                {
                    string item = this.SelectedItem.ToString();
                    // The text before ':' keeps its sign, so "-05:45" parses to -5, but "-00:30"
                    // parses to 0.
                    item = item.Substring(0, item.IndexOf(':'));
                    hour = int.Parse(item);
                }
                return hour;
            }
        }

        public int Minute
        {
            get
            {
                int minute = 0;
                if (this.SelectedItem != null)
                {
                    string item = this.SelectedItem.ToString();
                    bool negative = false;
                    // The sign is taken from the first character, so "-00:30" gives -30 even
                    // though its hour is 0.
                    if (item[0] == '-') 
                    {
                        negative = true;
                    }
                    item = item.Substring(item.IndexOf(':') + 1);
                    minute = int.Parse(item);
                    if (negative)
                    {
                        minute = -minute;
                    }
                }
                return minute;
            }
        }

        public UtcOffsetComboBox()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            Items.Add("-12:00");
            for (int i = -11; i <= 0; i++)
            {
                for (int j = 45; j >= 0; j -= 15)
                {
                    // For negative hours the middle format section prints "-11". For zero, the
                    // third section prints "-00", which gives the -00:45 to -00:00 entries.
                    Items.Add(string.Format("{0:+#00;-#00;-00}:{1:00}", i, j));
                }
            }
            Items.Add("00:00");
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < 60; j += 15)
                {
                    Items.Add(string.Format("+{0:00}:{1:00}", i, j));
                }
            }
            Items.Add("+14:00");
            // The zero hour loops each add a signed zero entry ("-00:00" and "+00:00"). Removing
            // both leaves "00:00" as the only zero offset.
            Items.Remove("-00:00");
            Items.Remove("+00:00");

            // Sets the initial text to the zero-offset entry.
            this.Text = "00:00";
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
