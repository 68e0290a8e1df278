/*
 * Declares a single read-write integer setting, InstOpTimeMs, that implementers both get and set.
 */
namespace CurveEditor
{
    internal interface ICurveInstOpTimeSettings
    {
        int InstOpTimeMs { get; set; }
    }
}
