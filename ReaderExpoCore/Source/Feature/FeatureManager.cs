/*
 * Keeps a registry of Feature objects keyed by their EnumContainer ID, filled by reflecting over
 * an enum type whose fields carry attributes naming a Feature subclass. Callers subscribe data
 * handlers through ActivateFeature and DeactivateFeature; the first subscriber queues the
 * feature's Activate as a reader settings change, and removing the last one queues Deactivate.
 * ProcessData hands each reader data item to every registered feature. Failed lookups, duplicate
 * adds and missing removals are reported as warnings through ErrorManager instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.Feature {
    public sealed class FeatureManager {
        /// <summary>
        /// One feature per ID; lookups go through the dictionary's use of EnumContainer equality
        /// and hashing.
        /// </summary>
        private Dictionary<EnumContainer, Feature> prFeatures;

        public FeatureManager() {
            prFeatures = new Dictionary<EnumContainer, Feature>();
        }

        /// <summary>
        /// Returns null after firing a warning when the ID is missing, so callers must check for
        /// null; HasFeature checks without a warning.
        /// </summary>
        public Feature GetFeature(EnumContainer aUniqueID) {
            if (!prFeatures.ContainsKey(aUniqueID)) {
                ErrorManager.Instance.FireError(MessageLevel.Warning, String.Format("Could not find feature {0}.", aUniqueID), null);
                return null;
            }
            return prFeatures[aUniqueID];
        }

        public bool HasFeature(EnumContainer aID) {
            return prFeatures.ContainsKey(aID);
        }

        /// <summary>
        /// On a duplicate ID the stored feature is kept, the new one is dropped and a warning
        /// fires.
        /// </summary>
        public void AddFeature(Feature aFeature) {
            if (prFeatures.ContainsKey(aFeature.FeatureID)) {
                ErrorManager.Instance.FireError(MessageLevel.Warning, 
                    String.Format("Feature '{0}' cannot be added because it already exists.", aFeature.FeatureID), null);
                return;
            }
            prFeatures[aFeature.FeatureID] = aFeature;
        }

        /// <summary>
        /// Removes whatever is stored under the given feature's ID, even if it is a different
        /// instance with the same ID.
        /// </summary>
        public void RemoveFeature(Feature aFeature) {
            if (!prFeatures.ContainsKey(aFeature.FeatureID)) {
                ErrorManager.Instance.FireError(MessageLevel.Warning, 
                    String.Format("The feature '{0}' does not exist and so cannot be removed.", aFeature.FeatureID), null);
                return;
            }
            prFeatures.Remove(aFeature.FeatureID);
        }

        /// <summary>
        /// A missing ID fires two warnings, one from GetFeature and one here.
        /// </summary>
        public void ActivateFeature(EnumContainer aFeatureID, DataEventCallback aHandlerToAdd, List<EnumContainer> aActiveFeatures) {
            Feature lFeature = GetFeature(aFeatureID);
            if (lFeature == null) {
                ErrorManager.Instance.FireError(MessageLevel.Warning, String.Format("Could not activate feature {0}.", aFeatureID.ToString()), null);
                return;
            }

            lFeature.DataEvent += aHandlerToAdd;
            // Every call resets the active parameters to the given list, even when the feature is
            // already active for other subscribers.
            lFeature.ClearActiveParams();
            lFeature.ActivateFeatureParamRange(aActiveFeatures);

            // A count of 1 means this handler is the first subscriber, so Activate is queued once;
            // a second caller sees 2 and queues nothing.
            if (lFeature.CountDataEventCallbacks() == 1) {
                CoreManager.Instance.ReaderManager.EnqueueSettingsChangeRequest(new SettingsChangeCallback(lFeature.Activate));
            }
        }

        public void ActivateFeature(EnumContainer aFeatureID, DataEventCallback aHandlerToAdd) {
            // Passes null for the active parameter list.
            this.ActivateFeature(aFeatureID, aHandlerToAdd, null);
        }

        public void DeactivateFeature(EnumContainer aFeatureID, DataEventCallback aHandlerToRemove) {
            Feature lFeature = GetFeature(aFeatureID);
            if (lFeature == null) {
                ErrorManager.Instance.FireError(MessageLevel.Warning, String.Format("Could not deactivate feature {0}.", aFeatureID), null);
                return;
            }

            lFeature.DataEvent -= aHandlerToRemove;

            // The last removal queues Deactivate through the reader manager rather than running it
            // now; if the handler was never subscribed and the count was already 0, Deactivate is
            // queued again.
            if (lFeature.CountDataEventCallbacks() == 0) {
                CoreManager.Instance.ReaderManager.EnqueueSettingsChangeRequest(new SettingsChangeCallback(lFeature.Deactivate));
            }
        }

        public void ProcessData(ReaderData aData) {
            // If a feature's ProcessData adds or removes features, this enumeration throws
            // InvalidOperationException.
            foreach (EnumContainer lFeatureID in prFeatures.Keys) {
                prFeatures[lFeatureID].ProcessData(aData);
            }
        }

        public void BuildFeatures(Type aEnumType) {
            foreach (Object lObj in aEnumType.GetMembers()) {
                if (lObj is MemberInfo) {
                    MemberInfo lOption = (MemberInfo)lObj;
                    // value__ is the enum's instance field holding its underlying value, not one
                    // of its named constants, so it is skipped.
                    if (lOption.MemberType == MemberTypes.Field && lOption.Name != "value__") {
                        Object[] lAttachments = lOption.GetCustomAttributes(true);
                        InstanceDataAttribute lInstanceData = null;
                        LocalisedStringRefAttribute lLocalisedString = null;

                        foreach (Object lAttachment in lAttachments) {
                            // Only exact attribute types match, so subclasses of these attributes
                            // are ignored; if one appears twice, the last wins.
                            if (lAttachment.GetType() == typeof(LocalisedStringRefAttribute)) {
                                lLocalisedString = (LocalisedStringRefAttribute)lAttachment;
                            } else if (lAttachment.GetType() == typeof(InstanceDataAttribute)) {
                                lInstanceData = (InstanceDataAttribute)lAttachment;
                            }
                        }

                        // Both attributes are required, but only the instance data attribute is
                        // used to build the feature.
                        if (lInstanceData != null && lLocalisedString != null) {
                            if (lInstanceData.InstanceData.IsSubclassOf(typeof(Feature))) {
                                // The Feature subclass needs a public parameterless constructor,
                                // otherwise CreateInstance throws; two fields naming the same ID
                                // leave only the first feature registered.
                                Feature lFeature = (Feature)Activator.CreateInstance(lInstanceData.InstanceData);
                                if (lFeature != null) {
                                    this.AddFeature(lFeature);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
