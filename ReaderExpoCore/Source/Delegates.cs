using System.Windows.Forms;
using TORRADOR.Readers.FullPage;
using ReaderExpoCore.Source.Interface;

namespace ReaderExpoCore.Source.Delegates
{
    /// <summary> Receives the tasks (reader status, reader events, read progress) the core hands to the interface. </summary>
    public delegate void InterfaceCallback(InterfaceEventArgs aEventArgs);
}

namespace ReaderExpoCore.Source.Feature
{
    /// <summary> Receives the reader data a feature passes on. </summary>
    public delegate void DataEventCallback(ReaderExpoCore.Source.Reader.ReaderData aData);
}

namespace ReaderExpoCore.Source.Hotkey
{
    /// <summary> Called with the key combination that was pressed. </summary>
    public delegate void HotkeyCallback(Keys aKey);
}

namespace ReaderExpoCore.Source.Reader
{
    /// <summary> Edits the reader settings before they are sent to the reader. </summary>
    public delegate void SettingsChangeCallback(ref ReaderSettings aSettings);
}

namespace ReaderExpoCore.Source.Utils
{
    /// <summary> Receives the errors the ErrorManager fires. </summary>
    public delegate void ErrorEventHandler(ErrorEventArgs aErrorEventArgs);
}
