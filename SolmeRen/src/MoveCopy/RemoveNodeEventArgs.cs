using System;
using System.Collections.Generic;
using System.Xml;

namespace SolmeRen.MoveCopy 
{
	/// <summary>
	/// Class is used to store data to be passed in the event args of the RemovingNodes List event
	/// </summary>
	internal class RemoveNodeEventArgs : EventArgs
	{
		#region Public Property(ies)

		/// <summary>
		/// Handlers receive the same list instance as the one given to the constructor.
		/// </summary>
		public List<XmlNode> MovedNodes { get { return _movedNodes; } }

		#endregion

		#region Private Member(s)

		private List<XmlNode> _movedNodes;

		#endregion
		
		#region Constructor(s)
		/// <summary>
		/// Constructor for the class RemoveNodeEventArgs
		/// </summary>
		/// <param name="movedNodes">
		/// A List&lt;XmlNode> holding the XmlNodes that are to be removed from the status tree
		/// </param>
		public RemoveNodeEventArgs(List<XmlNode> movedNodes)
		{
			// The list is held by reference rather than copied, so later changes by the caller
			// show through MovedNodes.
			_movedNodes = movedNodes;
		}
		#endregion
	}
}
