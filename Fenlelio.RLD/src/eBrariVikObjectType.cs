/*
 * Diagram object kinds, numbered from zero in declaration order.
 */
namespace Fenlelio.RLD
{
    public enum eBrariVikObjectType
    {
        And,
        Or,
        Xor,
        Not,
        Input,
        Output,
        PDTimer,
        Latch,
        Counter,
        Label
    }
}
