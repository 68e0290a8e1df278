/*
 * Latch geometry with no code of its own: the shared base gives the first input the label "S"
 * because the object it draws is a latch.
 */
using System.Drawing;
using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;

namespace RLExpress
{
    class BrariVikLatchGeometry : BrariVikCounterLatchGeometry
    {

        #region CONTRUCTOR AND INITIALISATION

        public BrariVikLatchGeometry(ProjectFileLogicLatch ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
            : base(ObjectToDraw, GraphicsContext, FullObject)
        {
        }

        #endregion

    }
}
