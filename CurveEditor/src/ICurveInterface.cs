using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// Interface for files that are capable of providing templates
    /// </summary>
    public interface ICurveTemplateProvider
    {
        /// <summary>
        /// The collection of templates
        /// </summary>
        List<ICurveTemplate> CurveTemplates { get; }
    }

    /// <summary>
    /// Handler for notifications that the curve points require updating
    /// </summary>
    /// <param name="sender">The object raising the event</param>
    /// <param name="e">The event arguments</param>
    public delegate void CurvePointsRequireUpdateEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Defines an interface for manipulating curves
    /// </summary>
    public interface ICurveEditorMode
    {
        /// <summary>
        /// Get the name of the curve mode
        /// </summary>
        string ModeName { get; }

        /// <summary>
        /// Get the display name of the mode, for example, for a current curve this would simply be 'Curve'.
        /// </summary>
        string ModeDisplayName { get; }

        /// <summary>
        /// Get a brief (3 line max) description of what the create new option will do (a current curve for example)
        /// </summary>
        string ModeCreateNewDescription { get; }

        /// <summary>
        /// Get the export file extension (.I_CRV or .V_CRV)
        /// </summary>
        string ExportExtension { get; }

        /// <summary>
        /// Get whether the operate part of a curve can be edited at runtime
        /// </summary>
        bool AllowOperateCurve { get; }

        /// <summary>
        /// Get whether the reset part of a curve can be edited at runtime
        /// </summary>
        bool AllowResetCurve { get; }

        /// <summary>
        /// The maximum operate level
        /// </summary>
        double MaxOperateLevel { get; }

        /// <summary>
        /// The minimum operation time
        /// </summary>
        double MinOperateTimeSeconds { get; }

        /// <summary>
        /// The minimum operation time for the reset curve
        /// </summary>
        double MinResetTimeSeconds { get; }

        /// <summary>
        /// If the curve editor is subscribed to CurvePointsRequireUpdateEvent, the event will be invoked whenever the curve points of the mode require updating, that is, after settings have changed that should affect the curve points.
        /// </summary>
        event CurvePointsRequireUpdateEventHandler CurvePointsRequireUpdateEvent;

        /// <summary>
        /// When CurvePointsRequireUpdateEvent is provided for fire, this variable is true. When false, events will not be fired with curve settings are updated.
        /// </summary>
        bool CurvePointsRequireUpdateEventEnabled { get; set; }

        /// <summary>
        /// Get the file provider for templates
        /// </summary>
        ICurveTemplateProvider TemplateProvider { get; }

        /// <summary>
        /// Get the CurveFileHandlerCollection which handles extra files associated with Cyteno manager.
        /// </summary>
        CurveFileHandlerCollection FileHandlers { get; }

        /// <summary>
        /// Get the curve settings of the mode
        /// </summary>
        UserControl CurveSettings { get; }

        /// <summary>
        /// Returns whether the curve settings are valid
        /// </summary>
        bool ValidCurveSettings { get; }

        /// <summary>
        /// The curve that is currently being used by the mode, this contains operate and reset point collections. Change this to change the active curve of the mode.
        /// </summary>
        Curve ActiveCurve { get; set; }

        /// <summary>
        /// Clear the curve settings to default
        /// </summary>
        void ClearCurveSettings();

        /// <summary>
        /// Apply the settings in a points curve to the curve settings
        /// </summary>
        /// <param name="PointsCurve">The curve containing the settings to apply</param>
        void ApplySettingsToMode(CurveFromPointsFile PointsCurve);

        /// <summary>
        /// Apply the curve settings to a points curve
        /// </summary>
        /// <param name="PointsCurve">The curve to apply the settings</param>
        void ApplySettingsToCurve(CurveFromPointsFile PointsCurve);

        /// <summary>
        /// Removes the curve settings from a point in the operate curve
        /// </summary>
        /// <param name="Y">The input</param>
        /// <returns>The shifted point</returns>
        double RemoveSettingsFromOperatePoint(double Y);

        /// <summary>
        /// Removes the curve settings from a point in the reset curve
        /// </summary>
        /// <param name="Y">The input</param>
        /// <returns>The shifted point</returns>
        double RemoveSettingsFromResetPoint(double Y);

        /// <summary>
        /// Applies the settings to a point in the operate curve
        /// </summary>
        /// <param name="Y">The input</param>
        /// <returns>The shifted point</returns>
        double ApplySettingsToOperatePoint(double Y);

        /// <summary>
        /// Applies the settings to a point in the reset curve
        /// </summary>
        /// <param name="Y">The input</param>
        /// <returns>The shifted point</returns>
        double ApplySettingsToResetPoint(double Y);

        /// <summary>
        /// Export a curve to a file stream writer. It is up to the caller to close the stream after the operation has completed.
        /// </summary>
        /// <param name="PointsCurve">The source points file for the curve</param>
        /// <param name="CurveStream">The StreamWriter to write the curve file to</param>
        /// <param name="Filename">The filename (without path) of the file (for internal reference only)</param>
        bool ExportCurve(CurveFromPointsFile PointsCurve, StreamWriter CurveStream, string Filename);

        /// <summary>
        ///  Returns whether a curve needs to be exported (generated) again. For example, if the curve or settings have not changed since
        /// the last export, this method will return false.
        /// </summary>
        /// <param name="PointsCurve">The curve from points (points file)</param>
        /// <param name="FilePath">The export file to check against</param>
        bool ExportIsRequired(CurveFromPointsFile PointsCurve, string FilePath);

        /// <summary>
        /// Return an exact copy of this mode, note that modes should not be cloned incorrectly, i.e., a CurrentMode can only be converted to a VoltageMode.
        /// </summary>
        /// <param name="Settings">Whether to clone the settings</param>
        ICurveEditorMode CloneMode(bool Settings);
    }

    /// <summary>
    /// Interface for objects that generate a series of ICurvePoints that describe points on a curve
    /// </summary>
    public interface ICurvePointsGenerator
    {
        /// <summary>
        /// Get curve points from a given start to end point
        /// </summary>
        /// <param name="Start">Start point</param>
        /// <param name="End">End point</param>
        /// <param name="Step">The increment size of the curve generation algorithm</param>
        /// <returns>ICurvePointList of points starting from start to end</returns>
        PointList GetCurvePoints(double Start, double End, double Step);

        /// <summary>
        /// Get reset curve points from a given start to end point
        /// </summary>
        /// <param name="Start">Start point</param>
        /// <param name="End">End point</param>
        /// <param name="Step">The increment size of the curve generation algorithm</param>
        /// <returns>ICurvePointList of points starting from start to end</returns>
        PointList GetCurveResetPoints(double Start, double End, double Step);
    }

    /// <summary>
    /// Describes a curve equation that can provide points about itself
    /// </summary>
    public interface ICurveEquation : ICurvePointsGenerator
    {
        /// <summary>
        /// Get the name of the equation
        /// </summary>
        string EquationName { get; }

        /// <summary>
        /// Get time from setting (response time for given current or voltage depending on the type of curve)
        /// </summary>
        /// <param name="Setting">Setting</param>
        /// <returns>Time</returns>
        double GetEquationTimeFromSetting(double Setting);

        /// <summary>
        /// Get the reset time from a given setting
        /// </summary>
        /// <param name="Setting">Setting</param>
        /// <returns>Time</returns>
        double GetEquationResetTimeFromSetting(double Setting);
    }
}
