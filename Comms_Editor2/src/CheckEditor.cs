/*
 * Filters keyboard and paste input for text controls against a character set that acts as an
 * allow-list, or as a block-list when IsInvalid is true. The two public handlers take the event,
 * the set, the mode and an InfoToolTip, and both pass the incoming text to IsTextAllowed, which
 * picks the check. The first offending character makes the check show the tooltip just below the
 * sender and reject the input. Accepted text is left for the control to insert.
 */
using System;
using System.Windows;
using System.Windows.Input;
using SettingEditor;

namespace Comms_Editor2
{
    public class CheckEditor
    {
        /// <summary>
        /// Builds the tooltip title from the rejected character and adds the whole text only when
        /// more than one character arrived, as from a paste, e.g. "Error Character 'x' not valid.
        /// in 'ax1'".
        /// </summary>
        static void ShowErrorMsg(object sender, char c, 
                                 string NewText, bool IsInvalid,
                                 string Chars, InfoToolTip ErrorMsg) {
            string title = "Error Character '" + c + "' not valid.";

            if (NewText.Length > 1) {
                title += " in '" + NewText + "'";
            }

            // Starts at the sender's top-left corner in screen coordinates and moves down by its
            // rendered height plus 10 so the tooltip sits under the box; a sender that is not a
            // UIElement leaves it at the screen origin.
            Point p = new Point(0, 0);
            if (sender is UIElement) {
                UIElement uie = (UIElement)sender;
                p = uie.PointToScreen(p);
                FrameworkElement fe = uie as FrameworkElement;
                p.Y += fe.ActualHeight + 10; //Box height
            }
            ErrorMsg.SetTitle(title);
            // IsInvalid picks the prefix, giving "Invalid Characters = ..." for a block-list and
            // "Valid Characters = ..." for an allow-list.
            ErrorMsg.SetText((IsInvalid ? "Inv" : "V") + "alid Characters = '" + Chars + "'");
            ErrorMsg.Show(p.X, p.Y, 5);
        }

        /// <summary>
        /// Stops at the first character missing from Allowed, so only that one is reported; empty
        /// text passes.
        /// </summary>
        static bool IsTextValid(object sender, string Allowed, string NewText, InfoToolTip ErrorMsg)
        {
            foreach (char c in NewText)
            {
                if (Allowed.IndexOf(c) < 0) 
                {
                    ShowErrorMsg(sender, c, NewText, false, Allowed, ErrorMsg);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirror of IsTextValid: fails on the first character that does appear in NotAllowed.
        /// </summary>
        static bool IsTextInValid(object sender, string NotAllowed, string NewText, InfoToolTip ErrorMsg)
        {
            foreach (char c in NewText)
            {
                if (NotAllowed.IndexOf(c) >= 0)
                {
                    ShowErrorMsg(sender, c, NewText, true, NotAllowed, ErrorMsg);
                    return false;
                }
            }
            return true;
        }

        static bool IsTextAllowed(object sender, string Allowed, string NewText, bool IsInvalid, InfoToolTip ErrorMsg)
        {
            // Any text holding a carriage return, such as Enter, is accepted without checking
            // either set.
            if (NewText.Contains("\r")) return true;

            if (IsInvalid) return IsTextInValid(sender, Allowed, NewText, ErrorMsg);

            return IsTextValid(sender, Allowed, NewText, ErrorMsg);
        }

        public static void PreviewTextInputHandler(object sender,
                                                   TextCompositionEventArgs e,
                                                   string Allowed,
                                                   bool IsInvalid,
                                                   InfoToolTip ErrorMsg) 
        {
            if (IsTextAllowed(sender, Allowed, e.Text, IsInvalid, ErrorMsg)) {
                e.Handled = false; // Allow the char to be entered, but only allowed if char is in valid string.
                return;
            }
            // Marking the event handled keeps WPF from inserting the text.
            e.Handled = true;
        }

        public static void PastingTextInputHandler(object sender, DataObjectPastingEventArgs e, string Allowed, bool IsInvalid, InfoToolTip ErrorMsg)
        {
            // Pastes that have no string form are cancelled outright rather than checked.
            if (!e.DataObject.GetDataPresent(typeof(String)))
            {
                e.CancelCommand();
                return;
            }
            String txt1 = (String)e.DataObject.GetData(typeof(String));
            if (!IsTextAllowed(sender, Allowed, txt1, IsInvalid, ErrorMsg)) e.CancelCommand();
        }
    }
}
