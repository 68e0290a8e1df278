using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    namespace TabControlSplit
    {
        public partial class TabControlSplit : UserControl
        {

            #region Event Stuff
            /// <summary>
            /// Event raised when a tabpage in either the top or bottom pane is selected
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            public event TabControlEventHandler Selected;
            private void OnSelectedEvent(TabControlEventArgs e)
            {
                // No handlers may be attached, in which case nothing is raised.
                if (Selected != null)
                {
                    // wrap arguments to send this control as sender.
                    Selected(this, e);
                }
            }
            #endregion


            /// <summary>
            /// Gets or Sets alignment of tabs for the primary (top) control
            /// </summary>
            [Category("Appearance"), Description("Tab alignment for the primary (top) tab control."), Browsable(true)]
            public TabAlignment PrimaryTabAlignment
            {
                get { return TabControlPrimary.Alignment; }
                set { TabControlPrimary.Alignment = value; }
            }

            /// <summary>
            /// Gets or Sets alignment of tabs for the secondary (bottom) control
            /// </summary>
            [Category("Appearance"), Description("Tab alignment for the secondary (bottom) tab control."), Browsable(true)]
            public TabAlignment SecondaryTabAlignment
            {
                get { return TabControlSecondary.Alignment; }
                set { TabControlSecondary.Alignment = value; }
            }

            /// <summary>
            /// Gets a list of Tabpages from both tab controls
            /// </summary>
            public List<TabPage> TabPages
            {
                get
                {
                    // A new list is built on each call, so adding to or removing from it has no
                    // effect on the tabs. Primary pages come before secondary ones.
                    List<TabPage> TabPages = new List<TabPage>();

                    foreach (TabPage Page in TabControlPrimary.TabPages)
                    {
                        TabPages.Add(Page);
                    }
                    foreach (TabPage Page in TabControlSecondary.TabPages)
                    {
                        TabPages.Add(Page);
                    }

                    return TabPages;
                }
            }

            /// <summary>
            /// Gets or sets the specified Tab as being selected
            /// </summary>
            public TabPage SelectedTab
            {
                get
                {
                    //ensure m_SelectedTab has not been deleted
                    if (m_SelectedTab != null && !TabControlPrimary.TabPages.Contains(m_SelectedTab) && !TabControlSecondary.TabPages.Contains(m_SelectedTab))
                    {
                        m_SelectedTab = null;
                    }

                    return m_SelectedTab;
                }
                set
                {
                    // A null value or the tab already selected is ignored, so no event is raised
                    // for it.
                    if (value != null && m_SelectedTab != value)
                    {
                        if (TabControlPrimary.TabPages.Contains(value))
                        {
                            TabControlPrimary.SelectedTab = value;
                            m_SelectedTab = value;
                        }
                        else if (TabControlSecondary.TabPages.Contains(value))
                        {
                            TabControlSecondary.SelectedTab = value;
                            m_SelectedTab = value;
                        }

                        OnSelectedEvent(new TabControlEventArgs(m_SelectedTab, 0, TabControlAction.Selected));
                    }
                }
            }

            //Used to store which tab pane things are added to
            public enum eTabPane
            {
                /// <summary>
                /// The Tab Pane at the top of the splitter
                /// </summary>
                Primary,

                /// <summary>
                /// The Tab Pane at the bottom of the splitter
                /// </summary>
                Secondary

            }

            //store the last control size so we can repositon the splitter on resize
            private Size m_LastControlSize = Size.Empty;
            private TabPage m_SelectedTab = null;

            //Control Constructor
            public TabControlSplit()
            {
                InitializeComponent();

                // With no tabs yet, both panes and the splitter start hidden.
                OrganiseTabPanes();
            }
            /// <summary>
            /// Handles the user right clicking a tab tab
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void TabControl_MouseClick(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    //Select the tab the user has just right clicked over
                    TabControl SelectedTabControl = (TabControl)sender;
                    // The mouse position is in the tab control's client coordinates, the same ones
                    // GetTabRect uses.
                    TabPage RightClickedTab = GetTabAtPosition(SelectedTabControl, new Point(e.X, e.Y));
                    //Only show a menu if we've actually right clicked a tab
                    if (RightClickedTab != null)
                    {
                        // The clicked tab is selected first, so the tab the menu acts on is the
                        // one on show.
                        SelectedTabControl.SelectTab(RightClickedTab);

                        //Show a menu pretty pre-defined, context sensitive menu
                        ContextMenuStrip ContextMenu = new ContextMenuStrip();
                        ToolStripItem ContextMenuItem = ContextMenu.Items.Add("Swap Pane", null, this.SwapPane_Click);
                        // The page travels in the Tag so SwapPane_Click knows which tab to move.
                        ContextMenuItem.Tag = RightClickedTab;
                        ContextMenu.Show((Control)sender, new Point(e.X, e.Y));
                    }
                }
            }

            /// <summary>
            /// Handles the selected event for either of the tab controls.  Stores the selected tab page and raises
            /// the Selected event of this control.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void TabControl_Selected(object sender, TabControlEventArgs e)
            {

                m_SelectedTab = e.TabPage;

                OnSelectedEvent(e);

            }
            /// <summary>
            /// Swaps the specific tab page with the secondary pane if Sender is from the primary collection or vice versa.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void SwapPane_Click(object sender, EventArgs e)
            {
                //Ensure sender is carrying the TabPage we actually want to use
                if (((ToolStripItem)sender).Tag is TabPage)
                {
                    bool NoSecondaryVisibleBeforeSwap;
                    TabPage TabPageToSwap = (TabPage)((ToolStripItem)sender).Tag;

                    // This is read before the swap because OrganiseTabPanes changes the
                    // secondary's visibility, and a pane that was hidden has no useful splitter
                    // position.
                    NoSecondaryVisibleBeforeSwap = !TabControlSecondary.Visible;

                    SwapTabPane(TabPageToSwap);

                    //Set the splitter back to the middle when we move a tab to secondary pane from no secondary pane
                    if (NoSecondaryVisibleBeforeSwap)
                    {
                        SplitControlEvenly();
                    }
                }
            }

            /// <summary>
            /// Both panes use this handler, so moving focus from one pane to the other raises
            /// Selected for that pane's current tab even when no tab click happened.
            /// </summary>
            private void TabControlPrimary_Enter(object sender, EventArgs e)
            {
                TabControl TabControl = (TabControl)sender;

                SelectedTab = TabControl.SelectedTab;
            }

            /// <summary>
            /// Handles the tab controls resize event.  Adjusts the position of the splitter to keep it in the same 'relative' position.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void TabControlSplit_Resize(object sender, EventArgs e)
            {
                //If previously set
                if (m_LastControlSize != Size.Empty)
                {
                    //Work out where the splitter was before the control was resized, if it was nearer the bottom than the top it'l be a larger percent
                    float SplitRatio = (float)TabSplitter.SplitPosition / (float)(m_LastControlSize.Height - Padding.Top);
                    //Work out how big each 'side' should now be and apply it to the splitter
                    TabSplitter.SplitPosition = (int)(Size.Height * SplitRatio);
                }
                //Store the control size for future refernce
                m_LastControlSize = Size;
            }

            private void TabSplitter_DoubleClick(object sender, EventArgs e)
            {
                SplitControlEvenly();
            }

            //Function users used to add TabPages to TabControlPrimary
            public void Add(TabPage NewTab)
            {
                Add(NewTab, eTabPane.Primary);
            }

            //Function users used to add TabPages to a specifc TabControl
            public void Add(TabPage NewTab, eTabPane TabPane)
            {
                // Any value other than Primary goes to the secondary pane.
                TabControl TabControlToUse = TabPane == eTabPane.Primary ? TabControlPrimary : TabControlSecondary;

                Add(NewTab, TabControlToUse);
            }

            /// <summary>
            /// Removes the specified TabPage from the tabs, doesn't matter which pane
            /// </summary>
            /// <param name="TabToRemove"></param>
            /// <remarks></remarks>
            public void Remove(TabPage TabToRemove)
            {
                // Both panes are checked so the caller doesn't need to know where the page is. A
                // page in neither pane is ignored.
                RemoveTabIfExists(TabControlPrimary, TabToRemove);
                RemoveTabIfExists(TabControlSecondary, TabToRemove);

                OrganiseTabPanes();

            }

            /// <summary>
            /// Swaps the passed tab between primary and secondary control.  If it was in primary will be put into secondary, vice versa.
            /// </summary>
            /// <param name="SwappingTabPage"></param>
            public void SwapTabPane(TabPage SwappingTabPage)
            {
                // The page must already sit in a TabControl. A page whose parent is neither pane
                // is moved into the secondary, and one with no parent throws.
                TabControl CurrentTabControl = (TabControl)SwappingTabPage.Parent;
                TabControl OtherTabControl = CurrentTabControl == TabControlSecondary ? TabControlPrimary : TabControlSecondary;

                CurrentTabControl.TabPages.Remove(SwappingTabPage);
                OtherTabControl.TabPages.Add(SwappingTabPage);
                OtherTabControl.SelectTab(SwappingTabPage);

                // If the swapped page was the last one in the primary pane, this moves every
                // secondary page back into the primary, so the pane that was just filled empties
                // again.
                OrganiseTabPanes();
            }


            /// <summary>
            /// Handles Visibility, Population and dimensions of all controls within the form
            /// </summary>
            private void OrganiseTabPanes()
            {
                // Primary has to be refilled before visibility is worked out, or an empty primary
                // would be hidden while the secondary still held tabs.
                PopulatePrimaryIfEmpty();
                WorkOutTabVisibility(TabControlPrimary);
                WorkOutTabVisibility(TabControlSecondary);


                // The splitter only shows when both panes have tabs, so a single pane fills the
                // whole control.
                TabSplitter.Visible = TabControlPrimary.Visible && TabControlSecondary.Visible;
            }

            /// <summary>
            /// Method to add controls to a specific TabControl
            /// </summary>
            /// <param name="NewTab">The Tab to add to the tabpages</param>
            /// <param name="ControlToAddTo">The tabcontrol (top or bottom) to add the new tab to</param>
            /// <remarks></remarks>
            private void Add(TabPage NewTab, TabControl ControlToAddTo)
            {
                ControlToAddTo.TabPages.Add(NewTab);
                OrganiseTabPanes();
            }

            /// <summary>
            /// Removes a tabpage from a tab control, if it is there, if not won't do anything
            /// </summary>
            private void RemoveTabIfExists(TabControl TheTabControl, TabPage TheTabPage)
            {
                if (TheTabControl.TabPages.Contains(TheTabPage))
                {
                    TheTabControl.TabPages.Remove(TheTabPage);
                }
            }

            /// <summary>
            /// Gets the tab in the specific tab control that is at the position passed to this fucntion
            /// </summary>
            /// <param name="TheTabControl">The Tab control to check within</param>
            /// <param name="Position">The position to check if there is a tab at it</param>
            /// <remarks></remarks>
            private TabPage GetTabAtPosition(TabControl TheTabControl, Point Position)
            {
                int CurrentIndex = 0;

                for (CurrentIndex = 0; CurrentIndex < TheTabControl.TabCount; CurrentIndex++)
                {
                    // Only the tab headers are tested, so a click on a page's body finds no tab
                    // and returns null.
                    if (TheTabControl.GetTabRect(CurrentIndex).Contains(Position))
                    {
                        return TheTabControl.TabPages[CurrentIndex];
                    }
                }
                return null;
            }

            /// <summary>
            /// Sets the visibility of a tabcontrol depending on whether it has any tabs in it
            /// </summary>
            /// <param name="TheTabControl"></param>
            /// <remarks></remarks>
            private void WorkOutTabVisibility(TabControl TheTabControl)
            {
                TheTabControl.Visible = TheTabControl.TabCount > 0;
            }

            /// <summary>
            /// Places the splitter in the middle of the control
            /// </summary>
            private void SplitControlEvenly()
            {
                // Integer division: a height of 360 less the vertical padding of 2 gives 179.
                TabSplitter.SplitPosition = (Size.Height - Padding.Vertical) / 2;
            }

            /// <summary>
            /// Moves all tabs from secondary pane into primary if primary is empty
            /// </summary>
            /// <remarks></remarks>
            private void PopulatePrimaryIfEmpty()
            {
                if (TabControlSecondary.TabCount > 0 && TabControlPrimary.TabCount == 0)
                {
                    // Counting down while inserting at index 0 keeps the pages in their original
                    // order. A control has only one parent, so each insert also takes the page out
                    // of the secondary pane, and counting down keeps the lower indexes valid.
                    for (int i = TabControlSecondary.TabCount-1; i >= 0 ; i--) { 
                        TabControlPrimary.TabPages.Insert(0, TabControlSecondary.TabPages[i]);
                    }
                }
            }
        }
    }
}
