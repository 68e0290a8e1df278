using Fenlelio.Notification;
using RLExpress.MainTab;
using RLExpress.ProjectTree;

namespace RLExpress
{
    /// <summary>
    /// Announcement to update the PropertyGrid
    /// </summary>
    internal class NotificationUpdatePropertyGrid : NotificationAnnounce
    {
        public NotificationUpdatePropertyGrid(object Sender) : base(Sender) { }
    }
    
    /// <summary>
    /// A data request type for the Project's Tree.
    /// </summary>
    internal class NotificationProjectTreeRequest : NotificationDataRequest
    {
        /// <summary>
        /// The Project Tree that has been added to this request, or
        /// Null if nothing has been added.
        /// </summary>
        public BrariVikProjectTree ProjectTree
        {
            // The as cast returns null when Data holds something other than a project tree, so
            // callers see it as unanswered.
            get { return Data as BrariVikProjectTree; }
            set { Data = value; }
        }

        /// <summary>
        /// Stop the moment we're given a ProjectTree
        /// </summary>
        public override bool Stop
        {
            // Once a responder sets the tree, the request reports Stop so no later responder
            // replaces it.
            get { return ProjectTree != null; }
        }


        /// <summary>
        /// Creates a new NotifcationProjectTreeRequest class
        /// </summary>
        /// <param name="Sender">The Form of sender of this NotificationProjectTreeRequest</param>
        public NotificationProjectTreeRequest(object Sender) : base(Sender) { }
     }
    
    /// <summary>
    /// A data request type for the tabs of diagrams.
    /// </summary>
    internal class NotificationDiagramTabsRequest : NotificationDataRequest
    {
        public TabControlBrariVik DiagramTabs
        {
            // Returns null both when nothing has answered and when Data is of another type.
            get { return ((Data != null) && (Data is TabControlBrariVik)) ? (TabControlBrariVik)Data : null; }
            set { Data = value; }
        }

        public override bool Stop
        {
            // Stops as soon as a tab control has been supplied; the first one given wins.
            get { return DiagramTabs != null; }
        }

        public NotificationDiagramTabsRequest(object Sender) : base(Sender) { }
    }
}
