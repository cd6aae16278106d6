using System;

namespace ReaderExpoCore.Source.Hotkey
{
    /// <summary>
    /// Modifiers held with a key.
    /// </summary>
    [Flags]
    public enum KeyModifier
    {
    }
}
