/*
 * Lets the user tick which protocol point tables of a loaded file set to print, lays them out as a
 * paginated FlowDocument, and sends that to the printer. The constructor receives the print
 * dialog, the file set, column titles for each table, and a delegate that renders one point into a
 * grid; it also disables tree branches for protocols the file set lacks. Ticking a checkbox
 * cascades the new state down the tree. A BackgroundWorker then gathers the selected tables into a
 * flat list of section headers and point lines. Page layout is queued back to the fdReport
 * dispatcher, where BuildFlowDoc cuts the list into pages of up to 55 rows, and the print button
 * stays disabled until that layout has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Fenlelio.Comms.Loader;

namespace Comms_Editor2
{
    public partial class WindowPrint : Window
    {
        /// <summary>
        /// Rows per printed page, counting only point lines. Section headers and column headings do
        /// not use up a row.
        /// </summary>
        private const int LINES_PAGE = 55;
        private PrintDialog PrtDialog;
        /// <summary>
        /// BuildFlowDoc calls this once per point line, passing the line object, the section's
        /// column titles and the current page grid.
        /// </summary>
        private PrintItemDelegate _pid;
        private BackgroundWorker _PrintWorker;
        private PrinoroFileSet _FileSet;
        /// <summary>
        /// Column titles for each table. They are passed into each SectionHeader and repeated as
        /// bold headings on every page of that section.
        /// </summary>
        private List<string> _TitlesDnpBinOut;
        private List<string> _TitlesDnpBinInp;
        private List<string> _TitlesDnpAnaInp;
        private List<string> _TitlesDnpBinDbl;
        private List<string> _TitlesDnpCounters;
        private List<string> _TitlesEvents103;
        private List<string> _TitlesModbusCoils;
        private List<string> _TitlesModbusInputs;
        private List<string> _TitlesModbusInputRegs;
        private List<string> _TitlesModbusHoldingRegs;
        private List<string> _TitlesEvents101;
        /// <summary>
        /// Bound to progressDoc in the constructor. BuildFlowDoc sets Percent after each list item,
        /// and BuildDocument resets it to 0.
        /// </summary>
        private CPrintStatus _progressStatus = new CPrintStatus();
        private string _HelpFile = "";

        public CPrintStatus ProgressStatus
        {
            get { return _progressStatus; }
            set { _progressStatus = value; }
        }

        /// <summary>
        /// One selection flag per table; BuildDocument includes a table only when its flag is true.
        /// </summary>
        private bool _dnp3_BinOut;
        public bool dnp3_BinOut { get { return _dnp3_BinOut; } set { _dnp3_BinOut = value; } }
        private bool _dnp3_BinInp;
        public bool dnp3_BinInp { get { return _dnp3_BinInp; } set { _dnp3_BinInp = value; } }
        private bool _dnp3_AnaInp;
        public bool dnp3_AnaInp { get { return _dnp3_AnaInp; } set { _dnp3_AnaInp = value; } }
        private bool _dnp3_DblInp;
        public bool dnp3_DblInp { get { return _dnp3_DblInp; } set { _dnp3_DblInp = value; } }
        private bool _dnp3_Counters;
        public bool dnp3_Counters { get { return _dnp3_Counters; } set { _dnp3_Counters = value; } }
        private bool _i103_Events;
        public bool i103_Events { get { return _i103_Events; } set { _i103_Events = value; } }
        private bool _modbus_Coils;
        public bool modbus_Coils { get { return _modbus_Coils; } set { _modbus_Coils = value; } }
        private bool _modbus_Inputs;
        public bool modbus_Inputs { get { return _modbus_Inputs; } set { _modbus_Inputs = value; } }
        private bool _modbus_InputRegisters;
        public bool modbus_InputRegisters { get { return _modbus_InputRegisters; } set { _modbus_InputRegisters = value; } }
        private bool _modbus_HoldingRegisters;
        public bool modbus_HoldingRegisters { get { return _modbus_HoldingRegisters; } set { _modbus_HoldingRegisters = value; } }
        private bool _i101_Events;
        public bool i101_Events { get { return _i101_Events; } set { _i101_Events = value; } }

        public WindowPrint(PrintDialog pd, PrinoroFileSet fs,
            bool HasAdvDnp3, bool HasAdv101,
            List<string> TitlesDnpBinOut,
            List<string> TitlesDnpBinInp,
            List<string> TitlesDnpAnaInp,
            List<string> TitlesDnpBinDbl,
            List<string> TitlesDnpCounters,
            List<string> TitlesEvents103,
            List<string> TitlesModbusCoils,
            List<string> TitlesModbusInputs,
            List<string> TitlesModbusInputRegs,
            List<string> TitlesModbusHoldingRegs,
            List<string> TitlesEvents101,
            PrintItemDelegate pid, string HelpFile)
        {
            // The window is its own DataContext so markup can bind to the selection properties,
            // while the progress control is bound to the status object instead.
            this.InitializeComponent();
            DataContext = this;
            _HelpFile = HelpFile;
            progressDoc.DataContext = ProgressStatus;
            PrtDialog = pd;
            _FileSet = fs;
            _TitlesDnpBinOut = TitlesDnpBinOut;
            _TitlesDnpBinInp = TitlesDnpBinInp;
            _TitlesDnpAnaInp = TitlesDnpAnaInp;
            _TitlesDnpBinDbl = TitlesDnpBinDbl;
            _TitlesDnpCounters = TitlesDnpCounters;
            _TitlesEvents103 = TitlesEvents103;
            _TitlesModbusCoils = TitlesModbusCoils;
            _TitlesModbusInputs = TitlesModbusInputs;
            _TitlesModbusInputRegs = TitlesModbusInputRegs;
            _TitlesModbusHoldingRegs = TitlesModbusHoldingRegs;
            _TitlesEvents101 = TitlesEvents101;
            _pid = pid;

            // Protocols absent from the file set get a disabled, emptied branch, so no child
            // checkboxes remain there for RecurseItems to reach.
            if (!fs.Has103)
            {
            	prtTvi103.IsEnabled = false;
            	prtTvi103.Items.Clear();
            }
            if (!fs.HasModbus)
            {
            	prtTviMODBUS.IsEnabled = false;
            	prtTviMODBUS.Items.Clear();
            }
            if (fs.HasDnp3)
            {
                // The DNP3 double-bit and counter items are removed only when no column titles
                // were supplied for them; the other DNP3 tables stay selectable.
                if (TitlesDnpBinDbl.Count == 0)
                    prtTviDNP3.Items.Remove(tvi_dnp3_dbi);
                if (TitlesDnpCounters.Count == 0)
                    prtTviDNP3.Items.Remove(tvi_dnp3_counters);
            }
            else
            {
                prtTviDNP3.IsEnabled = false;
                prtTviDNP3.Items.Clear();
            }

            if (!fs.Has101)
            {
                prtTvi101.IsEnabled = false;
                prtTvi101.Items.Clear();
            } 
        }
        /// <summary>
        /// Wraps a finished page template in an InlineUIContainer inside its own Paragraph, so each
        /// PrintPageTemplate becomes one block of the report.
        /// </summary>
        public void AddPage(FlowDocument fdReport, PrintPageTemplate ppt)
        {
            InlineUIContainer iuic = new InlineUIContainer();
            iuic.Child = ppt;
            fdReport.Blocks.Add(new Paragraph(iuic));
        }
        /// <summary>
        /// Every page takes its titles and column headings from the most recent SectionHeader, so
        /// each header must come before its lines, as BuildDocument arranges them.
        /// </summary>
        public void BuildFlowDoc(FlowDocument fdReport, List<object> list)
        {
            RowDefinition rd;
            ColumnDefinition cd;
            Label lab;
            int LineCnt = 0;
            int PageCnt = 1;

            // Page size comes from the printer's printable area, and ColumnWidth equals the page
            // width, so the document lays out as a single column per page.
            fdReport.PagePadding = new Thickness(100, 50, 100, 50);
            fdReport.PageHeight = PrtDialog.PrintableAreaHeight;
            fdReport.PageWidth = PrtDialog.PrintableAreaWidth;
            fdReport.ColumnWidth = fdReport.PageWidth;
            fdReport.ColumnGap = 0;
            int TotalPages = 0;
            foreach (object o in list)
            {
            	if (o is SectionHeader)
            	{
            		// Pages per section use ceiling division. A section of 120 lines gives (120 +
            		// 54) / 55 = 3 pages, exactly 55 lines gives 1, and an empty section gives 0,
            		// which matches how the loop below breaks pages.
            		TotalPages += (((SectionHeader)o)._Lines + (LINES_PAGE - 1)) / LINES_PAGE;
            	}
            }
            PrintPageTemplate ppt = null;
            int ItemCnt = 0;
            SectionHeader header = null;
            foreach (object o in list)
            {
                if (o is SectionHeader)
                {
                    // Each new section starts on a fresh page, so a partly filled page of the
                    // previous section is emitted first. No page is emitted when LineCnt is 0,
                    // which is why a header with no lines adds no page.
                    if (LineCnt > 0)
                    {
                        AddPage(fdReport, ppt);
                        PageCnt++;
                    }
                    // This header stays in force for every following line until the next header.
                    header = o as SectionHeader;
                    LineCnt = 0;
                }
                else
                {
                    if (LineCnt == 0)
                    {
                        // The first line of a page builds a fresh template. Its layout panel is
                        // the printable area minus the padding: 100 off the height (50 top plus 50
                        // bottom) and 200 off the width. It also gets one auto-height row, the
                        // title and subtitle, "Page n of m", and one auto-width column per title
                        // holding a bold 10-point label.
                        ppt = new PrintPageTemplate();
                        ppt.PrintLayoutPanel.Height = PrtDialog.PrintableAreaHeight;
                        ppt.PrintLayoutPanel.Height -= fdReport.PagePadding.Top + fdReport.PagePadding.Bottom;
                        ppt.PrintLayoutPanel.Width = PrtDialog.PrintableAreaWidth;
                        ppt.PrintLayoutPanel.Width -= fdReport.PagePadding.Left + fdReport.PagePadding.Right;
                        rd = new RowDefinition();
                        rd.Height = GridLength.Auto;
                        ppt.PrintGrid.RowDefinitions.Add(rd);
                        ppt.TitleBig.Text = header._SecName;
                        ppt.TitleSmall.Text = header._SubTitle;
                        ppt.PageNum.Text = "Page " + PageCnt.ToString() + " of " + TotalPages.ToString();
                        ppt.DocuNum.Text = string.Empty;
                        foreach (string s in header._Titles)
                        {
                            cd = new ColumnDefinition();
                            cd.Width = GridLength.Auto;
                            ppt.PrintGrid.ColumnDefinitions.Add(cd);
                            lab = new Label();
                            lab.Content = s;
                            lab.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromString("Bold");
                            lab.FontSize = 10;
                            lab.HorizontalAlignment = HorizontalAlignment.Center;
                            lab.VerticalAlignment = VerticalAlignment.Center;
                            ppt.PrintGrid.Children.Add(lab);
                            // Each label goes into the column just added, so title i sits in
                            // column i.
                            Grid.SetColumn(lab, ppt.PrintGrid.ColumnDefinitions.Count - 1);
                        }
                    }
                    // Drawing the row is left to the delegate, which receives the section's titles
                    // alongside the current page grid.
                    _pid(o, header._Titles, ppt.PrintGrid);
                    // After the 55th row the page is emitted and LineCnt is reset. The next line
                    // of the same section then opens a new page with the same headings.
                    if (++LineCnt >= LINES_PAGE)
                    {
                        AddPage(fdReport, ppt);
                        PageCnt++;
                        LineCnt = 0;
                    }
                }
                ItemCnt++;
                // Progress counts headers and lines alike: with 1 header and 99 lines, the 50th
                // item gives 50.0.
                ProgressStatus.Percent = 100.0 * ItemCnt / (list.Count);
            }
            // Emits the last, partly filled page; full pages were already added inside the loop.
            if (LineCnt > 0)
            {
                AddPage(fdReport, ppt);
            }
        }
        public void DoPrint()
        {
            // ShowDialog returns bool?, and the document is printed only when it returns true, not
            // on false or null.
            bool? DoIt = PrtDialog.ShowDialog();
            if (DoIt.HasValue && DoIt.Value)
                PrtDialog.PrintDocument(((IDocumentPaginatorSource)fdReport).DocumentPaginator, "Customer Report");
        }
        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Click_Print(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult before closing passes acceptance back to the code that showed
            // this window as a dialog.
            this.DialogResult = true;
            this.Close();
        }
        private void DoHelp()
        {
            // Opens the print topic inside the help file passed to the constructor.
            HelpHelper.ShowHelp(_HelpFile, "::/print.htm");
        }
        private void Click_Help(object sender, RoutedEventArgs e)
        {
            DoHelp();
        }
        private void WinHelp(object sender, ExecutedRoutedEventArgs e)
        {
            DoHelp();
        }
        /// <summary>
        /// Searches the visual tree under sdp depth first. At the first CheckBox it meets, it sets
        /// the state only if the box is enabled, then returns; that ends the loop at this level
        /// only. A recursive call that finds a checkbox does not stop its caller's loop, so later
        /// sibling branches are still searched.
        /// </summary>
        private void SetCheckBox(DependencyObject sdp, bool State)
        {
            int cnt = VisualTreeHelper.GetChildrenCount(sdp);
            DependencyObject o;
            for (int i = 0; i < cnt; i++)
            {
                if ((o = VisualTreeHelper.GetChild(sdp, i)) != null)
                {
                    if (o.GetType() == typeof(CheckBox))
                    {
                        CheckBox cb = o as CheckBox;
                        if (cb.IsEnabled)
                            cb.IsChecked = State;
                        return;
                    }
                    else
                        SetCheckBox(o, State);

                }
            }
        }
        /// <summary>
        /// Applies State to each item's checkbox and then to that item's descendants, so a whole
        /// subtree follows one click. The foreach casts every entry to TreeViewItem.
        /// </summary>
        private void RecurseItems(ItemCollection itc, bool State)
        {
            foreach (TreeViewItem tvi in itc)
            {
                SetCheckBox(tvi, State);
                if (tvi.Items != null)
                    RecurseItems(tvi.Items, State);
            }
        }
        private void _PrintWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Each click creates its own worker, so clearing the reference here affects nothing
            // that runs later.
            _PrintWorker = null;
        }
        private void _PrintWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Copies a reported percentage into the bound status, on the UI thread, as
            // BackgroundWorker delivers it.
            ProgressStatus.Percent = e.ProgressPercentage;
        }
        /// <summary>
        /// Runs on the worker thread and only assembles data. For each ticked table, in a fixed
        /// order (DNP3, 103, MODBUS, 101), it adds one SectionHeader with titles, line count,
        /// protocol and table name, followed by that table's lines.
        /// </summary>
        private void BuildDocument()
        {
        	List<object> Lines = new List<object>();
            if (dnp3_BinOut)
            {
				Lines.Add(new SectionHeader(_TitlesDnpBinOut, _FileSet.dnp3BinOut.Count, "DNP3","Binary Outputs"));            	
                foreach (LineDnp l in _FileSet.dnp3BinOut)
                    Lines.Add(l);
            }
            if (dnp3_BinInp)
            {
				Lines.Add(new SectionHeader(_TitlesDnpBinInp, _FileSet.dnp3BinInp.Count, "DNP3","Binary Inputs"));            	
                foreach (LineDnp l in _FileSet.dnp3BinInp)
                    Lines.Add(l);
            }
            if (dnp3_AnaInp)
            {
				Lines.Add(new SectionHeader(_TitlesDnpAnaInp, _FileSet.dnp3AnaInp.Count, "DNP3","Analogue Inputs"));				
                foreach (LineDnp l in _FileSet.dnp3AnaInp)
                    Lines.Add(l);
            }
            if (dnp3_DblInp)
            {
				Lines.Add(new SectionHeader(_TitlesDnpBinDbl, _FileSet.dnp3DblInp.Count, "DNP3","Double Bit Inputs"));
                foreach (LineDnp l in _FileSet.dnp3DblInp)
                    Lines.Add(l);
            }
            if (dnp3_Counters)
            {
				Lines.Add(new SectionHeader(_TitlesDnpCounters, _FileSet.dnp3Countr.Count, "DNP3","Counters"));
                foreach (LineDnp l in _FileSet.dnp3Countr)
                    Lines.Add(l);
            }
            if (i103_Events)
            {
				Lines.Add(new SectionHeader(_TitlesEvents103, _FileSet.i103events.Count,"IEC60870-5-103","Events"));
                foreach (LineEvt l in _FileSet.i103events)
                    Lines.Add(l);
            }
            if (modbus_Coils)
            {
				Lines.Add(new SectionHeader(_TitlesModbusCoils, _FileSet.modbusCoils.Count, "MODBUS", "Coils"));
                foreach (LineModbus l in _FileSet.modbusCoils)
                    Lines.Add(l);
            }
            if (modbus_Inputs)
            {
				Lines.Add(new SectionHeader(_TitlesModbusInputs, _FileSet.modbusInputs.Count,"MODBUS","Inputs"));
                foreach (LineModbus l in _FileSet.modbusInputs)
                    Lines.Add(l);
            }
            if (modbus_InputRegisters)
            {
				Lines.Add(new SectionHeader(_TitlesModbusInputRegs, _FileSet.modbusInputRegs.Count, "MODBUS","Input Registers"));
                foreach (LineModbus l in _FileSet.modbusInputRegs)
                    Lines.Add(l);
            }
            if (modbus_HoldingRegisters)
            {
				Lines.Add(new SectionHeader(_TitlesModbusHoldingRegs, _FileSet.modbusHoldingRegs.Count, "MODBUS","Holding Registers"));
                foreach (LineModbus l in _FileSet.modbusHoldingRegs)
                    Lines.Add(l);
            }
            if (i101_Events)
            {
				Lines.Add(new SectionHeader(_TitlesEvents101, _FileSet.i101events.Count, "IEC60870-5-101", "Events"));
                foreach (LineI01 l in _FileSet.i101events)
                    Lines.Add(l);
            }

			ProgressStatus.Percent = 0;
            // WPF objects belong to the thread that created them. The document is therefore
            // cleared and rebuilt in a callback queued on fdReport's dispatcher at Background
            // priority, with Lines captured by the lambda.
            fdReport.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            								new System.Windows.Threading.DispatcherOperationCallback((o) => {
            									fdReport.Blocks.Clear();
            									// With nothing ticked, the document is only cleared
            									// and the print button stays disabled, as
            									// clickCheckBox left it.
            									if (Lines.Count > 0)
            									{
            										// Shows a wait cursor during layout and restores the
            										// previous one afterwards. The print button is
            										// enabled only after a document has been built.
            										Cursor cr = Cursor;
                									Cursor = Cursors.Wait;
                									BuildFlowDoc(fdReport, Lines);
                									statusDoc.Text = "";
                									ProgressStatus.Percent = 0;
                									btnPrint.IsEnabled = true;
                									Cursor = cr;
		            							}
		            							return null; 
		            						}), 
                                            null);
        }

        [STAThreadAttribute()]
        private void _PrintWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // BuildDocument returns as soon as the layout is queued, so RunWorkerCompleted can
            // fire before the document exists.
            BuildDocument();
        }
        /// <summary>
        /// Walks up the visual tree from the clicked checkbox to the nearest TreeViewItem and
        /// pushes its new checked state to every item below it. It then starts rebuilding the
        /// document.
        /// </summary>
        private void clickCheckBox(object sender, RoutedEventArgs e)
        {
        	CheckBox cb = sender as CheckBox;
        	bool IsChkd = cb.IsChecked.Value;

            DependencyObject o = sender as DependencyObject;
            while ((o = VisualTreeHelper.GetParent(o)) != null)
            {
                if (o.GetType() == typeof(TreeViewItem))
                {
                    break;
                }
            }
            if (o != null)
            {
                TreeViewItem tvi = o as TreeViewItem;
                RecurseItems(tvi.Items, IsChkd);
            }
            // The button stays disabled until the queued layout enables it again, so the print
            // button is never offered while a rebuild is pending.
            btnPrint.IsEnabled = false;
            ProgressStatus.Percent = 0;
            statusDoc.Text = "Building Document, Please Wait...";
            // Each click starts a fresh worker, and with WorkerReportsProgress set, ReportProgress
            // calls reach _PrintWorker_ProgressChanged.
            _PrintWorker = new BackgroundWorker();
            _PrintWorker.DoWork += new DoWorkEventHandler(_PrintWorker_DoWork);
            _PrintWorker.ProgressChanged += new ProgressChangedEventHandler(_PrintWorker_ProgressChanged);
            _PrintWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_PrintWorker_RunWorkerCompleted);
            _PrintWorker.WorkerReportsProgress = true;
            _PrintWorker.WorkerSupportsCancellation = true;
            _PrintWorker.RunWorkerAsync();
        }
    }
}
