/*
 * Builds a paged, printable report of the selected protocol point tables inside a window, then
 * prints it. The constructor takes the file set, the column titles for each table and a delegate
 * that draws one line into a page grid, and it disables protocols the file set lacks. Clicking a
 * tree checkbox copies its state down the tree and starts a background worker. BuildDocument then
 * gathers the tables whose flags are set into a flat list of SectionHeader markers, each followed
 * by its lines, and queues BuildFlowDoc on the UI dispatcher to lay out pages of at most 55 rows.
 * DoPrint sends the finished document to the printer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using ModernForms;
using ModernForms.FindReplace;
using Fenlelio.Comms.Utils;
using SettingEditor;

namespace Comms_Editor2
{
    /// <summary>
    /// Progress value for the document build, bound through progressDoc's DataContext; the setter
    /// raises PropertyChanged only when the percentage actually changes.
    /// </summary>
    public class CPrintStatus : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private double _Percent;

        public double Percent
        {
            get
            {
                return _Percent;
            }
            set
            {
                if (_Percent != value)
                {
                    _Percent = value;
                    OnPropertyChanged("Percent");
                }

            }
        }
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
    /// <summary>
    /// Marks the start of a section in the flat list given to BuildFlowDoc. It carries the column
    /// titles and header texts for that section's pages, and _Lines, the number of data lines that
    /// follow, which is used only to compute the total page count.
    /// </summary>
    class SectionHeader
    {
        public List<string> _Titles;
        public int _Lines;
        public string _SecName;
        public string _SubTitle;

        public SectionHeader(List<string> Titles,int Lines,string SecName,string SubTitle)
        {
            this._Titles=Titles;
            this._Lines=Lines;
            this._SecName=SecName;
            this._SubTitle=SubTitle;
        }
    }

    public partial class WindowPrint : Window
    {
        /// <summary>
        /// Data rows per printed page; BuildFlowDoc starts a new page after this many rows and also
        /// divides by it to get the page total.
        /// </summary>
        const int LINES_PAGE=55;
        private CPrintStatus _progressStatus = new CPrintStatus();
        private System.Windows.Controls.PrintDialog PrtDialog;
        /// <summary>
        /// Called once per data line with the line, its section's titles and the current page grid;
        /// how the row is drawn is left to the delegate.
        /// </summary>
        private PrintItemDelegate _pid;
        private BackgroundWorker _PrintWorker;
        private PrinoroFileSet _FileSet;
        private List<string> _TitlesDnpBinOut;
        private List<string> _TitlesDnpBinInp;
        private List<string> _TitlesDnpAnaInp;
        private List<string> _TitlesEvents103;
        private List<string> _TitlesModbusCoils;
        private List<string> _TitlesModbusInputs;
        private List<string> _TitlesModbusInputRegs;
        private List<string> _TitlesModbusHoldingRegs;
        private List<string> _TitlesEvents101;

        public CPrintStatus ProgressStatus { get { return _progressStatus; } set { _progressStatus = value; } }

        private bool _dnp3_BinOut;
        private bool _dnp3_BinInp;
        private bool _dnp3_AnaInp;
        private bool _i103_Events;

        public bool dnp3_BinOut { get { return _dnp3_BinOut; } set { _dnp3_BinOut = value; } }
        public bool dnp3_BinInp { get { return _dnp3_BinInp; } set { _dnp3_BinInp = value; } }
        public bool dnp3_AnaInp { get { return _dnp3_AnaInp; } set { _dnp3_AnaInp = value; } }
        public bool i103_Events { get { return _i103_Events; } set { _i103_Events = value; } }

        private bool _modbus_Coils;
        private bool _modbus_Inputs;
        private bool _modbus_InputRegisters;
        private bool _modbus_HoldingRegisters;

        public bool modbus_Coils { get { return _modbus_Coils; } set { _modbus_Coils = value; } }
        public bool modbus_Inputs { get { return _modbus_Inputs; } set { _modbus_Inputs = value; } }
        public bool modbus_InputRegisters { get { return _modbus_InputRegisters; } set { _modbus_InputRegisters = value; } }
        public bool modbus_HoldingRegisters { get { return _modbus_HoldingRegisters; } set { _modbus_HoldingRegisters = value; } }

        private bool _i101_Events;

        public bool i101_Events { get { return _i101_Events; } set { _i101_Events = value; } }

        private string _HelpFile="";

        public WindowPrint(System.Windows.Controls.PrintDialog pd,PrinoroFileSet fs,bool HasAdvDnp3,bool HasAdv101,
            List<string> TitlesDnpBinOut,List<string> TitlesDnpBinInp,List<string> TitlesDnpAnaInp,List<string> TitlesEvents103,
            List<string> TitlesModbusCoils,List<string> TitlesModbusInputs,List<string> TitlesModbusInputRegs,List<string> TitlesModbusHoldingRegs,
            List<string> TitlesEvents101,PrintItemDelegate pid,string HelpFile)
        {
            InitializeComponent();

            // Makes the window itself the binding source for its controls, while the progress
            // control binds to the separate status object set just below.
            DataContext = this;
            _HelpFile=HelpFile;
            progressDoc.DataContext=ProgressStatus;
            
            PrtDialog=pd;
            _FileSet=fs;
            _TitlesDnpBinOut=TitlesDnpBinOut;
            _TitlesDnpBinInp=TitlesDnpBinInp;
            _TitlesDnpAnaInp=TitlesDnpAnaInp;
            _TitlesEvents103=TitlesEvents103;
            _TitlesModbusCoils=TitlesModbusCoils;
            _TitlesModbusInputs=TitlesModbusInputs;
            _TitlesModbusInputRegs=TitlesModbusInputRegs;
            _TitlesModbusHoldingRegs=TitlesModbusHoldingRegs;
            _TitlesEvents101=TitlesEvents101;
            _pid=pid;

            // A protocol absent from the file set gets its tree branch disabled and emptied, so it
            // cannot be ticked and RecurseItems finds nothing under it.
            if(!fs.Has103)
            {
                prtTvi103.IsEnabled=false;
                prtTvi103.Items.Clear();
            }
            if(!fs.HasModbus)
            {
                prtTviMODBUS.IsEnabled=false;
                prtTviMODBUS.Items.Clear();
            }
            if(!fs.HasDnp3)
            {
                prtTviDNP3.IsEnabled=false;
                prtTviDNP3.Items.Clear();
            }
            if(!fs.Has101)
            {
                prtTvi101.IsEnabled=false;
                prtTvi101.Items.Clear();
            }
        }

        /// <summary>
        /// A FlowDocument's Blocks only accept Block elements, so the page template, which is a UI
        /// element, is hosted in an InlineUIContainer inside a Paragraph; each call appends one
        /// page to the end of the document.
        /// </summary>
        public void AddPage(FlowDocument fdReport,PrintPageTemplate ppt)
        {
            // Wrap Print layout panel in inline container
            InlineUIContainer InlContainPage;

            InlContainPage = new InlineUIContainer();
            InlContainPage.Child = ppt;

            // Add section into flow document, encased by paragraph
            Paragraph paraSection = new Paragraph(InlContainPage);
            fdReport.Blocks.Add(paraSection);
        }

        public void BuildFlowDoc(FlowDocument fdReport,List<object> list)
        {
            int l=0;
            int PageLines=LINES_PAGE;
            int l2;

            // Page size comes from the printer's printable area, and a single column as wide as
            // the page stops the flow document from splitting content into columns.
            fdReport.PagePadding=new Thickness(100,50,100,50);
            fdReport.PageHeight=PrtDialog.PrintableAreaHeight;
            fdReport.PageWidth=PrtDialog.PrintableAreaWidth;
            fdReport.ColumnWidth=fdReport.PageWidth;
            fdReport.ColumnGap=0;

            // Counts the total pages up front so each page can show "Page n of m". Each section
            // needs its line count divided by 55, rounded up: 120 lines gives (120+54)/55 = 3
            // pages, and an empty section gives 0.
            l2=0;
            foreach(object o  in list)
            {
                if(o is SectionHeader)
                {
                    SectionHeader sh= o as SectionHeader;

                    l2+=(sh._Lines+(LINES_PAGE-1))/LINES_PAGE;
                }
            }

            int Line=0;
            int page=1;
            PrintPageTemplate ppt=null;
            SectionHeader sHdr=null;
            // The list must start with a SectionHeader, because data lines read sHdr for their
            // headings and titles. A header flushes any partly filled page, so every section
            // begins on a fresh page. If the previous page was just flushed at 55 rows, Line is
            // already 0 and no blank page is added.
            foreach(object o  in list)
            {
                if(o is SectionHeader)
                {
                    if(Line>0)
                    {
                        AddPage(fdReport, ppt);
                        page++;
                    }
                    sHdr=o as SectionHeader;
                    Line=0;
                }
                else
                {
                    // The first data line of a page creates its template. A section with no lines
                    // never reaches here, so it produces no page, which matches its zero share of
                    // the page total.
                    if (Line==0)
                    {
                        // Create print layout panel
                        ppt = new PrintPageTemplate();
                        // The panel fills the printable area less the page padding; for example, a
                        // printable height of 1056 minus 50 top and 50 bottom leaves 956.
                        ppt.PrintLayoutPanel.Height = PrtDialog.PrintableAreaHeight;
                        ppt.PrintLayoutPanel.Height -= (fdReport.PagePadding.Top + fdReport.PagePadding.Bottom);
                        ppt.PrintLayoutPanel.Width = PrtDialog.PrintableAreaWidth;
                        ppt.PrintLayoutPanel.Width -= (fdReport.PagePadding.Left + fdReport.PagePadding.Right);

                        // Add headings
                        RowDefinition rHeadings = new RowDefinition();
                        rHeadings.Height = GridLength.Auto;
                        ppt.PrintGrid.RowDefinitions.Add(rHeadings);
                        ppt.TitleBig.Text=sHdr._SecName;
                        ppt.TitleSmall.Text=sHdr._SubTitle;
                        ppt.PageNum.Text="Page "+page.ToString()+" of "+l2.ToString();
                        ppt.DocuNum.Text=string.Empty;
                        // Each title adds an auto-width column and a bold label placed in the
                        // newest column; the label keeps the default row 0, which is the heading
                        // row defined above.
                        foreach (string strColHeading in sHdr._Titles)
                        {
                            ColumnDefinition cHeadings = new ColumnDefinition();
                            cHeadings.Width = GridLength.Auto;
                            ppt.PrintGrid.ColumnDefinitions.Add(cHeadings);

                            Label lab = new Label();
                            lab.Content = strColHeading;
                            lab.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromString("Bold");
                            lab.FontSize = 10;
                            lab.HorizontalAlignment = HorizontalAlignment.Center;
                            lab.VerticalAlignment = VerticalAlignment.Center;
                            ppt.PrintGrid.Children.Add(lab);

                            Grid.SetColumn(lab, ppt.PrintGrid.ColumnDefinitions.Count - 1);
                        }
                    }

                    _pid(o, sHdr._Titles, ppt.PrintGrid);

                    // After the 55th row the page is appended and counting restarts, so the next
                    // data line builds a new template with the same section headings.
                    if(++Line>=PageLines)
                    {
                        AddPage(fdReport, ppt);
                        page++;
                        Line=0;
                    }
                }
                // Progress counts headers as well as lines: with one header and nine lines, the
                // fifth item sets the value to 50.
                ProgressStatus.Percent=(100.0*(++l))/list.Count;
            }

            // Appends the last, partly filled page; if the final rows exactly filled a page, that
            // page was already added inside the loop.
            if(Line>0)
            {
                AddPage(fdReport, ppt);
            }
        }

        /// <summary>
        /// Shows the print dialog and prints fdReport only on an explicit OK; a false or null
        /// result from the dialog prints nothing.
        /// </summary>
        public void DoPrint()
        {
            bool? result;
            result=PrtDialog.ShowDialog();
            if(result==true)
            {
                PrtDialog.PrintDocument(((IDocumentPaginatorSource)fdReport).DocumentPaginator,"Customer Report");
            }
        }

        private void labMouseDown(object sender,MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Click_Print(object sender, RoutedEventArgs e)
        {
            // DialogResult can only be set on a window shown with ShowDialog; setting it to true
            // tells the caller that Print was chosen.
            DialogResult=true;
            Close();
        }

        private void DoHelp()
        {
            HelpHelper.ShowHelp(_HelpFile,"::/print.htm");
        }

        private void Click_Help(object sender, RoutedEventArgs e)
        {
            DoHelp();
        }

        private void WinHelp(object sender,ExecutedRoutedEventArgs e)
        {
            DoHelp();
        }

        /// <summary>
        /// Walks the visual tree depth first. At each level, the first CheckBox child found is set,
        /// but only if it is enabled, and the rest of that level is skipped. Children that are not
        /// CheckBoxes are searched recursively, so boxes in separate branches can each be set.
        /// </summary>
        private void SetCheckBox(DependencyObject sdp,bool State)
        {
            int children=VisualTreeHelper.GetChildrenCount(sdp);
            for(int i=0;i<children;i++)
            {
                DependencyObject child=VisualTreeHelper.GetChild(sdp, i);
                if(child!=null)
                {
                    if(child.GetType()==typeof(CheckBox))
                    {
                        CheckBox cb=child as CheckBox;
                        if(cb.IsEnabled)
                        {
                            cb.IsChecked=State;
                        }
                        return;
                    }
                    else
                    {
                        SetCheckBox(child,State);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the state to every tree item under itc at all depths; each entry must be a
        /// TreeViewItem because the foreach casts it.
        /// </summary>
        private void RecurseItems(ItemCollection itc,bool State)
        {
            foreach(TreeViewItem it in itc)
            {
                SetCheckBox(it,State);
                if(it.Items!=null)
                {
                    RecurseItems(it.Items,State);
                }
            }
        }

        /// <summary>
        /// Drops the reference to the finished worker; clickCheckBox creates a fresh one on each
        /// click.
        /// </summary>
        private void _PrintWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _PrintWorker=null;
        }

        private void _PrintWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressStatus.Percent=e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the worker thread. It collects the ticked tables in a fixed order: DNP3 binary
        /// outputs, binary inputs and analogue inputs, then IEC 103 events, then MODBUS coils,
        /// inputs, input registers and holding registers, then IEC 101 events. Each table is added
        /// as one SectionHeader followed by its lines.
        /// </summary>
        private void BuildDocument()
        {
            List<object> Lines=new List<object>();

            if(dnp3_BinOut)
            {
                Lines.Add(new SectionHeader(_TitlesDnpBinOut,_FileSet.dnp3BinOut.Count,"DNP3","Binary Outputs"));
                foreach(LineDnp L in _FileSet.dnp3BinOut)
                {
                    Lines.Add(L);
                }
            }
            if(dnp3_BinInp)
            {
                Lines.Add(new SectionHeader(_TitlesDnpBinInp,_FileSet.dnp3BinInp.Count,"DNP3","Binary Inputs"));
                foreach(LineDnp L in _FileSet.dnp3BinInp)
                {
                    Lines.Add(L);
                }
            }
            if(dnp3_AnaInp)
            {
                Lines.Add(new SectionHeader(_TitlesDnpAnaInp,_FileSet.dnp3AnaInp.Count,"DNP3","Analogue Inputs"));
                foreach(LineDnp L in _FileSet.dnp3AnaInp)
                {
                    Lines.Add(L);
                }
            }
            if(i103_Events)
            {
                Lines.Add(new SectionHeader(_TitlesEvents103,_FileSet.i103events.Count,"IEC60870-5-103","Events"));
                foreach(LineEvt L in _FileSet.i103events)
                {
                    Lines.Add(L);
                }
            }
            if(modbus_Coils)
            {
                Lines.Add(new SectionHeader(_TitlesModbusCoils,_FileSet.modbusCoils.Count,"MODBUS","Coils"));
                foreach(LineModbus L in _FileSet.modbusCoils)
                {
                    Lines.Add(L);
                }
            }
            if(modbus_Inputs)
            {
                Lines.Add(new SectionHeader(_TitlesModbusInputs,_FileSet.modbusInputs.Count,"MODBUS","Inputs"));
                foreach(LineModbus L in _FileSet.modbusInputs)
                {
                    Lines.Add(L);
                }
            }
            if(modbus_InputRegisters)
            {
                Lines.Add(new SectionHeader(_TitlesModbusInputRegs,_FileSet.modbusInputRegs.Count,"MODBUS","Input Registers"));
                foreach(LineModbus L in _FileSet.modbusInputRegs)
                {
                    Lines.Add(L);
                }
            }
            if(modbus_HoldingRegisters)
            {
                Lines.Add(new SectionHeader(_TitlesModbusHoldingRegs,_FileSet.modbusHoldingRegs.Count,"MODBUS","Holding Registers"));
                foreach(LineModbus L in _FileSet.modbusHoldingRegs)
                {
                    Lines.Add(L);
                }
            }
            if(i101_Events)
            {
                Lines.Add(new SectionHeader(_TitlesEvents101,_FileSet.i101events.Count,"IEC60870-5-101","Events"));
                foreach(LineI01 L in _FileSet.i101events)
                {
                    Lines.Add(L);
                }
            }

            // fdReport and the window's controls belong to the UI thread, so page building is
            // queued on their dispatcher at background priority instead of running here. With
            // nothing selected, the document is only cleared, and the print button and status text
            // stay as clickCheckBox left them.
            ProgressStatus.Percent=0;
            fdReport.Dispatcher.BeginInvoke(DispatcherPriority.Background,new DispatcherOperationCallback(delegate
            {
                fdReport.Blocks.Clear();
                if(Lines.Count>0)
                {
                    Cursor cs;

                    cs=this.Cursor;
                    this.Cursor=Cursors.Wait;
                    BuildFlowDoc(fdReport,Lines);
                    statusDoc.Text="";
                    ProgressStatus.Percent=0;
                    btnPrint.IsEnabled=true;
                    this.Cursor=cs;
                }
                return null;
            }),null);
        }

        [STAThread]
        private void _PrintWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BuildDocument();
        }

        /// <summary>
        /// Climbs the visual tree from the clicked box to its nearest TreeViewItem and copies the
        /// box's state to every item below it. It then disables Print and starts a new
        /// BackgroundWorker to rebuild the document; Print is enabled again once pages exist.
        /// </summary>
        private void clickCheckBox(object sender,RoutedEventArgs e)
        {
            CheckBox cb=sender as CheckBox;
            // IsChecked.Value assumes a two-state box; a null (indeterminate) value would throw
            // here.
            bool State=cb.IsChecked.Value;

            DependencyObject parent=sender as DependencyObject;
            while((parent=VisualTreeHelper.GetParent(parent))!=null)
            {
                if(parent.GetType()==typeof(TreeViewItem))
                {
                    break;
                }
            }
            if(parent!=null)
            {
                TreeViewItem tvi=parent as TreeViewItem;
                RecurseItems(tvi.Items, State);
            }

            btnPrint.IsEnabled=false;
            ProgressStatus.Percent=0;
            statusDoc.Text="Building Document, Please Wait...";
            {
                _PrintWorker=new BackgroundWorker();
                _PrintWorker.DoWork += new DoWorkEventHandler(_PrintWorker_DoWork);
                _PrintWorker.ProgressChanged += new ProgressChangedEventHandler(_PrintWorker_ProgressChanged);
                _PrintWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_PrintWorker_RunWorkerCompleted);
                _PrintWorker.WorkerReportsProgress=true;
                _PrintWorker.WorkerSupportsCancellation=true;
                _PrintWorker.RunWorkerAsync();
            }
        }
    }
}
