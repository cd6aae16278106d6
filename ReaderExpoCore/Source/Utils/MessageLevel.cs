namespace ReaderExpoCore.Source.Utils
{
    /// <summary>
    /// Severity of a message, lowest first; LogManager compares levels by their value.
    /// </summary>
    public enum MessageLevel
    {
        Information,
        Warning,
        MinorError,
        SeriousError
    }
}
