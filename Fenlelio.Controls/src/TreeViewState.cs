/*
 * Captures and restores the selection and expansion of a WinForms TreeView as full-path strings.
 * Both properties read the live tree on get and change it on set, so nothing is cached between
 * calls. Setters turn each path back into a node through FindTreeNodeFromFullPath, which walks the
 * tree one segment at a time through FindChildNodeWithText. Paths that no longer resolve are
 * silently ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    public class TreeViewState
    {
        #region Private Fields

        /// <summary>
        /// String.Compare returns zero for equal strings, and the comparison is case-sensitive, so
        /// "Docs" does not match "docs".
        /// </summary>
        private const Int32 STRINGS_MATCH = 0;
        private TreeView _treeView;

        #endregion

        #region Public Properties

        public String SelectedNode
        {
            get
            {
                // An empty string, not null, means no node is selected.
                String selectedNode = String.Empty;
                if (_treeView.SelectedNode != null)
                {
                    selectedNode = _treeView.SelectedNode.FullPath;
                }

                return (selectedNode);
            }
            set
            {
                // A null, empty or unresolved path leaves the current selection unchanged.
                TreeNode selectedNode = FindTreeNodeFromFullPath(value);

                if (selectedNode != null)
                {
                    _treeView.SelectedNode = selectedNode;
                    
                    // Expands any collapsed ancestors and scrolls the node into view.
                    selectedNode.EnsureVisible();
                }
            }
        }

        public String[] ExpandedNodes
        {
            get
            {
                String[] expandedNodes = GetExpandedNodes();
                return (expandedNodes);
            }
            set
            {
                SetExpandedNodes(value);
            }
        }

        #endregion

        #region Public Constructors

        public TreeViewState(TreeView treeView)
        {
            _treeView = treeView;
        }

        #endregion

        #region Private Methods

        private void CollapseAllNodes(Boolean recursive)
        {
            foreach (TreeNode node in _treeView.Nodes)
            {
                // TreeNode.Collapse takes an ignoreChildren flag, so the value is inverted:
                // recursive true passes false, which collapses every descendant as well.
                node.Collapse(recursive == false);
            }
        }

        private void SetExpandedNodes(String[] value)
        {
            // Collapsing everything first means only the listed paths end up expanded.
            CollapseAllNodes(true);

            //We process the whole loop;  each time we find a node we expand.

            foreach (String nodeText in value)
            {
                TreeNode node = FindTreeNodeFromFullPath(nodeText);

                if (node != null)
                {
                    // EnsureVisible also expands the node's ancestors, so a listed child opens
                    // even if its parent's path is missing or comes later in the array.
                    node.Expand();
                    node.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Walks depth-first, each parent before its children, and descends only into expanded
        /// nodes, so an expanded node under a collapsed parent is not recorded. With root A
        /// expanded, its child B expanded and the default backslash separator, the result is ["A",
        /// "A\B"].
        /// </summary>
        private String[] GetExpandedNodes()
        {
            List<String> nodes = new List<String>();

            foreach (TreeNode node in _treeView.Nodes)
            {
                if (node.IsExpanded == true)
                {
                    nodes.Add(node.FullPath);

                    //Add all the expanded decendents 
                    RecursivelyAddExpandedNodesToList(node, nodes);
                }
            }

            return (nodes.ToArray());
        }

        private void RecursivelyAddExpandedNodesToList(TreeNode parentNode, List<String> expandedNodes)
        {
            foreach (TreeNode node in parentNode.Nodes)
            {
                if (node.IsExpanded == true)
                {
                    expandedNodes.Add(node.FullPath);
                    RecursivelyAddExpandedNodesToList(node, expandedNodes);
                }
            }
        }

        private TreeNode FindTreeNodeFromFullPath(String fullPathToNode)
        {
            TreeNode treeNode = null;

            if (String.IsNullOrEmpty(fullPathToNode) == false)
            {
                // With separator "\", "A\B\C" splits into A, B and C; empty entries from doubled
                // or trailing separators are dropped.
                String[] splitNodes = fullPathToNode.Split(new String[] { _treeView.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);

                if (splitNodes.Length > 0)
                {
                    //Find the root node.

                    foreach (TreeNode node in _treeView.Nodes)
                    {
                        // When several roots share the same text, the first one wins.
                        if (String.Compare(node.Text, splitNodes[0]) == STRINGS_MATCH)
                        {
                            treeNode = node;
                            break;
                        }
                    }

                }

                //Search the treeview for the node we wish to load.
                if (splitNodes.Length > 1 && treeNode != null)
                {
                    // Each remaining segment descends one level; a missing segment makes the whole
                    // lookup return null rather than a partial match.
                    for (Int32 z = 1; z < splitNodes.Length; z++)
                    {
                        treeNode = FindChildNodeWithText(treeNode, splitNodes[z]);
                        if (treeNode == null)
                        {
                            break;
                        }
                    }
                }
            }

            return (treeNode);
        }

        /// <summary>
        /// Returns the first direct child whose text equals text, or null when parent is null, text
        /// is empty or no child matches.
        /// </summary>
        private TreeNode FindChildNodeWithText(TreeNode parent, String text)
        {
            TreeNode childNode = null;

            if (parent != null && String.IsNullOrEmpty(text) == false)
            {
                foreach (TreeNode node in parent.Nodes)
                {
                    if (String.Compare(text, node.Text) == STRINGS_MATCH)
                    {
                        childNode = node;
                        break;
                    }
                }
            }

            return (childNode);
        }

        #endregion
    }
}
