using System;

namespace Fenlelio.Controls
{
	/// <summary>
	/// Specifies the action to take when clicking mouse.
	/// </summary>
	public enum DiagramCanvasMousePointAction
	{
		/// <summary>
		/// Creating new pass.
		/// </summary>
		ConnectionPoint = 0,
        /// <summary>
        /// Create object/connection on diagram
        /// </summary>
        DiagramBackground,
        /// <summary>
        /// Move object on diagram, select or edit.
        /// </summary>
        Object,
        /// <summary>
        /// Create connection on diagram.
        /// </summary>
        Connection,

    }
}
