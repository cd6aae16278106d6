namespace ReaderExpoCore.Source.Reader
{
    /// <summary>
    /// The reader status ReaderManager reports to the interface.
    /// </summary>
    public enum ReaderState
    {
        Shutdown,
        Initialising,
        Enabled,
        Disabled,
        Asleep,
        ReadingData,
        Error,
        Suspended
    }

    /// <summary>
    /// Which read data ReaderManager writes to the save folder.
    /// </summary>
    public enum SaveImages
    {
        SaveNone,
        SaveLast,
        SaveAll
    }

    /// <summary>
    /// The format saved images are written in.
    /// </summary>
    public enum ImageEncoding
    {
        PNG,
        JPEG
    }
}
