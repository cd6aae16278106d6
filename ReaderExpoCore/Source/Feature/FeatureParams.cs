using System;
using System.Collections.Generic;

using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.Feature
{
	/// <summary>
	/// Maps each accepted feature parameter to whether it is on; parameters that are not accepted
	/// always read as off.
	/// </summary>
	public class FeatureParams
	{	//	NOTE: Currently this stores the param aboout all the active features, not just the ones acceptable to this feature...
		private Dictionary<EnumContainer, bool> prFeatureParams = new Dictionary<EnumContainer,bool>();

		public void AddAcceptedParam(EnumContainer aFeatureParam, bool aUseDefaultValues)
		{
			if (!HasAcceptedParam(aFeatureParam))
			{
				if (aUseDefaultValues)
				{
					// With defaults the starting state comes from OnByDefault, otherwise it starts
					// off; a parameter already added keeps its current value.
					prFeatureParams.Add(aFeatureParam, aFeatureParam.OnByDefault);
				}
				else
				{
					prFeatureParams.Add(aFeatureParam, false);
				}
			}
		}

		public void RemoveAcceptedParam(EnumContainer aFeatureParam)
		{
			if (HasAcceptedParam(aFeatureParam))
			{
				prFeatureParams.Remove(aFeatureParam);
			}
		}

		public bool HasAcceptedParam(EnumContainer aFeatureParam)
		{
			//	NOTE: Could just use the dictionary here, but choosing to iterate for a bit more integrity...
			bool lHasParam = false;
			// Goes through Equals on each key one by one, so lookups take linear time.
			foreach (EnumContainer lParam in prFeatureParams.Keys)
			{
				if (aFeatureParam.Equals(lParam))
				{
					lHasParam = true;
					break;
				}
			}

			return lHasParam;
		}

		public bool IsParamActive(EnumContainer aFeatureParam)
		{
			// Short-circuits, so the indexer is never reached for a missing key and cannot throw.
			return HasAcceptedParam(aFeatureParam) && prFeatureParams[aFeatureParam];
		}

		public void SetParamActive(EnumContainer aFeatureParam, bool aIsActive)
		{
			if (HasAcceptedParam(aFeatureParam))
			{
				prFeatureParams[aFeatureParam] = aIsActive;
			}
		}

		public void SetActiveParams(List<EnumContainer> aActiveParams)
		{	//	NOTE: Setting all parameters, including the ones we haven't been given to be false,
			//		should they be true...
			List<EnumContainer> lParamCache = new List<EnumContainer>(prFeatureParams.Keys);
			foreach (EnumContainer lParam in lParamCache)
			{
				prFeatureParams[lParam] = aActiveParams.Contains(lParam);
			}
		}

		public List<EnumContainer> GetActiveParams()
		{
			List<EnumContainer> lParams = new List<EnumContainer>();

			foreach (EnumContainer lParam in prFeatureParams.Keys)
			{
				if (prFeatureParams[lParam] == true)
				{
					lParams.Add(lParam);
				}
			}

			return lParams;
		}

		public List<EnumContainer> GetAcceptedParams()
		{
			return new List<EnumContainer>(prFeatureParams.Keys);
		}
	}
}
