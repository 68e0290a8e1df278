/*
 * Event arguments that let a handler hand back a requested object; RequestedObject stays null
 * until a handler sets it.
 */
using System;

namespace Fenlelio.BrariVik.Global
{
    public delegate void ObjectRequestEventHandler(object sender, ObjectRequestArgs e);

    public class ObjectRequestArgs:EventArgs
    {
        private object m_RequestedObject;

        public object RequestedObject
        {
            get { return m_RequestedObject; }
            set { m_RequestedObject = value; }
        }
    }
}
