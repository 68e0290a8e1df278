/*
 * Lets a node report whether it may be deleted, renamed or moved.
 */
namespace SolmeRen
{
    internal interface ISolmeRenNode
    {
        bool CanBeDeleted { get; }
        bool CanBeRenamed { get; }
        bool CanBeMoved { get; }
    }
}
