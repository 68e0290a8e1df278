/*
 * A single-line text box whose native window is created from the IP address window class, exposing
 * its text as an IPAddress through Value and raising ValueChanged. ValueChanged is raised from
 * OnTextChanged whenever the text parses as an address, and from the Value setter when it writes
 * new text. Multiline, MaxLength and ShortcutsEnabled are fixed, and their setters discard
 * whatever is assigned.
 */
namespace Fenlelio.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Windows.Forms;

    public class IPAddressControl : TextBox
    {
        private EventHandler ValueChangedEvent;

        [Category("Property Changed")]
        public event EventHandler ValueChanged
        {
            add
            {
                ValueChangedEvent += value;
            }
            remove
            {
                ValueChangedEvent -= value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Multiline
        {
            get { return false; }
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override int MaxLength
        {
            // Fifteen characters fit the longest dotted IPv4 form, for example 255.255.255.255.
            get { return 15; }
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override bool ShortcutsEnabled
        {
            get { return true; }
            set { }
        }

        public override Font Font
        {
            get { return base.Font; }
            // Stores a copy, so later changes to the caller's Font object do not reach this
            // control.
            set { base.Font = (Font)value.Clone(); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IPAddress Value
        {
            get
            {
                // Text is parsed on every read; no parsed value is kept between calls.
                IPAddress ipValue = IPAddress.None;
                IPAddress.TryParse(Text, out ipValue);
                return ipValue;
            }
            set
            {
                var strValue = string.Empty;
                if (null != value)
                {
                    strValue = value.ToString();
                    if (Text != strValue)
                    {
                        Text = strValue;
                        OnValueChanged();
                    }
                }
            }
        }

        public new bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                base.ReadOnly = value;
                // Read-only also disables the control, and clearing it enables the control again.
                Enabled = !value;
            }
        }

        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cpCreateParams = base.CreateParams;
                cpCreateParams.ClassName
                    = "SysIPAddress32"; // class for IPAddress control
                return cpCreateParams;
            }
        }

        protected override Size DefaultMinimumSize
        {
            get { return new Size(140, 20); }
        }

        protected override Size DefaultSize
        {
            get { return new Size(140, 20); }
        }


        public IPAddressControl()
        {
            // Routes the inherited font through the Font override so the control starts with its
            // own copy.
            Font = base.Font;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                // Marking Left and Right as input keys delivers them to the control instead of
                // letting the form use them for focus navigation.
                case Keys.Right:
                case Keys.Left:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The base call runs first, so TextChanged subscribers are notified before
            // ValueChanged. Text that fails to parse raises no ValueChanged.
            base.OnTextChanged(e);
            IPAddress value;
            if (IPAddress.TryParse(Text, out value))
            {
                OnValueChanged();
            }
        }

        protected void OnValueChanged()
        {
            // The null check covers the case where nothing has subscribed.
            if (ValueChangedEvent != null)
            {
                ValueChangedEvent(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // IPAddressControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ResumeLayout(false);

        }
    }
}
