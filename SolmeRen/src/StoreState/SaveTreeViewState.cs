using System.Xml;        // For XmlNode 
using System.Collections; // For ArrayList

using Fenlelio.Controls;

namespace SolmeRen.StoreState
{
	/// <summary>
	/// Class holds the state of a treeview on a status tree page
	/// </summary>
	public class SaveTreeViewState
	{
        private TreeViewState _treeViewState;

		#region Public Property(ies)
		/// <summary>
		/// Property returns the text of the node that was selected when the state was stored
		/// Property sets the node to be in a selected state in the tree
		/// </summary>
		public string SelectedNode 
		{ 
			get 
            {
                // Once it wraps a TreeViewState, reads come from that state rather than from the
                // local copy.
                if (_treeViewState != null)
                    return _treeViewState.SelectedNode;
                else
                    return _selectedNode;
            }
			set 
            { 
                // The local copy is always written, even when it is wrapped, so it stays current
                // if the state is later used without the wrapper.
                _selectedNode = value;
                if (_treeViewState != null)
                    _treeViewState.SelectedNode = value;
            }
		}
		/// <summary>
		/// Property returns the text of the node names that were expanded when the state was stored.
		/// Property sets the specified nodes to be expanded
		/// </summary>
		public string[] ExpandedNodes 
		{ 
			get 
            {
                if (_treeViewState != null)
                    return _treeViewState.ExpandedNodes;
                else
                    return _expandedNodes;
            }
			set 
			{
                // The array is stored by reference and is not copied.
                _expandedNodes = value;
                if (_treeViewState != null)
                    _treeViewState.ExpandedNodes = value;
            }
		}
		#endregion

        #region Private Member(s)
        /// <summary>
        /// Holds the text of the node that was selected when the state was stored
        /// </summary>
        string _selectedNode;

        /// <summary>
		/// Holds the names of all the tree nodes that were expanded when the state was stored
		/// </summary>
		string[] _expandedNodes;
        #endregion

        /// <summary>
		/// Constructor to create an empty object
		/// </summary>
        public SaveTreeViewState()
		{
		}

        /// <summary>
        /// A null state makes this behave like the empty constructor.
        /// </summary>
        public SaveTreeViewState(TreeViewState treeViewState)
        {
            _treeViewState = treeViewState;
        }
    }
}
