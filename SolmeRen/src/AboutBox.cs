/*
 * Builds an About dialog whose texts come from the executing assembly: product name, version and
 * description. The title repeats the product name, and OK is both the accept and the cancel
 * button.
 */
using System.Reflection;
using System.Windows.Forms;

namespace SolmeRen
{
    /// <summary>
    /// Shows the program's name, version and description, taken from the assembly.
    /// </summary>
    class AboutBox : Form
    {
        private Label productLabel;
        private Label versionLabel;
        private Label descriptionLabel;
        private Button okButton;

        public AboutBox()
        {
            InitializeComponent();
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyProductAttribute product = (AssemblyProductAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            AssemblyDescriptionAttribute description = (AssemblyDescriptionAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
            // Without an AssemblyProduct attribute, the assembly's name is shown instead; without
            // a description, that label stays empty.
            productLabel.Text = product != null ? product.Product : assembly.GetName().Name;
            versionLabel.Text = "Version " + assembly.GetName().Version.ToString();
            descriptionLabel.Text = description != null ? description.Description : string.Empty;
            Text = "About " + productLabel.Text;
        }

        private void InitializeComponent()
        {
            productLabel = new Label();
            versionLabel = new Label();
            descriptionLabel = new Label();
            okButton = new Button();
            SuspendLayout();
            productLabel.AutoSize = true;
            productLabel.Location = new System.Drawing.Point(12, 15);
            productLabel.Name = "productLabel";
            versionLabel.AutoSize = true;
            versionLabel.Location = new System.Drawing.Point(12, 40);
            versionLabel.Name = "versionLabel";
            descriptionLabel.Location = new System.Drawing.Point(12, 65);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new System.Drawing.Size(330, 40);
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(267, 115);
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.Text = "OK";
            AcceptButton = okButton;
            CancelButton = okButton;
            ClientSize = new System.Drawing.Size(354, 150);
            Controls.AddRange(new Control[] { productLabel, versionLabel, descriptionLabel, okButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
