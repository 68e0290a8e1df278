/*
 * Names the two classes an input or output can have.
 */
namespace Fenlelio.LogicProjectFile
{
    public enum eInputOutputClass
    {
        device,
        user
    }
}
