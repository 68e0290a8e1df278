/*
 * Holds four separate save-outcome flags, each false until set, that nothing keeps consistent.
 */
namespace RLExpress
{
    public class BrarivikExpressSaveState
    {
        public bool SaveWasRequired = false;
        public bool SaveAttempted = false;
        public bool SaveSucceeded = false;
        public bool SaveCanceledByUser = false;       
    }
}
