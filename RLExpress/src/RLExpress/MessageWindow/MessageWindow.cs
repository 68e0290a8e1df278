/*
 * Declares a handler signature that receives a sender and WarningErrorEventArgs.
 */
using System;
using System.Windows.Forms;


namespace RLExpress.MessageWindow
{
    public delegate void WarningErrorMessageActivatedHandler(Object sender, WarningErrorEventArgs e);
 
}
