/*
 * Stores an EnumContainer as three public fields (its type string, value name and integer value)
 * so it can be serialised as a plain struct. BuildSerialisableEnumContainer copies the three
 * values out, and BuildEnumContainer passes them to a new EnumContainer. A round trip therefore
 * yields a new object holding the same three values.
 */
using System;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.Scheme.Serialiser
{
    [Serializable]
    public struct SerialisableEnumContainer
    {
        public string puEnumTypeString;
        public string puEnumValue;
        public int puIntegerValue;

        public SerialisableEnumContainer(string aEnumTypeString, string aEnumValue, int aIntegerValue)
        {
            puEnumTypeString = aEnumTypeString;
            puEnumValue = aEnumValue;
            puIntegerValue = aIntegerValue;
        }

        public static SerialisableEnumContainer BuildSerialisableEnumContainer(EnumContainer aEnumContainer)
        {
            return new SerialisableEnumContainer(aEnumContainer.EnumTypeString, aEnumContainer.EnumValue, aEnumContainer.IntegerValue);
        }

        public static EnumContainer BuildEnumContainer(SerialisableEnumContainer aSerialisableEnumContainer)
        {
            return new EnumContainer(aSerialisableEnumContainer.puEnumTypeString, aSerialisableEnumContainer.puEnumValue, aSerialisableEnumContainer.puIntegerValue);
        }

    }
}
