/*
 * Tags a dialogue enum value with the fixed value 0xFFFF passed to EnumContainer.
 */
using System;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.FloatingDialogue {
    public class DialogueIDContainer : EnumContainer {
        public DialogueIDContainer(Type aEnumType, Enum aValue) : base(0xFFFF, aEnumType, aValue) { }
    }
}
