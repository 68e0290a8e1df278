/*
 * Callback signature that receives a single log message as a string.
 */
namespace Fenlelio.LanguageFile
{
    public delegate void DelegateWriteLog(string message);
}
