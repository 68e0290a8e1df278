/*
 * The form keeps a working list beside the caller's list. The constructor and the Add Curve button
 * both go through AddCurveControl, which puts each curve in the working list and gives it its own
 * control in the scrolling panel.
 */
namespace CurveEditor
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Edits the reference curves drawn behind the active curve, one ReferenceCurveControl each.
    /// OK writes the list back without the curves marked for deletion; Cancel keeps the list as it
    /// was (settings edited in a control still apply to its curve).
    /// </summary>
    public class ReferenceCurves : Form
    {
        private ArrayList m_ReferenceCurves;
        /// <summary>
        /// This holds every curve shown, including new ones, so that new curves can be dropped on
        /// Cancel while the caller's list stays untouched.
        /// </summary>
        private ArrayList m_EditedCurves = new ArrayList();
        private ICurveEditorMode m_Mode;
        private FlowLayoutPanel PanelCurves;
        private Button ButtonAddCurve;
        private Button ButtonOK;
        private Button ButtonCancel;

        public ReferenceCurves(ArrayList ReferenceCurves, ICurveEditorMode Mode)
        {
            m_ReferenceCurves = ReferenceCurves;
            m_Mode = Mode;
            InitializeComponent();
            foreach (ReferenceCurveClass Curve in ReferenceCurves)
            {
                AddCurveControl(Curve);
            }
        }

        private void AddCurveControl(ReferenceCurveClass Curve)
        {
            m_EditedCurves.Add(Curve);
            this.PanelCurves.Controls.Add(new ReferenceCurveControl(Curve));
        }

        private void ButtonAddCurve_Click(object sender, EventArgs e)
        {
            // New curves are made for the editing mode passed to the constructor.
            AddCurveControl(new ReferenceCurveClass(m_Mode));
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // The list is cleared and then refilled from the working list, so it keeps the order
            // shown in the panel and leaves out the deleted curves.
            m_ReferenceCurves.Clear();
            foreach (ReferenceCurveClass Curve in m_EditedCurves)
            {
                if (!Curve.MarkForDeletion)
                {
                    m_ReferenceCurves.Add(Curve);
                }
            }
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelCurves = new FlowLayoutPanel();
            this.ButtonAddCurve = new Button();
            this.ButtonOK = new Button();
            this.ButtonCancel = new Button();
            this.SuspendLayout();
            this.PanelCurves.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.PanelCurves.AutoScroll = true;
            this.PanelCurves.FlowDirection = FlowDirection.TopDown;
            this.PanelCurves.WrapContents = false;
            this.PanelCurves.Location = new Point(0, 0);
            this.PanelCurves.Name = "PanelCurves";
            this.PanelCurves.Size = new Size(700, 330);
            this.ButtonAddCurve.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ButtonAddCurve.Location = new Point(12, 340);
            this.ButtonAddCurve.Name = "ButtonAddCurve";
            this.ButtonAddCurve.Size = new Size(100, 23);
            this.ButtonAddCurve.Text = "Add Curve";
            this.ButtonAddCurve.Click += new EventHandler(this.ButtonAddCurve_Click);
            this.ButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonOK.DialogResult = DialogResult.OK;
            this.ButtonOK.Location = new Point(532, 340);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Text = "OK";
            this.ButtonOK.Click += new EventHandler(this.ButtonOK_Click);
            this.ButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.Location = new Point(613, 340);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Text = "Cancel";
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new Size(700, 375);
            this.Controls.Add(this.PanelCurves);
            this.Controls.Add(this.ButtonAddCurve);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.Name = "ReferenceCurves";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Reference Curves";
            this.ResumeLayout(false);
        }
    }
}
