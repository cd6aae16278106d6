using System.Collections.Generic;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.FloatingPanel
{
    /// <summary>
    /// Small wrapper class pairing a feature with the parameters
    /// it should have active.
    /// </summary>
    public class FeatureParamPair
    {
        private EnumContainer prFeatureID;
        private List<EnumContainer> prActiveParams;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="aFeatureID"> The ID of the feature. </param>
        /// <param name="aActiveParams"> The parameters the feature should currently contain. </param>
        public FeatureParamPair(EnumContainer aFeatureID,
                                         EnumContainer[] aActiveParams)
        {
            prFeatureID = aFeatureID;
            // The params array is copied, so later changes to the caller's array do not reach this
            // pair. A null array throws here.
            prActiveParams = new List<EnumContainer>(aActiveParams);
        }

        /// <summary>
        /// The enumcontainer representing the feature.
        /// </summary>
        public EnumContainer FeatureID
        {
            get { return prFeatureID; }
        }

        /// <summary>
        /// The parameters the Feature is supposed to have active.
        /// </summary>
        public List<EnumContainer> ActiveParams
        {
            get { return prActiveParams; }
        }
    }
}
