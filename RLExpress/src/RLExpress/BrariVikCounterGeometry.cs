/*
 * Counter geometry with no code of its own: the shared base gives the first input the label "C"
 * because the object it draws is a counter.
 */
using System.Drawing;
using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;

namespace RLExpress
{
    class BrariVikCounterGeometry : BrariVikCounterLatchGeometry
    {

        #region CONTRUCTOR AND INITIALISATION

        public BrariVikCounterGeometry(ProjectFileLogicCounter ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
            : base(ObjectToDraw, GraphicsContext, FullObject)
        {
        }

        #endregion

    }
}
