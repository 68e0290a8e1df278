/*
 * Turns a compiler message into a list row for the message window. The row text is the message.
 * Messages that refer to an object also get two sub-items, a diagram name and an object name, each
 * looked up in a dictionary supplied by the caller. The row's back colour, fore colour and image
 * key all come from the message type, and Initialise sets them once, at construction.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fenlelio.BrariVik.Compiler;

namespace RLExpress.MessageWindow
{
    /// <summary>
    /// A list view item that displays a compiler message, coloured and iconed by its message type.
    /// </summary>
    public class ErrorWarningListViewItem : ListViewItem
    {
        /// <summary>
        /// The logic compiler/errorwarningcheck message
        /// </summary>
        private CompilerMessage m_CompilerMessage;

        /// <summary>
        /// The Image Key used to display the right ImageList Icon
        /// </summary>
        private string MessageImageKey
        {
            // Error and Warning each get their own image key, while Info and any other type value
            // fall through to the info key, so the empty starting value is always replaced.
            get
            {
                string TheMessageImageKey = string.Empty;

                switch (m_CompilerMessage.MessageType)
                {
                    case eCompilerMessageType.Error:
                        TheMessageImageKey = MessageList.ImageKeyError;
                        break;
                    case eCompilerMessageType.Warning:
                        TheMessageImageKey = MessageList.ImageKeyWarning;
                        break;
                    case eCompilerMessageType.Info:
                    default:
                        TheMessageImageKey = MessageList.ImageKeyInfo;
                        break;
                }

                return TheMessageImageKey;
            }
        }

        /// <summary>
        /// The Colour of the Item, based on the Message type
        /// </summary>
        private Color MessageBackColour
        {
            // Error rows are red and Warning rows use a fixed RGB colour. Info and any other type
            // return the item's current BackColor, which leaves the row unchanged.
            get
            {
                Color TheMessageColour;

                switch (m_CompilerMessage.MessageType)
                {
                    case eCompilerMessageType.Error:
                        TheMessageColour = Color.Red ;
                        break;
                    case eCompilerMessageType.Warning:
                        TheMessageColour = Color.FromArgb(239, 186, 80);
                        break;
                    case eCompilerMessageType.Info:
                    default:
                        TheMessageColour = this.BackColor;
                        break;
                }

                return TheMessageColour ;
            }
        }

        /// <summary>
        /// The Colour of the Item, based on the Message type
        /// </summary>
        private Color MessageForeColour
        {
            // Only Error switches to white text, so it can be read on the red background. Every
            // other type keeps the item's current ForeColor.
            get
            {
                Color TheMessageColour;

                switch (m_CompilerMessage.MessageType)
                {
                    case eCompilerMessageType.Error:
                        TheMessageColour = Color.White;
                        break;
                    case eCompilerMessageType.Warning:
                    case eCompilerMessageType.Info:
                    default:
                        TheMessageColour = this.ForeColor;
                        break;
                }

                return TheMessageColour;
            }
        }

        /// <summary>
        /// The logic compiler/errorwarningcheck message
        /// </summary>
        public CompilerMessage CompilerMessage
        {
            get { return m_CompilerMessage; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ErrorWarningListViewItem(CompilerMessage TheCompilerMessage, Dictionary<string, string> DiagramPrefixHashDiagramName, Dictionary<string, string> SystemNameHashUserName)
        {
            // All setup happens in Initialise, so the item is fully built as soon as the
            // constructor returns.
            Initialise(TheCompilerMessage, DiagramPrefixHashDiagramName, SystemNameHashUserName);
        }

        /// <summary>
        /// Initialise the object
        /// </summary>
        private void Initialise(CompilerMessage TheCompilerMessage, Dictionary<string, string> DiagramPrefixHashDiagramName, Dictionary<string, string> SystemNameHashUserName)
        {
            // The field must be set before the colour and image-key properties are read, because
            // each of them switches on this message's type.
            m_CompilerMessage = TheCompilerMessage;
            Text = m_CompilerMessage.Message;
            // Messages that do not refer to an object add no sub-items, so they fill only the
            // first column.
            if (TheCompilerMessage is CompilerMessageObjectReference)
            {
                CompilerMessageObjectReference TheCompilerMessageObjectReference = (CompilerMessageObjectReference)TheCompilerMessage;
                // If the dictionary has no entry for the prefix, the raw prefix is shown instead.
                // For example, an unmapped prefix "X" appears as "X" in the diagram column.
                string DiagramName = DiagramPrefixHashDiagramName.ContainsKey(TheCompilerMessageObjectReference.DiagramPrefix) ? DiagramPrefixHashDiagramName[TheCompilerMessageObjectReference.DiagramPrefix] : TheCompilerMessageObjectReference.DiagramPrefix;
                // The object name resolves the same way: the mapped user name if there is one,
                // otherwise the system name itself.
                string UserName = SystemNameHashUserName.ContainsKey(TheCompilerMessageObjectReference.ObjectName) ? SystemNameHashUserName[TheCompilerMessageObjectReference.ObjectName] : TheCompilerMessageObjectReference.ObjectName;
                SubItems.Add(DiagramName);
                SubItems.Add(UserName);
            }
            // These run after Text and the sub-items are set. The Info/default colour cases read
            // the item's own colours as they stand at this point.
            BackColor = MessageBackColour;
            ForeColor = MessageForeColour;
            ImageKey = MessageImageKey;
        }
    }
}
