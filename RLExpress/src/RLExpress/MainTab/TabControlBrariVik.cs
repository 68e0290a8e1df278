/*
 * Finds, opens, selects and closes diagram tabs in the split tab control, matching each
 * TabPageDiagram to its project-tree diagram node by reference. DisplayTab reuses an open tab for
 * a node before creating one, so opening through it leaves at most one tab per node.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Fenlelio.Controls.TabControlSplit;

using RLExpress.ProjectTree;

namespace RLExpress.MainTab
{
    public class TabControlBrariVik : TabControlSplit
    {
        /// <summary>
        /// Null when no tab is selected or the selected tab is not a diagram.
        /// </summary>
        public TabPageDiagram GetActiveDiagramTab()
        {
            TabPageDiagram ActiveDiagram = null;
            
            if ( ( SelectedTab != null ) && ( SelectedTab is TabPageDiagram ) )
            {
                ActiveDiagram = (TabPageDiagram)SelectedTab;
            }

            return ActiveDiagram;
        }

        public List<TabPageDiagram> GetDiagramTabs()
        {
            List<TabPageDiagram> DiagramTabPages = new List<TabPageDiagram>();
            foreach ( TabPage OpenTabPage in TabPages )
            {
                if ( OpenTabPage is TabPageDiagram )
                {
                    DiagramTabPages.Add( (TabPageDiagram)OpenTabPage );
                }
            }

            return DiagramTabPages;
        }

        /// <summary>
        /// Returns the first open tab whose DiagramNode is the same node object, or null.
        /// </summary>
        public TabPageDiagram GetDiagramTab( TreeNodeLogicDiagram Diagram )
        {
            TabPageDiagram DiagramTab = null;
            foreach ( TabPage OpenTabPage in TabPages )
            {
                if ( OpenTabPage is TabPageDiagram )
                {
                    TabPageDiagram TestTab = (TabPageDiagram)OpenTabPage;
                    if ( TestTab.DiagramNode == Diagram )
                    {
                        DiagramTab = TestTab;
                        break;
                    }
                }
            }

            return DiagramTab;
        }

        public void DisplayTab( TreeNodeLogicDiagram Diagram )
        {
            TabPageDiagram DiagramTab = GetDiagramTab( Diagram );
            if ( DiagramTab == null )
            {
                DiagramTab = new TabPageDiagram( Diagram );
                Add( DiagramTab );
            }

            // The tab is selected in both cases, so an already open tab is brought to the front.
            SelectedTab = DiagramTab;
        }

        /// <summary>
        /// Does nothing when the node has no open tab.
        /// </summary>
        public void CloseTab( TreeNodeLogicDiagram Diagram )
        {
            TabPageDiagram DiagramTab = GetDiagramTab( Diagram );
            if ( DiagramTab != null )
            {
                Remove( DiagramTab );
            }
        }
    }
}
