/*
 * Holds a snapshot of the project manager window's layout in a form the XmlSerializer can write
 * and read back. It records the project file, the window bounds and state, two splitter positions,
 * the active view, the view mode, and the list and tree view states. One constructor copies
 * everything from a live ProjectManager. The parameterless one plus the read/write properties let
 * deserialization rebuild it field by field.
 */
using SolmeRen;
using System.Drawing;
using System.Windows.Forms;
using Fenlelio.Controls;
using System.Xml.Serialization;

namespace SolmeRen.StoreState
{
    public class SaveWindowState
    {
        private string _projectFileName;
        /// <summary>
        /// Not exposed directly; Size and Location are the serialized halves of it, and their
        /// setters rebuild it after deserialization.
        /// </summary>
        private Rectangle _windowRectangle;
        private FormWindowState _windowState;
        private int _treeViewListViewSplitterPosition;
        private int _taskPaneSplitterPosition;
        /// <summary>
        /// Starts true so that XML lacking a ListViewActive element still restores with the list
        /// view active; the other fields fall back to zero or null.
        /// </summary>
        private bool _listViewActive = true;
        private View _viewMode;
        private SaveListViewState _listViewState;
        private SaveTreeViewState _treeViewState;

        public Size Size
        {
            get
            {
                return _windowRectangle.Size;
            }
            set
            {
                // Assigning through the field updates the stored struct in place; Rectangle is a
                // value type, so this would not stick if the rectangle were reached through a
                // property.
                _windowRectangle.Size = value;
            }
        }


        public Point Location
        {
            get
            {
                return _windowRectangle.Location;
            }
            set
            {
                _windowRectangle.Location = value;
            }
        }


        public int TreeViewListViewSplitterPosition
        {
            get
            {
                return _treeViewListViewSplitterPosition;
            }
            set
            {
                _treeViewListViewSplitterPosition = value;
            }
        }


        public int TaskPaneSplitterPosition
        {
            get
            {
                return _taskPaneSplitterPosition;
            }
            set
            {
                _taskPaneSplitterPosition = value;
            }
        }


        public string ProjectFile
        {
            get
            {
                return _projectFileName;
            }
            set
            {
                _projectFileName = value;
            }
        }


        public FormWindowState WindowState
        {
            get
            {
                return _windowState;
            }
            set
            {
                _windowState = value;
            }
        }


        public bool ListViewActive
        {
            get
            {
                return _listViewActive;
            }
            set
            {
                _listViewActive = value;
            }
        }


        public View ViewMode
        {
            get
            {
                return _viewMode;
            }
            set
            {
                _viewMode = value;
            }
        }


        public SaveTreeViewState TreeViewState
        {
            get
            {
                return _treeViewState;
            }
            set
            {
                _treeViewState = value;
            }
        }


        public SaveListViewState ListViewState
        {
            get
            {
                return _listViewState;
            }
            set
            {
                _listViewState = value;
            }
        }


        public SaveWindowState(ProjectManager projectManagerForm)
        {
            this._projectFileName = projectManagerForm.ProjectFileName;
            this._treeViewListViewSplitterPosition = projectManagerForm.TreeViewListViewSplitterPosition;
            this._taskPaneSplitterPosition = projectManagerForm.TaskPaneSplitterPosition;
            _listViewActive = projectManagerForm.ListViewActive;
            this._windowState = projectManagerForm.WindowState;
            // The rectangle comes from the window handle rather than from the form's Bounds
            // property.
            _windowRectangle = WindowsUtils.GetNormalWindowSize(projectManagerForm.Handle);
            _viewMode = projectManagerForm.ViewMode;
            // The list and tree view states are converted into their serializable wrapper types
            // here, so this object holds those wrappers, not the form's own state objects.
            _listViewState  = new SaveListViewState(projectManagerForm.ListViewState);
            _treeViewState = new SaveTreeViewState(projectManagerForm.TreeViewState);
        }
        
        // For use by XML Serializer.
        public SaveWindowState()
        {
        }
    }
}
