/*
 * Declares the operate and reset grading values as read-write doubles, which implementers both get
 * and set.
 */
namespace CurveEditor
{
    internal interface ICurveGradingSettings
    {
        double OperateGradingMs { get; set; }

        double ResetGradingMs { get; set; }
    }
}
