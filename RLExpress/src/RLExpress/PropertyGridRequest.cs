/*
 * Declares a handler signature taking a sender and plain System.EventArgs.
 */
using System;

namespace RLExpress
{
    public delegate void PropertyGridRequest(object sender, System.EventArgs e);
}
