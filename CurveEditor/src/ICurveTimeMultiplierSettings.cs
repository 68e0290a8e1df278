/*
 * Declares one read-write double setting, the operate time multiplier, that implementers both get
 * and set.
 */
namespace CurveEditor
{
    internal interface ICurveTimeMultiplierSettings
    {
        double OperateTimeMultiplier
        {
            get;
            set;
        }
    }
}
