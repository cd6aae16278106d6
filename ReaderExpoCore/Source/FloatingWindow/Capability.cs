using System;

namespace ReaderExpoCore.Source.FloatingWindow
{
    /// <summary>
    /// What a floating window can do.
    /// </summary>
    [Flags]
    public enum Capability
    {
        None = 0,
        Resizable = 1,
        ShowSubCaption = 2,
        Disabled = 4
    }

    /// <summary>
    /// The edge or corner a resize drag moves.
    /// </summary>
    public enum Direction
    {
        N,
        S,
        E,
        W,
        SE,
        SW
    }

    /// <summary>
    /// Where a floating window is kept in the z-order of its container.
    /// </summary>
    public enum ZOrderPriority
    {
        Normal
    }
}
