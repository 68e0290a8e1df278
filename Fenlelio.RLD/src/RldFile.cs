/*
 * Holds a diagram as a list of objects, a list of connections and one property block, and turns
 * them back into text. They are filled either by the parsing constructor or by Add and Clear
 * afterwards. Saving writes a fixed version line, the properties' save string, a blank line, then
 * one line per object and then one line per connection, each in list order.
 */
using System.Collections.Generic;

namespace Fenlelio.RLD
{
    public class RldFile
    {
        //# Variables
        private List<RldObject> m_ObjectList = new List<RldObject>();
        private List<RldConnection> m_ConnectionList = new List<RldConnection>();
        private RldProperties m_Properties = new RldProperties();

        //# Properties
        #region Properties
        public RldObject[] Objects
        {
            get
            {
                // Each read builds a new array, so changing the returned array does not add or
                // remove entries; use Add and Clear for that.
                return m_ObjectList.ToArray();
            }
        }
        public RldConnection[] Connections
        {
            get
            {
                return m_ConnectionList.ToArray();
            }
        }
        public RldProperties Properties
        {
            get
            {
                return m_Properties;
            }
            set
            {
                m_Properties = value;
            }
        }


        public string SaveString
        {
            get
            {
                return CreateSaveString(false);
            }
        }
        public string SaveStringUpdatedTimestamps
        {
            get
            {
                return CreateSaveString(true);
            }
        }
        #endregion


        #region Constructors
        public RldFile()
        {
        }

        public RldFile(string FileContents)
        {
            // The three fields are passed by ref, so the parser may replace the lists and
            // properties rather than only filling them.
            RldParse.ReadDiagramFromFileContents(FileContents, ref m_Properties, ref m_ObjectList, ref m_ConnectionList);
        }
        #endregion


        //# General Functions
        #region Functions
        public void Clear(bool ClearObjects, bool ClearConnections)
        {
            // The two flags act independently; Clear(false, false) does nothing, and the
            // properties are never cleared here.
            if (ClearObjects)
            {
                m_ObjectList.Clear();
            }            
            if (ClearConnections)
            {
                m_ConnectionList.Clear();
            }
        }

        public void Add(RldObject NewObject)
        {
            m_ObjectList.Add(NewObject);
        }

        public void Add(RldConnection NewConnection)
        {
            m_ConnectionList.Add(NewConnection);
        }
        #endregion


        #region Private routines
        private string CreateSaveString(bool UpdateTimeStamps)
        {
            string Result = "";

            Result = "V=3\r\n";
            // The flag only chooses which properties string is written; objects and connections
            // are saved the same way either way.
            Result += (UpdateTimeStamps ? m_Properties.SaveStringUpdatedTimestamps : m_Properties.SaveString) + "\r\n\r\n";

            foreach (RldObject CurObject in m_ObjectList)
            {
                Result += CurObject.SaveString + "\r\n";
            }

            foreach (RldConnection CurConnection in m_ConnectionList)
            {
                Result += CurConnection.SaveString + "\r\n";
            }

            return Result;
        }

        #endregion
    }
}
