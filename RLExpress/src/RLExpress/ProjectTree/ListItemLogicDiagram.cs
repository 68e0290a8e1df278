/*
 * Wraps a diagram tree node so it can be held as a list item; ToString returns the diagram's name,
 * so controls that show items by ToString display that name.
 */
using System.Windows.Forms;

namespace RLExpress.ProjectTree
{
    class ListItemLogicDiagram
    {   
        TreeNodeLogicDiagram m_LogicDiagram = null;
        
        public TreeNodeLogicDiagram LogicDiagram
        { get { return m_LogicDiagram; } }

        public ListItemLogicDiagram(TreeNodeLogicDiagram LogicDiagram)
        {
            m_LogicDiagram = LogicDiagram;
        }

        public override string ToString()
        {
            return m_LogicDiagram.DiagramName;
        }
    }
}
