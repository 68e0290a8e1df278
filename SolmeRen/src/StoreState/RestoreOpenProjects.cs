using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SolmeRen.StoreState
{
    /// <summary>
    /// Remembers the project windows open when the program exits (in the user settings) and opens
    /// them again, with their layout, at the next start.
    /// </summary>
    static class RestoreOpenProjects
    {
        /// <summary>
        /// Opens each remembered project that still exists through openProject and gives its window
        /// the saved layout. The list is then emptied; it is filled again as the windows close
        /// with the program.
        /// </summary>
        public static void RestorePreviouslyOpenProjects(Func<string, ProjectManager> openProject)
        {
            SaveWindowState[] states = Properties.Settings.Default.OpenProjects;
            Properties.Settings.Default.OpenProjects = new SaveWindowState[0];

            if (states != null)
            {
                foreach (SaveWindowState state in states)
                {
                    if (File.Exists(state.ProjectFile))
                    {
                        ProjectManager project = openProject(state.ProjectFile);
                        // Null when the project was already open or could not be read.
                        if (project != null)
                        {
                            RestoreWindowState(project, state);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a project window, as it is now, to the projects to open at the next start.
        /// </summary>
        public static void AddOpenProject(ProjectManager project)
        {
            List<SaveWindowState> states = new List<SaveWindowState>();
            if (Properties.Settings.Default.OpenProjects != null)
            {
                states.AddRange(Properties.Settings.Default.OpenProjects);
            }
            // A copy that no longer reads through to the window, which is about to close.
            SaveWindowState state = new SaveWindowState(project);
            state.ListViewState = Copy(state.ListViewState);
            state.TreeViewState = Copy(state.TreeViewState);
            states.Add(state);
            Properties.Settings.Default.OpenProjects = states.ToArray();
        }

        private static void RestoreWindowState(ProjectManager project, SaveWindowState state)
        {
            if (Properties.Settings.Default.StoreWindowPositions && state.Size != Size.Empty)
            {
                project.WindowState = FormWindowState.Normal;
                project.Bounds = new Rectangle(state.Location, state.Size);
                project.WindowState = state.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : state.WindowState;
            }
            project.TreeViewListViewSplitterPosition = state.TreeViewListViewSplitterPosition;
            project.TaskPaneSplitterPosition = state.TaskPaneSplitterPosition;
            project.ViewMode = state.ViewMode;

            if (state.TreeViewState != null)
            {
                if (state.TreeViewState.ExpandedNodes != null)
                {
                    project.TreeViewState.ExpandedNodes = state.TreeViewState.ExpandedNodes;
                }
                project.TreeViewState.SelectedNode = state.TreeViewState.SelectedNode;
            }
            if (state.ListViewState != null)
            {
                if (state.ListViewState.ColumnSorter != null)
                {
                    project.ListViewState.ColumnSorter = state.ListViewState.ColumnSorter;
                }
                if (state.ListViewState.ListViewColumnDisplays != null)
                {
                    project.ListViewState.ListViewColumnDisplays = state.ListViewState.ListViewColumnDisplays;
                }
                if (state.ListViewState.SelectedItems != null)
                {
                    project.ListViewState.SelectedItems = state.ListViewState.SelectedItems;
                }
            }
            project.ListViewActive = state.ListViewActive;
        }

        private static SaveListViewState Copy(SaveListViewState live)
        {
            SaveListViewState copy = new SaveListViewState();
            copy.ColumnSorter = live.ColumnSorter;
            copy.SelectedItems = live.SelectedItems;
            copy.ListViewColumnDisplays = live.ListViewColumnDisplays;
            return copy;
        }

        private static SaveTreeViewState Copy(SaveTreeViewState live)
        {
            SaveTreeViewState copy = new SaveTreeViewState();
            copy.SelectedNode = live.SelectedNode;
            copy.ExpandedNodes = live.ExpandedNodes;
            return copy;
        }
    }
}
