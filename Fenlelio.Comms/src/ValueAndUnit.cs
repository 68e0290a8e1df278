/*
 * Pairs a value-type quantity with its unit text.
 */
namespace Fenlelio.Comms {
    public struct ValueAndUnit<T> where T : struct {
        public T Value;
        public string Unit;
    }
}
