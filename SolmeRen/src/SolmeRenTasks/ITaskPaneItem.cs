using System.Xml;

namespace SolmeRen.SolmeRenTasks
{
    interface ITaskPaneItem
    {
        string Name
        {
            get;
        }

        string TooltipText
        {
            get;
        }

        string GroupName
        {
            get;
        }

        /// <summary>
        /// Retrieves the image key for the menu, and may reference a resource image 
        /// that has been added to the images list. 
        /// </summary>
        string ImageKey { get; }

        string RequiredFeature
        {
            get;
        }

        /// <summary>
        /// When true, any associated menu item for this menu task should be removed 
        /// from the menu structure if the associated task cannot be found.
        /// </summary>
        bool RemoveIfNotFound { get; }
        
        /// <summary>
        /// When true, the associated menu item was found and loaded correctly.
        /// </summary>
        bool TaskFound { get; }
        
        /// <summary>
        /// When true, desginates that this task is associated with one of more debug tasks. As such it should 
        /// only be loaded and attached to menu items if the current configuration is a debug configuration.
        /// </summary>
        bool IsDebugTask { get; }
        
        /// <summary>
        /// When true, this menu task should only allow a single instance of itself to run at the same time.
        /// </summary>
        bool SingleInstance { get; }
        
        /// <summary>
        /// Names of locks this task takes; see ISolmeRenTask.HoldsLock.
        /// </summary>
        string[] LockNames
        {
            get;
        }

        /// <summary>
        /// Decides whether this item is offered for the given node.
        /// </summary>
        bool IsAssociatedWithNodeType(XmlNode nodeToMatchAgainst);

        ISolmeRenTask CreateTask(SolmeRenPaths solmeRenPaths, XmlNode node);
    }
}
