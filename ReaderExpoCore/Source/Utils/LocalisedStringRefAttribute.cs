/*
 * Defines three attributes, each holding one value fixed by its constructor: a localised string
 * reference, a Type to instantiate and an on-by-default flag. With no AttributeUsage, each may
 * mark any target, once per target. BuildPanels reads the first two from enum fields.
 */
using System;

namespace ReaderExpoCore.Source.Utils
{
    public class LocalisedStringRefAttribute : Attribute
    {
        private readonly string prString;

        public LocalisedStringRefAttribute(string aString)
        {
            prString = aString;
        }

        public string LocalisedStringRef
        {
            get { return prString; }
        }
    }

    public class InstanceDataAttribute : Attribute
    {
        private readonly Type prInstance;

        public InstanceDataAttribute(Type aInstance)
        {
            prInstance = aInstance;
        }

        public Type InstanceData
        {
            get { return prInstance; }
        }
    }

    public class OnByDefaultAttribute : Attribute
    {
        private readonly bool prOnByDefault;

        public OnByDefaultAttribute(bool aOnByDefault)
        {
            prOnByDefault = aOnByDefault;
        }

        public bool OnByDefault
        {
            get { return prOnByDefault; }
        }
    }
}
