/*
 * Holds a scheme file's version number and its schemes in serialisable form. The list constructor
 * converts each Scheme through SerialisableScheme.BuildSerialisableScheme, keeping the list order.
 * The parameterless constructor starts with a default version and an empty list, ready to be
 * filled through the public read-write properties.
 */
using System;
using System.Collections.Generic;

namespace ReaderExpoCore.Source.Scheme.Serialiser
{
    [Serializable]
    public sealed class SchemeContainer
    {
        private VersionNumber prFileVersion;
        private List<SerialisableScheme> prSerialisableSchemes;

        public SchemeContainer(List<Scheme> aSchemes, VersionNumber aSchemeFileVersion)
        {
            prSerialisableSchemes = new List<SerialisableScheme>();

            prFileVersion = aSchemeFileVersion;

            foreach (Scheme lScheme in aSchemes)
            {
                prSerialisableSchemes.Add(SerialisableScheme.BuildSerialisableScheme(lScheme));
            }
        }

        public SchemeContainer()
        {
            prFileVersion = new VersionNumber();
            prSerialisableSchemes = new System.Collections.Generic.List<SerialisableScheme>();
        }

        public VersionNumber FileVersion
        {
            get { return prFileVersion; }
            set { prFileVersion = value; }
        }

        public List<SerialisableScheme> SerialisableSchemes
        {
            get { return prSerialisableSchemes; }
            set { prSerialisableSchemes = value; }
        }
    }
}
