/*
 * A TreeView that copies its horizontal scroll, vertical scroll and mouse-wheel messages to a list
 * of partner controls so they scroll along with it. WndProc forwards each such message with
 * SendMessage before handling it itself. A static flag stops synchronized partners from echoing
 * the message back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Fenlelio.Settings {
    public class SynchronizedTreeView : TreeView {

        #region API 
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEWHEEL = 0x020A;


        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
        #endregion
        #region private variables

        List<Control> _partnerControl = new List<Control>();

        #endregion

        #region Public Property

        public Control[] PartnerControl {
            get {
                return _partnerControl.ToArray();
            }
        }

        #endregion
        #region public Methods
        public void AddPartnerControl(Control control) {
            _partnerControl.Add(control);
        }

        public bool RemovePartnerControl(Control control) {
            return _partnerControl.Remove(control);
        }
        #endregion
    
        /// <summary>
        /// Static, so it is shared by every instance. While one view forwards, the others only
        /// handle the messages they receive, which breaks A-to-B-to-A loops.
        /// </summary>
        static bool isScrolling = false;

        protected override void WndProc(ref Message m) {

            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL) {
                if (!isScrolling && PartnerControl != null) {
                    isScrolling = true;
                    foreach (Control partnerTree in _partnerControl) {
                        // Partners without a window handle are skipped rather than having one
                        // created by reading Handle.
                        if (partnerTree.IsHandleCreated) {
                            SendMessage(partnerTree.Handle, m.Msg, m.WParam, m.LParam);
                        }
                    }
                    isScrolling = false;

                }
            }

            // This view still processes the message itself after forwarding.
            base.WndProc(ref m);
        }


        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // SynchronizedTreeView
            // 
            this.LineColor = System.Drawing.Color.Black;
            this.ResumeLayout(false);

        }
       
    }
}
