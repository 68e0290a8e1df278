/*
 * Builds a project-tree node for one kind of logic element, choosing the element type from the
 * node's display name. The name must be one of the fixed strings in the switch, matched exactly
 * and case-sensitively. Any other name throws before the node's name, text and image are set.
 */
using System;
using System.Windows.Forms;

using Fenlelio.LogicProjectFile;
using Fenlelio.RLD;

using Fenlelio.LogicTemplateFile;
using Fenlelio.Controls.TabControlSplit;
using Fenlelio;
using Fenlelio.SolmeRen.Templates;
using Fenlelio.Notification;
using Fenlelio.BrariVik.Global;

namespace RLExpress.ProjectTree
{
    class TreeNodeNewLogic : TreeNode
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through ObjectType.
        /// </summary>
        eBrariVikObjectType m_ObjectType;

        public eBrariVikObjectType ObjectType
        {
            get { return m_ObjectType; }
        }

        public TreeNodeNewLogic( string NodeName, string NewImageKey )
        {
            // Example: "And Gate" gives eBrariVikObjectType.And, while "and gate" reaches the
            // default case and throws.
            switch ( NodeName )
            {
                case "Input":
                    {
                        m_ObjectType = eBrariVikObjectType.Input;
                    }
                    break;
                case "Output":
                    {
                        m_ObjectType = eBrariVikObjectType.Output;
                    }
                    break;
                case "And Gate":
                    {
                        m_ObjectType = eBrariVikObjectType.And;
                    }
                    break;
                case "Or Gate":
                    {
                        m_ObjectType = eBrariVikObjectType.Or;
                    }
                    break;
                case "XOr Gate":
                    {
                        m_ObjectType = eBrariVikObjectType.Xor;
                    }
                    break;
                case "Not Gate":
                    {
                        m_ObjectType = eBrariVikObjectType.Not;
                    }
                    break;
                case "Pickup/Dropoff Timer":
                    {
                        m_ObjectType = eBrariVikObjectType.PDTimer;
                    }
                    break;
                case "Set/Reset Latch":
                    {
                        m_ObjectType = eBrariVikObjectType.Latch;
                    }
                    break;
                case "Counter":
                    {
                        m_ObjectType = eBrariVikObjectType.Counter;
                    }
                    break;
                case "Label":
                    {
                        m_ObjectType = eBrariVikObjectType.Label;
                    }
                    break;
                default:
                    {
                        throw new Exception("Invalid Logic Tree Node");
                    }
            }

            // Name and Text are both the display name, so the node can be found by the key it
            // shows.
            this.Name = NodeName;

            this.Text = NodeName;
            // The same image key is used when the node is selected, so its icon does not change on
            // selection.
            this.ImageKey = this.SelectedImageKey = NewImageKey;
        }
    }
}
