/*
 * Relays a request to update user signals to every handler subscribed to the static
 * UpdateUserSignalsEvent, passing the caller along as sender.
 */
using System;

namespace Fenlelio.BrariVik.Global
{
    public delegate void UpdateUserSignalsEventHandler(object sender, EventArgs e);

    public static class BrariVikRequests
    {
        public static event UpdateUserSignalsEventHandler UpdateUserSignalsEvent;

        public static void UpdateUserSignalsRequest(object sender)
        {
            // Raising with no subscribers does nothing.
            if (UpdateUserSignalsEvent != null)
            {
                UpdateUserSignalsEvent(sender, new EventArgs());
            }
        }
    }
}
