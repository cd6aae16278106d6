namespace ReaderExpoCore.Source.Interface
{
    /// <summary>
    /// What an InterfaceEventArgs carries: a public ReaderState, an SDK EventCode or the read progress.
    /// </summary>
    public enum TaskType
    {
        ReaderStatus,
        ReaderEvent,
        ReadProgress
    }
}
