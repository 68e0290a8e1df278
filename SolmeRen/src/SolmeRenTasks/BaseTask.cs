/*
 * Base class for tasks that run against one project XML node. The constructor captures the node,
 * the paths helper, the task name and the task's lock names. The lock names are expanded against
 * this node, so two tasks on different nodes get different lock strings. HoldsLock then answers
 * whether a given lock name is among those expanded locks.
 */
using System.Collections.Generic;

using System.Xml;

namespace SolmeRen.SolmeRenTasks
{
    abstract class BaseTask
    {
        private string _name;
        private SolmeRenPaths _solmeRenPaths;
        private XmlNode _node;
        private string[] _exclusiveLocks;

        public string Name
        {
            get { return _name; }
        }

        public XmlNode Node
        {
            get { return _node; }
        }


        public SolmeRenPaths Paths
        {
            get { return _solmeRenPaths; }
        }

        public string[] ExclusiveLocks
        {
            get
            {
                return _exclusiveLocks;
            }
        }

        /// <summary>
        /// Fixed at false and not virtual.
        /// </summary>
        public bool SingleInstance
        {
            get
            {
                return false;
            }
        }

        #region Constructor
        public BaseTask(XmlNode node, SolmeRenPaths solmeRenPaths, ITaskPaneItem task)
        {
            _node = node;
            _solmeRenPaths = solmeRenPaths;
            _name = task.Name;
            _exclusiveLocks = BuildListOfExclusiveLocks(task.LockNames);
        }
        #endregion

        #region public methods

        /// <summary>
        /// Compares against the expanded lock strings with exact, case-sensitive equality, so the
        /// name passed in must already have its path variables replaced to match.
        /// </summary>
        public bool HoldsLock(string lockName)
        {
            bool lockHeld = false;

            foreach (string lock_ in ExclusiveLocks)
            {
                if (lock_ == lockName)
                {
                    lockHeld = true;
                    break;
                }
            }

            return lockHeld;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Expansion happens per node, so the same template yields a different lock for each node.
        /// It relies on _node and _solmeRenPaths being set before it is called.
        /// </summary>
        private string[] BuildListOfExclusiveLocks(string[] listOfLocks)
        {
            List<string> locks = new List<string>();
            foreach (string lock_ in listOfLocks)
            {
                // The result keeps the template order, one entry per template, duplicates
                // included.
                string replacedLock = Paths.ReplacePathVariables(Node, lock_);
                locks.Add(replacedLock);
            }
            return locks.ToArray();
        }
        #endregion
    }
}
