/*
 * Enumerates running modes with fixed integer values, each tagged with a display label through
 * DescriptionAttribute.
 */
using System.ComponentModel;
using System.Management;

namespace Fenlelio.Comms.Utils
{
    public enum RelayRunningMode
    {
        [Description("Software Mode")]
        eApplicationSoftwareMode =0,
        [Description("Hardware Test Mode")]
        eHWTMode = 1,
        [Description("Unknown Mode")]
        eUnknownOperatingMode = 2
    }
}
