namespace Fenlelio.BrariVik.Compiler
{
    /// <summary>
    /// Controls the type of compiler messaege (error, warning, info)
    /// </summary>
    public enum eCompilerMessageType { Error, Warning, Info }
}
