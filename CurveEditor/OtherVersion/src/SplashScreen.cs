/*
 * Offers the start-up options: each button either closes the form at once or first gets a file and
 * closes only if that succeeds, leaving its result in a SplashChoices value that the caller reads
 * through Choice after the form closes. Filename, Curve and the three margin and multiplier values
 * carry the loaded data along with it. Hovering over a button writes a description of it into the
 * read-only text box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CurveEditor
{
public partial class SplashScreen : System.Windows.Forms.Form
{
    public enum SplashChoices
    {
        OpenFromTemplate,
        OpenProject,
        SendFile,
        ViewGetFiles,
        Cancel,
        BlankProject
    }

    /// <summary>
    /// Stays Cancel if the form is closed without a button succeeding, for example after a
    /// cancelled load or file dialog.
    /// </summary>
    private SplashChoices _choice = SplashChoices.Cancel; //default
    private string _fileName = string.Empty;
    /// <summary>
    /// One instance for the life of the form; SelectFile hands it to AddCurve to fill, then reads
    /// its FileName.
    /// </summary>
    private OpenCurveClass _curve = new OpenCurveClass();
    private double _gradingMargin;
    private double _resetGradingMargin;
    /// <summary>
    /// The starting 1 is overwritten whenever SelectFile runs, because LoadCurve must assign all of
    /// its out arguments.
    /// </summary>
    private double _timeMultiplier = 1;

    public SplashScreen()
        : base()
    {
        //This call is required by the Windows Form Designer.
        InitializeComponent();
    }

    public SplashChoices Choice
    {
        get
        {
            return _choice;
        }
    }

    public string Filename
    {
        get
        {
            return _fileName;
        }
    }

    public OpenCurveClass Curve
    {
        get
        {
            return _curve;
        }
    }

    public double GradingMargin
    {
        get
        {
            return _gradingMargin;
        }
    }

    public double ResetGradingMargin
    {
        get
        {
            return _resetGradingMargin;
        }
    }

    public double TimeMultiplier
    {
        get
        {
            return _timeMultiplier;
        }
    }

    private void blankProjectButton_Click(System.Object sender, System.EventArgs e)
    {
        _choice = SplashChoices.BlankProject;
        Close();
    }

    /// <summary>
    /// Picks the file source from IsTemplate and returns LoadCurve's result. The margin fields and
    /// _fileName are written even when that result is false, though the caller then sees no new
    /// Choice.
    /// </summary>
    private bool SelectFile(bool IsTemplate)
    {
        bool r;

        // Passed unchanged to the AddCurve constructor; only their values here set what it
        // receives.
        double timeHvL = 20;
        double timeIdmt = 0.02;
        double timeHvH = 20;
        OpenCurveClass.FileSource fileSource = OpenCurveClass.FileSource.UNKNOWN;

        if (!IsTemplate)
        {
            //it's a project or curve file
            fileSource = OpenCurveClass.FileSource.USER_FILE;
        }
        else
        {
            //it's an equation or template
            fileSource = OpenCurveClass.FileSource.TEMPLATE_FILE;
        }

        AddCurve addCurve = new AddCurve(_curve, timeHvL, timeIdmt, timeHvH);
        r = addCurve.LoadCurve(out _gradingMargin, out _timeMultiplier, out _resetGradingMargin, fileSource);

        _fileName = _curve.FileName;
        // Done after copying the file name; the loaded data stays in _curve, which this form
        // keeps.
        addCurve.Dispose();

        return r;
    }

    private void openProjectButton_Click(System.Object sender, System.EventArgs e)
    {
        bool sel = false;
        sel = SelectFile(false);
        if (sel)
        {
            _choice = SplashChoices.OpenProject;
            Close();
        }
    }

    private void newFromTemplateButton_Click(System.Object sender, System.EventArgs e)
    {
        bool sel = false;
        sel = SelectFile(true);
        if (sel)
        {
            // A template load reports OpenProject too, so the caller handles it like an opened
            // project.
            _choice = SplashChoices.OpenProject;
            Close();
        }
    }

    private void viewCurveFilesButton_Click(System.Object sender, System.EventArgs e)
    {
        _choice = SplashChoices.ViewGetFiles;
        Close();
    }

    private void sendCurveFileButton_Click(System.Object sender, System.EventArgs e)
    {
        var openFileDialog = new OpenFileDialog();
        openFileDialog.Title = "Select Curve File";
        openFileDialog.Filter = "Curve files (*.crv)|*.crv|Current Curve (*.I_CRV)|*.I_CRV|Voltage Curve (*.V_CRV)|*.V_CRV";
        // FilterIndex counts from 1, so 2 preselects the I_CRV filter, which matches DefaultExt.
        openFileDialog.FilterIndex = 2;
        openFileDialog.FileName = string.Empty;
        openFileDialog.CheckFileExists = true;
        openFileDialog.DefaultExt = "I_CRV";
        openFileDialog.AddExtension = true;

        // On cancel nothing is recorded and the form stays open for another choice.
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
            _choice = SplashChoices.SendFile;
            _fileName = openFileDialog.FileName;
            Close();
        }

        // Reached on both paths, so the dialog is disposed whether or not a file was chosen.
        openFileDialog.Dispose();
    }

    private void blankProjectButton_MouseEnter(System.Object sender, System.EventArgs e)
    {
        textBox1.Text = "Open the curve editor without loading a project.";
    }

    private void openProjectButton_MouseEnter(System.Object sender, System.EventArgs e)
    {
        textBox1.Text = "Open an existing project file.";
    }

    private void newFromTemplateButton_MouseEnter(System.Object sender, System.EventArgs e)
    {
        textBox1.Text = "Create a new curve project from a template.";
    }

    private void sendCurveFileButton_MouseEnter(System.Object sender, System.EventArgs e)
    {
        textBox1.Text = "Send an existing curve file to the relay.\r\n\r\nThis allows a curve file created with the curve editor to be sent to the relay without opening a project.";
    }

    private void viewCurveFilesButton_MouseEnter(System.Object sender, System.EventArgs e)
    {
        textBox1.Text = "Manage curve files on the relay.\r\n\r\nThis allows curve files on the relay to be downloaded to the PC and curve files can be deleted from the relay.";
    }
}
}
