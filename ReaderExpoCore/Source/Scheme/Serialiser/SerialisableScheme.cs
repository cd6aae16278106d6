using System;
using System.Collections.Generic;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.Scheme.Serialiser
{
    /// <summary>
    /// A wrapper object to easily allow serialisation of scheme objects. Member names
    /// are those of Scheme but with the pu prefix to indicate they are puplic. The Serialisable
    /// objects are also generally public to allow serialisation/deserialisation.
    /// </summary>
    public struct SerialisableScheme
    {
        /// <summary>
        /// The name of the scheme.
        /// </summary>
        public String puName;
        /// <summary>
        /// The description for the scheme.
        /// </summary>
        public String puDescription;
        /// <summary>
        /// The details of any panels associated with the scheme
        /// </summary>
        public SerialisablePanelDetails[] puPanelDetails;
        /// <summary>
        /// The Hotkey associated with this scheme. Neccessary to identify
        /// it from UIs etc.
        /// </summary>
        public SerialisableKey puHotkey;
        /// <summary>
        /// A list of feature parameters that are active with this scheme.
        /// </summary>
        public SerialisableEnumContainer[] puFeatureParams;
        /// <summary>
        /// The features that are to be run with this scheme.
        /// </summary>
        public String[] puActivePlugins;

        public SerialisableScheme(String aName, String aDescription,
                                  SerialisablePanelDetails[] aPanelDetails, SerialisableKey aKey,
                                  SerialisableEnumContainer[] aFeatureParams,
                                  String[] aActivePlugins)
        {
            puName = aName;
            puDescription = aDescription;
            puPanelDetails = aPanelDetails;
            puHotkey = aKey;
            puFeatureParams = aFeatureParams;
            puActivePlugins = aActivePlugins;
        }

        /// <summary>
        /// Builds a serialisable scheme from the scheme object.
        /// </summary>
        /// <param name="aScheme"> The scheme object to form of. </param>
        public static SerialisableScheme BuildSerialisableScheme(Scheme aScheme)
        {
            // Convert the active params to serialisable containers
            List<EnumContainer> lParams = aScheme.FeatureParams.GetActiveParams();

            // Only active params are written, so inactive ones are dropped on save.
            SerialisableEnumContainer[] lParams2 = new SerialisableEnumContainer[lParams.Count];
            for (int i = 0; i < lParams.Count; i++)
                lParams2[i] = SerialisableEnumContainer.BuildSerialisableEnumContainer( lParams[i] );

            // Assemple the panel details as an array
            SerialisablePanelDetails[] lDetails = new SerialisablePanelDetails[aScheme.PanelDetails.Count];
            for (int i = 0; i < aScheme.PanelDetails.Count; i++)
                lDetails[i] = SerialisablePanelDetails.BuildSerialisablePanelDetails( aScheme.PanelDetails[i] );

            // Return Serialisable object
            return new SerialisableScheme(aScheme.Name, aScheme.Description,
                                          lDetails, SerialisableKey.BuildSerialisableKey(aScheme.Hotkey),
                                          lParams2, aScheme.ActivePlugins.ToArray());
        }

        /// <summary>
        /// Builds a scheme from a serialisable scheme object.
        /// </summary>
        /// <param name="aSerialisableScheme"> The scheme to build from. </param>
        public static Scheme BuildScheme(SerialisableScheme aSerialisableScheme)
        {
            // Retrieve the distinct parameters
            List<EnumContainer> lParams = new List<EnumContainer>();
            if (aSerialisableScheme.puFeatureParams != null)
            {
                for (int i = 0; i < aSerialisableScheme.puFeatureParams.Length; i++)
                {
                    EnumContainer lParam = SerialisableEnumContainer.BuildEnumContainer(aSerialisableScheme.puFeatureParams[i]);
                    
                    // Duplicate params in the file are removed here, and the first occurrence
                    // keeps its order.
                    if (!lParams.Contains(lParam))
                        lParams.Add(lParam);
                }
            }

            // Get the list of plugins that should run with this scheme
            List<String> lPlugins = new List<string>();
            // Missing params or plugins arrays become empty lists. A missing puPanelDetails is not
            // handled this way and throws below, which LoadSchemeFile reports.
            if(aSerialisableScheme.puActivePlugins != null)
                lPlugins.AddRange( aSerialisableScheme.puActivePlugins );

            // Retrieve panel details
            List<PanelDetails> lPanelDetails = new List<PanelDetails>();
            foreach (SerialisablePanelDetails spd in aSerialisableScheme.puPanelDetails)
                lPanelDetails.Add( SerialisablePanelDetails.BuildPanelDetails( spd ) );

            // Create and return scheme
            return new Scheme(aSerialisableScheme.puName, aSerialisableScheme.puDescription,
                              lPanelDetails,
                              SerialisableKey.BuildKey(aSerialisableScheme.puHotkey),
                              lParams, lPlugins,
                              false );
        }
    }
}
