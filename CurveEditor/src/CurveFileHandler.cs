/*
 * Maps file extensions to a reader delegate and the editor mode that owns it, so a caller can pick
 * how to open a curve file from its path alone. The collection keeps handlers in insertion order,
 * and GetHandlerForFile returns the first whose extension matches, or null.
 */
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace CurveEditor
{
    public class CurveFileHandlerCollection : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            return m_Handlers.GetEnumerator();
        }

        /// <summary>
        /// Compares the extension as Path.GetExtension returns it, dot included. For example,
        /// "a.therm_crv" yields ".therm_crv", which matches a handler registered as ".THERM_CRV"
        /// because the comparison ignores case. If two handlers share an extension, the earlier one
        /// wins. A path with no match, or one that makes GetExtension throw, gives null.
        /// </summary>
        public CurveFileHandler GetHandlerForFile(string FilePath)
        {
            CurveFileHandler theHandler = null;
            try
            {
                string ext = Path.GetExtension(FilePath);
                foreach (CurveFileHandler handler in m_Handlers)
                {
                    if (string.Compare(ext, handler.Extension, true) == 0)
                    {
                        theHandler = handler;
                        break;
                    }
                }
            }
            catch
            {
                // just return null at the moment
            }
            return theHandler;
        }

        public void AddHandler(CurveFileHandler Handler)
        {
            m_Handlers.Add(Handler);
        }

        public void AddHandler(CurveFileHandlerCollection Handlers)
        {
            // Copies the other collection's handler references into this list. The handler objects
            // are shared between the two collections, not duplicated.
            m_Handlers.AddRange(Handlers.m_Handlers);
        }

        private List<CurveFileHandler> m_Handlers = new List<CurveFileHandler>();
    }

    public class CurveFileHandler
    {
        public CurveFileHandler(string Extension, string Description, ReadCurveHandler ReadCurve, ICurveEditorMode Mode)
        {
            m_Extension = Extension;
            m_Description = Description;
            m_ReadCurve = ReadCurve;
            m_Mode = Mode;
        }

        public string Extension
        {
            get { return m_Extension; }
        }

        public string Description
        {
            get { return m_Description; }
        }

        public ReadCurveHandler ReadCurve
        {
            get { return m_ReadCurve; }
        }

        public ICurveEditorMode Mode
        {
            get { return m_Mode; }
        }

        public delegate CurveFromFile ReadCurveHandler(string FilePath);

        private string m_Extension;

        private string m_Description;

        private ReadCurveHandler m_ReadCurve;

        private ICurveEditorMode m_Mode;
    }
}
