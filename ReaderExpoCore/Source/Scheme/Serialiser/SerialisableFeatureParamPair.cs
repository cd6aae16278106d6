/*
 * Converts a FeatureParamPair into a struct of public fields that XmlSerializer can write: the
 * feature ID plus its active parameters, each turned into a SerialisableEnumContainer.
 */
using ReaderExpoCore.Source.FloatingPanel;
using ReaderExpoCore.Source.Feature;
using ReaderExpoCore.Source.Utils;

using System.Xml.Serialization;

namespace ReaderExpoCore.Source.Scheme.Serialiser
{
	public struct SerialisableFeatureParamPair
	{
		public SerialisableFeatureParamPair(SerialisableEnumContainer aFeatureID,
			SerialisableEnumContainer[] aActiveParams)
		{
			prFeatureID = aFeatureID;
			prActiveParams = aActiveParams;
		}

		/// <summary>
		/// These are public fields rather than properties so XmlSerializer writes them, using the
		/// field names as element names by default.
		/// </summary>
		public SerialisableEnumContainer prFeatureID;
		public SerialisableEnumContainer[] prActiveParams;

		public static SerialisableFeatureParamPair BuildSerialisableFeatureParamPair(FeatureParamPair aFeatureParamPair)
		{
			SerialisableEnumContainer lFeatureID = SerialisableEnumContainer.BuildSerialisableEnumContainer(aFeatureParamPair.FeatureID);

			// Sized from ActiveParams.Count, so an empty list gives an empty array; the ref local
			// writes each converted value straight into its slot, keeping the original order.
			SerialisableEnumContainer[] lActiveParams = new SerialisableEnumContainer[aFeatureParamPair.ActiveParams.Count];
			for (int i = 0; i < lActiveParams.Length; i++)
			{
				ref SerialisableEnumContainer lParam = ref lActiveParams[i];
				lParam = SerialisableEnumContainer.BuildSerialisableEnumContainer(aFeatureParamPair.ActiveParams[i]);
			}

			return new SerialisableFeatureParamPair(lFeatureID, lActiveParams);
		}
	}
}
