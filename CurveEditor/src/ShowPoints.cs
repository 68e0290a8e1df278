/*
 * Shows a reference curve's points in a two-column list, with the time multiplier and grading
 * margin that were applied given in a label above it.
 */
namespace CurveEditor
{
    using System.Drawing;
    using System.Windows.Forms;
    using GraphControl;

    /// <summary>
    /// Lists the points of a reference curve, with the time multiplier and grading margin that were
    /// applied to their times.
    /// </summary>
    public class ShowPoints : Form
    {
        private ListView ListViewPoints;
        private Label LabelSettings;

        public ShowPoints(PointList Points, double TimeMultiplier, double GradingMarginMs, string CurveName)
        {
            InitializeComponent();
            this.Text = "Points: " + CurveName;
            this.LabelSettings.Text = string.Format("Time multiplier: {0}    Grading margin: {1} ms", TimeMultiplier, GradingMarginMs);
            foreach (GraphPoint Point in Points)
            {
                // X is shown with one to five decimals and Y with three to six, so an X of 2 shows
                // as "2.0" and a time of 0.1 as "0.100".
                this.ListViewPoints.Items.Add(new ListViewItem(new string[] { Point.X.ToString("0.0####"), Point.Y.ToString("0.000###") }));
            }
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.ListViewPoints = new ListView();
            this.LabelSettings = new Label();
            this.SuspendLayout();
            this.LabelSettings.Dock = DockStyle.Top;
            this.LabelSettings.Name = "LabelSettings";
            this.LabelSettings.Size = new Size(300, 20);
            this.ListViewPoints.Dock = DockStyle.Fill;
            this.ListViewPoints.FullRowSelect = true;
            this.ListViewPoints.Name = "ListViewPoints";
            this.ListViewPoints.View = View.Details;
            this.ListViewPoints.Columns.Add("x Multiple of Setting", 130);
            this.ListViewPoints.Columns.Add("Time (s)", 130);
            this.ClientSize = new Size(300, 400);
            this.Controls.Add(this.ListViewPoints);
            this.Controls.Add(this.LabelSettings);
            this.Name = "ShowPoints";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
