/*
 * Mutable error report of level, message and optional extra data; does not derive from EventArgs.
 */
namespace ReaderExpoCore.Source.Utils
{
    public class ErrorEventArgs
    {
        public MessageLevel MessageLevel { get; set; }
        public string ErrorMessage { get; set; }
        public object ExtraData { get; set; }

        public ErrorEventArgs() { }
    }
}
