/*
 * Holds the state of one curve that is open in the editor: where it came from (a user file, a
 * template, an equation or unknown), its file and display names, and whether it has an operate
 * curve, a reset curve or both. An operate curve has the coefficients A, B and P, and a reset
 * curve has R and T. Each curve also has a point list. The SetCurveSourceAs methods record the
 * origin, and the equation setters store the coefficients and mark the matching curve as present.
 * CopyDetailsFromCurve duplicates the descriptive state of another instance, and Clear returns
 * this one to its empty state.
 */
using System;
using System.Windows.Forms;

using GraphControl;


namespace CurveEditor
{
    public class OpenCurveClass
    {
	    /// <summary>
	    /// UNKNOWN is the value that Clear restores. Each of the other three values is set by its
	    /// own SetCurveSourceAs method.
	    /// </summary>
	    public enum FileSource { UNKNOWN, USER_FILE, TEMPLATE_FILE, EQUATION };

        bool CurveLoaded;
        FileSource _fileSource;

        /// <summary>
        /// Only the equation setters set these to true; only Clear or the public property setters
        /// set them back to false.
        /// </summary>
        bool OperateCurvePresent;
        bool ResetCurvePresent;
        
        /// <summary>
        /// Has no public accessor, so only CopyDetailsFromCurve and Clear read or write it.
        /// </summary>
        bool ResetCurveLoadedOK;
        

        /// <summary>
        /// Public code can only read these, so they change only through the two equation setters or
        /// CopyDetailsFromCurve.
        /// </summary>
        double EquationAValue;
        double EquationBValue;
        double EquationPValue;
        double EquationRValue;
        double EquationTValue;
        public double EquationA
        {
            get { return EquationAValue; }
        }
        public double EquationB
        {
            get { return EquationBValue; }
        }
        public double EquationP
        {
            get { return EquationPValue; }
        }

        public double EquationR
        {
            get { return EquationRValue; }
        }
        public double EquationT
        {
            get { return EquationTValue; }
        }
        public bool ContainsOperateCurve
        {
            get { return OperateCurvePresent; }
            set { OperateCurvePresent = value; }
        }
        public bool ContainsResetCurve
        {
            get { return ResetCurvePresent; }
            set { ResetCurvePresent = value; }
        }
        public FileSource Source
        {
            get { return _fileSource; }
            set { _fileSource = value; }
        }
        public PointList OperateCurvePoints
        {
            get { return OperateCurvePointsList; }
            set { OperateCurvePointsList = value; }
        }
        public PointList ResetCurvePoints
        {
            get { return ResetCurvePointsList; }
            set { ResetCurvePointsList = value; }
        }
        public string FileName
        {
            get { return Filename; }
            set { Filename = value; }
        }
        public string DisplayName
        {
            get { return CurveDisplayName; }
            set { CurveDisplayName = value;}
        }
        public bool CurveLoadedOK
        {
            get { return CurveLoaded; }
            set { CurveLoaded = value; }
        } 
        string Filename = "";

        string CurveDisplayName = "";
        
        /// <summary>
        /// Clear empties these lists in place rather than replacing them, so a caller holding one
        /// of these references sees it become empty.
        /// </summary>
        PointList OperateCurvePointsList = new PointList();
        PointList ResetCurvePointsList = new PointList();

        public FilePropertiesClass FileProperties = new FilePropertiesClass();

        public OpenCurveClass()
        {
        }
        /// <summary>
        /// Source is left unchanged, so the curve's recorded origin may still name a file after
        /// this call.
        /// </summary>
        public void SetOperateCurveEquationParameters(double EquationA, double EquationB, double EquationP)
        {
            EquationAValue = EquationA;
            EquationBValue = EquationB;
            EquationPValue = EquationP;

            ContainsOperateCurve = true;
        }
        /// <summary>
        /// Like the operate setter, this marks only the reset curve as present and does not touch
        /// Source.
        /// </summary>
        public void SetResetCurveEquationParameters(double EquationR, double EquationT)
        {
            EquationRValue = EquationR;
            EquationTValue = EquationT;

            ContainsResetCurve = true;
        }

      /// <summary>
      /// Set CurveFile from a user file
      /// </summary>
      /// <param name="UserFilename"></param>
        public void SetCurveSourceAsFile(String UserFilename)
        {
            _fileSource = FileSource.USER_FILE;
            Filename = UserFilename;
        }

      /// <summary>
      /// Set curve file from a template.
      /// </summary>
      /// <param name="TemplateFilename"></param>
        public void SetCurveSourceAsTemplate(String TemplateFilename)
        {
            _fileSource = FileSource.TEMPLATE_FILE;
            Filename = TemplateFilename;
        }

        /// <summary>
        /// Indicate to operator that curve has been entered from the panel.
        /// </summary>
        public void SetCurveSourceAsEquation()
        {
            _fileSource = FileSource.EQUATION;
            // An equation-entered curve has no backing file, so any earlier file name is dropped.
            Filename = "";
        }

      /// <summary>
      /// Sets this object details from a copy.
      /// </summary>
      /// <param name="Copy"></param>
        public void CopyDetailsFromCurve(OpenCurveClass Copy)
        {
            // The two point lists and FileProperties are not copied, so this object keeps its own
            // previous points and properties.
            this._fileSource = Copy._fileSource;

            this.FileName = Copy.FileName;
            this.DisplayName = Copy.DisplayName;

            this.OperateCurvePresent = Copy.OperateCurvePresent;
            this.ResetCurvePresent = Copy.ResetCurvePresent;

            this.EquationAValue = Copy.EquationA;
            this.EquationBValue = Copy.EquationB;
            this.EquationPValue = Copy.EquationP;

            this.EquationRValue = Copy.EquationR;
            this.EquationTValue = Copy.EquationT;

            this.CurveLoaded = Copy.CurveLoadedOK;
            this.ResetCurveLoadedOK = Copy.ResetCurveLoadedOK;
        }

      /// <summary>
      /// Sets this object to default state.
      /// </summary>
        public void Clear()
        {
            // The five equation coefficients are not reset and keep their last values, although
            // both presence flags become false.
            _fileSource = FileSource.UNKNOWN;
            FileName    = "";
            this.CurveDisplayName = "";
            OperateCurvePresent = false;
            CurveLoaded = false;
            this.OperateCurvePoints.Clear();
            ResetCurveLoadedOK = false;
            ResetCurvePresent = false;
            ResetCurvePoints.Clear();
            FileProperties.Clear();
        }
    }
}
