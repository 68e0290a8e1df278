/*
 * Turns each Application element under an Applications element of the given XML document into an
 * ExternalApplicationTaskNode and keeps it only if it passes three checks in order: presence, a
 * name not yet taken, and debug mode. Kept nodes may have callbacks registered, and are exposed as
 * an array.
 */
using System.Collections.Generic;
using System.Xml;

using SolmeRen.SolmeRenTasks.InternalTasks;

namespace SolmeRen.SolmeRenTasks.ExternalTasks
{
    /// <summary>
    /// Class exposes the external application nodes found in the supplied configuration document as a List of ITaskPane items ready to be added as children to an ITaskPaneGroup object.
    /// </summary>
    internal class ExternalApplicationTaskNodes
    {
        #region Public Property(ies)
        
        /// <summary>
        /// ToArray gives a new array on each read, so changes to the returned array leave the held
        /// list untouched.
        /// </summary>
        public ITaskPaneItem[] TaskPaneNodes { get { return _externalApplicationTaskNodes.ToArray(); } }

        #endregion
        
        #region Private Member(s)
        
        SolmeRenPaths _solmeRenPaths;
        private List<ExternalApplicationTaskNode> _externalApplicationTaskNodes = new List<ExternalApplicationTaskNode>();

        #endregion
       
        #region Constructor(s)

        public ExternalApplicationTaskNodes(XmlDocument xmlDoc, SolmeRenPaths solmeRenPaths, bool debugMode)
            : this(xmlDoc, solmeRenPaths, null, debugMode)
        {
        }

        public ExternalApplicationTaskNodes(XmlDocument xmlDoc, SolmeRenPaths solmeRenPaths, InternalTaskMethods internalTaskMethods, bool debugMode)
        {
            _solmeRenPaths = solmeRenPaths;
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("//Applications/Application");

            foreach (XmlNode xmlNode in xmlNodeList)
            {
                ExternalApplicationTaskNode externalApplicationNode = new ExternalApplicationTaskNode(xmlNode, solmeRenPaths);

                // A node with RemoveIfNotFound set is dropped when TaskFound is false; without it,
                // the node is kept whether found or not.
                if ((externalApplicationNode.RemoveIfNotFound && externalApplicationNode.TaskFound) || (!externalApplicationNode.RemoveIfNotFound))
                {
                    // Check that we don't already have a task with that name
                    if (_externalApplicationTaskNodes.Find(taskNode => taskNode.Name == externalApplicationNode.Name) == null)
                    {
                        // Debug tasks pass only when debugMode is true; other tasks always pass.
                        if (!externalApplicationNode.IsDebugTask || (debugMode && externalApplicationNode.IsDebugTask))
                        {
                            _externalApplicationTaskNodes.Add(externalApplicationNode);

                            // The three-argument constructor passes null here, so it never
                            // registers callbacks.
                            if (internalTaskMethods != null)
                            {
                                externalApplicationNode.RegisterCallbackMethods(internalTaskMethods, xmlNode);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
