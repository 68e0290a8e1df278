using Fenlelio.Controls;

namespace SolmeRen.StoreState
{
    /// <summary>
    /// Holds the sorter, selection and column layout of a list view. It either wraps a
    /// ListViewState or stores the values itself.
    /// </summary>
    public class SaveListViewState
    {
        private ListViewState _listViewState;
        private ListViewColumnSorter _columnSorter;
        private string[] _selectedItems;
        private ListViewColumnDisplay[] _columnDisplays;

        /// <summary>
        /// Gets or sets the column sorter. If this class was constructed with a ListViewState then 
        /// it the underlying ListViewState is set.
        /// </summary>
        /// <value>
        /// The column sorter.
        /// </value>
        public ListViewColumnSorter ColumnSorter
        {
            get
            {
                // When wrapping, the getter reads from the wrapped state. A value set directly on
                // that state shows here, while the local field is ignored.
                return _listViewState != null ? _listViewState.ColumnSorter : _columnSorter;
            }
            set
            {
                // The local field is set in both modes, but it is only read when no ListViewState
                // was given.
                _columnSorter = value;
                if (_listViewState != null)
                    _listViewState.ColumnSorter = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the selected items. If this class was constructed with a ListViewState then 
        /// it the underlying ListViewState is set.
        /// </summary>
        /// <value>
        /// The selected items.
        /// </value>
        public string[] SelectedItems
        {
            get
            {
                return _listViewState != null ? _listViewState.SelectedItems : _selectedItems;
            }
            set
            {
                _selectedItems = value;
                if (_listViewState != null)
                    _listViewState.SelectedItems = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the list view column displays. If this class was constructed with a ListViewState then 
        /// it the underlying ListViewState is set.
        /// </summary>
        /// <value>
        /// The list view column displays.
        /// </value>
        public ListViewColumnDisplay[] ListViewColumnDisplays
        {
            get
            {
                return _listViewState != null ? _listViewState.ListViewColumnDisplays : _columnDisplays;
            }
            set
            {
                _columnDisplays = value;
                if (_listViewState != null)
                    _listViewState.ListViewColumnDisplays = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveListViewState"/> class.
        /// </summary>
        /// <param name="listViewState">State of the list view.</param>
        /// <remarks>Will update the given ListViewState as the properties are changed.</remarks>
        public SaveListViewState(ListViewState listViewState)
        {
            // The state is held by reference, so every setter also changes the caller's object. A
            // null here gives the same behaviour as the constructor with no arguments.
            this._listViewState = listViewState;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveListViewState"/> class.
        /// </summary>
        public SaveListViewState()
        {
        }

    }
}
