/*
 * A details-view ListView that shows compiler output. AddWarningsErrors turns each compiler
 * message into an ErrorWarningListViewItem, drops log and return-code messages, and shows any
 * other object as plain text with the info icon. Double-clicking a selected error or warning row
 * raises WarningErrorMessageActivatedEvent with that row, so a host can react to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Fenlelio.BrariVik.Compiler;

namespace RLExpress.MessageWindow
{
    public class MessageList : System.Windows.Forms.ListView
    {
        #region MessageList
        /// <summary>
        /// Keys into SmallImageList; each row chooses its icon by one of these names.
        /// </summary>
        public const string ImageKeyWarning = "WarningMessage";
        public const string ImageKeyError = "ErrorMessage";
        public const string ImageKeyInfo = "InfoMessage";
        #endregion
        #region MemberVariables
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Designer Created
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ColumnHeader Description = new ColumnHeader();
            System.Windows.Forms.ColumnHeader Diagram = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader Symbol = new System.Windows.Forms.ColumnHeader();
            Description.Name = Description.Text = "Description";
            Diagram.Name = Diagram.Text = "Diagram";
            Symbol.Name = Symbol.Text = "Symbol";

            this.components = new System.ComponentModel.Container();
            this.Columns.AddRange(new ColumnHeader[] { Description, Diagram, Symbol });
            this.FullRowSelect = true;
            this.GridLines = true;
            this.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.MultiSelect = false;
            this.UseCompatibleStateImageBehavior = false;
            this.View = System.Windows.Forms.View.Details;
        }
        #endregion
        #region Events
        private WarningErrorMessageActivatedHandler WarningErrorMessageActivatedEventEvent;
        public event WarningErrorMessageActivatedHandler WarningErrorMessageActivatedEvent
        {
            add { WarningErrorMessageActivatedEventEvent += value; }
            remove { WarningErrorMessageActivatedEventEvent -= value; }
        }

        private void OnWarningErrorMessageActivatedEvent(WarningErrorEventArgs e)
        {
            if (WarningErrorMessageActivatedEventEvent != null) { WarningErrorMessageActivatedEventEvent(this, e); }
        }
        #endregion
        #region Constructors
        public MessageList()
        {
            // This call is required by the Windows. Forms Designer.
            InitializeComponent();

            // Icons are registered under the key constants. The ImageList scales the 24x24
            // resources to 20x20.
            this.SmallImageList = new ImageList();
            this.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
            this.SmallImageList.ImageSize = new Size(20, 20);
            this.SmallImageList.Images.Add(ImageKeyInfo, Properties.Resources.RoundLightBlue_24x24);
            this.SmallImageList.Images.Add(ImageKeyError, Properties.Resources.RoundLightRed_24x24);
            this.SmallImageList.Images.Add(ImageKeyWarning, Properties.Resources.RoundLightAmber_24x24);

            this.DoubleClick += new EventHandler(MessageList_DoubleClick);
        }
        #endregion
        #region PublicMethodd
        /// <summary>
        /// Dispatches each item by type. The two dictionaries are passed unchanged to each
        /// ErrorWarningListViewItem. With ClearFirst false, new rows follow the existing ones.
        /// </summary>
        public void AddWarningsErrors(List<object> NewItems, bool ClearFirst,
            Dictionary<string, string> DiagramPrefixHashName, Dictionary<string, string> SystemNameHashUserName)
        {
            if (ClearFirst)
            {
                this.Items.Clear();
            }

            foreach (object theNewItem in NewItems)
            {
                if (theNewItem is CompilerMessage)
                {
                    // Messages of these two types get no row.
                    if (theNewItem is Fenlelio.BrariVik.Compiler.CompilerMessageFromLog) 
                    {
                        //Dont't do anything!
                    }
                    else if(theNewItem is CompilerErrorReturnCode)
                    {
                        //Don't do anything!
                    }
                    else
                    {
                        CompilerMessage newMessage = theNewItem as CompilerMessage;
                        this.Items.Add(new ErrorWarningListViewItem(newMessage, DiagramPrefixHashName, SystemNameHashUserName));
                    }
                }
                else
                {
                    // Any other item becomes one trimmed text row with the info icon. A null item
                    // fails the CompilerMessage test and then throws NullReferenceException on
                    // ToString.
                    this.Items.Add(theNewItem.ToString().Trim(), MessageList.ImageKeyInfo);
                }
            }
            // Resizes the columns with the header-based style after every batch.
            this.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }
        #endregion
        #region PrivateMethods
        /// <summary>
        /// Only the first selected row matters, since MultiSelect is off. Plain info rows are
        /// ignored because they are not ErrorWarningListViewItem.
        /// </summary>
        private void MessageList_DoubleClick(object sender, EventArgs e)
        {
            ListViewItem selected = null;
            if (SelectedItems.Count > 0) 
            { selected = SelectedItems[0]; }

            if ((selected != null) && (selected is ErrorWarningListViewItem))
            {
                this.OnWarningErrorMessageActivatedEvent(new WarningErrorEventArgs((ErrorWarningListViewItem)selected));
            }
        }
        #endregion
    }
}
