/*
 * Tracks floating panels on top of a FloatingWindowManager, which owns the actual window objects
 * keyed by ID, while this class keeps the registered panel IDs and the ordered list of active
 * ones. Activating a panel shows its window, places it and switches on each feature the panel
 * requires, with the panel's ReceiveDataEvent as the callback; deactivating undoes those steps.
 * The On... methods pass document, swipe and UHF events to the active panels in activation order.
 * Two static methods create panels by reflection from an enum whose fields carry panel-type
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ReaderExpoCore.Source.Feature;
using ReaderExpoCore.Source.FloatingWindow;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.FloatingPanel
{
    public sealed class FloatingPanelManager
    {
        /// <summary>
        /// Holds panels in the order they were activated. Activating a panel that is already active
        /// does nothing, so each panel gets each event once.
        /// </summary>
        private List<EnumContainer> prActivePanels;
        /// <summary>
        /// Owns the window objects. Panels are looked up here by ID on every call rather than
        /// cached, so a window removed from it simply stops passing the FloatingPanel checks below.
        /// </summary>
        private FloatingWindowManager prWindowMgr;
        /// <summary>
        /// IDs registered through AddPanel, used to skip duplicate registrations. GetAllPanelIDs
        /// hands out this same list, so a caller that changes it changes what AddPanel treats as
        /// known.
        /// </summary>
        private List<EnumContainer> prPanelIDs;

        public FloatingPanelManager(FloatingWindowManager aWindowMgr)
        {
            prWindowMgr = aWindowMgr;
            prPanelIDs = new List<EnumContainer>();

            prActivePanels = new List<EnumContainer>();
        }

        public List<EnumContainer> ActivePanels
        {
            get { return prActivePanels; }
        }

        public void OnDocFound()
        {
            // The loop runs over the live list, so a panel handler that activates or deactivates a
            // panel here would change the list mid-loop and make List<T> throw. IDs whose window
            // is missing or is not a FloatingPanel fail the is test and are skipped; the other
            // On... methods work the same way.
            foreach (EnumContainer lPanelID in prActivePanels)
            {
                if (prWindowMgr.GetFloatingWindow(lPanelID) is FloatingPanel)
                {
                    (prWindowMgr.GetFloatingWindow(lPanelID) as FloatingPanel).OnDocFound();
                }
            }
        }

        public void OnStartOfDocumentData()
        {
            foreach (EnumContainer lPanelID in prActivePanels)
            {
                if (prWindowMgr.GetFloatingWindow(lPanelID) is FloatingPanel)
                {
                    (prWindowMgr.GetFloatingWindow(lPanelID) as FloatingPanel).OnStartOfDocumentData();
                }
            }
        }

        public void OnEndOfDocumentData()
        {
            foreach (EnumContainer lPanelID in prActivePanels)
            {
                if (prWindowMgr.GetFloatingWindow(lPanelID) is FloatingPanel)
                {
                    (prWindowMgr.GetFloatingWindow(lPanelID) as FloatingPanel).OnEndOfDocumentData();
                }
            }
        }

        public void OnStartOfSwipeData()
        {
            foreach (EnumContainer lPanelID in prActivePanels)
            {
                if (prWindowMgr.GetFloatingWindow(lPanelID) is FloatingPanel)
                {
                    (prWindowMgr.GetFloatingWindow(lPanelID) as FloatingPanel).OnStartOfSwipeData();
                }
            }
        }

        public void OnEndOfSwipeData()
        {
            foreach (EnumContainer lPanelID in prActivePanels)
            {
                if (prWindowMgr.GetFloatingWindow(lPanelID) is FloatingPanel)
                {
                    (prWindowMgr.GetFloatingWindow(lPanelID) as FloatingPanel).OnEndOfSwipeData();
                }
            }
        }

        public void OnUHFComplete()
        {
            foreach (EnumContainer lPanelID in prActivePanels)
            {
                if (prWindowMgr.GetFloatingWindow(lPanelID) is FloatingPanel)
                {
                    (prWindowMgr.GetFloatingWindow(lPanelID) as FloatingPanel).OnUHFComplete();
                }
            }
        }

        public bool HasPanel(EnumContainer aPanelID)
        {
            // True only when the window manager holds the ID and the window stored there is a
            // FloatingPanel; a plain FloatingWindow under the same ID gives false.
            return (prWindowMgr.HasFloatingWindow(aPanelID) && prWindowMgr.GetFloatingWindow(aPanelID) is FloatingPanel);
        }

        public FloatingPanel GetPanel(EnumContainer aPanelID)
        {
            // Missing IDs and non-panel windows are reported as a warning through ErrorManager
            // instead of being thrown, so callers must handle a null result.
            if (!prWindowMgr.HasFloatingWindow(aPanelID) || !(prWindowMgr.GetFloatingWindow(aPanelID) is FloatingPanel))
            {
                ErrorManager.Instance.FireError(MessageLevel.Warning, string.Format("Could not find panel {0}.", aPanelID), null);
                return null;
            }
            return prWindowMgr.GetFloatingWindow(aPanelID) as FloatingPanel;
        }

        public void AddPanel(FloatingPanel aPanel)
        {
            // Duplicates are judged by PanelID alone: a second panel object with an ID that is
            // already registered is ignored, and the first one stays in the window manager.
            EnumContainer lUniqueID = aPanel.PanelID;
            if (!prPanelIDs.Contains(lUniqueID))
            {
                prPanelIDs.Add(lUniqueID);
                prWindowMgr.AddFloatingWindow(aPanel);
            }
        }

        public void RemovePanel(EnumContainer UniqueID)
        {
            // Deactivating first releases the panel's features and runs its deactivation handling
            // before the window is dropped, so the later RemoveFloatingWindow finds nothing
            // active. An unknown ID passes through every step without effect.
            DeactivatePanel(UniqueID);
            if (prPanelIDs.Contains(UniqueID))
            {
                prPanelIDs.Remove(UniqueID);
            }
            prWindowMgr.RemoveFloatingWindow(UniqueID);
        }

        public void ActivatePanel(EnumContainer aUniqueID, Point aPanelPosition, List<EnumContainer> aActiveParams)
        {
            ActivatePanel(null, aUniqueID, aPanelPosition, aActiveParams);
        }

        /// <summary>
        /// panelName is not used here. Unknown IDs, windows that are not panels, or panels already
        /// active are dropped silently.
        /// </summary>
        public void ActivatePanel(string panelName, EnumContainer aUniqueID, Point aPanelPosition, List<EnumContainer> aActiveParams)
        {
            bool lOK = true;
            // Activation goes ahead only for an ID that the window manager holds as a
            // FloatingPanel and that is not already in prActivePanels, which keeps the active list
            // free of duplicates.
            if (!lOK || !prWindowMgr.HasFloatingWindow(aUniqueID) || !(prWindowMgr.GetFloatingWindow(aUniqueID) is FloatingPanel)
                || prActivePanels.Contains(aUniqueID))
            {
                lOK = false;
            }

            if (lOK)
            {
                // The window manager adds the window hidden and shows it only after its short
                // timer delay, so the Location set just below still takes effect before the panel
                // appears.
                prWindowMgr.ActivateFloatingWindow(aUniqueID);
                prActivePanels.Add(aUniqueID);
                FloatingPanel lPanel = prWindowMgr.GetFloatingWindow(aUniqueID) as FloatingPanel;
                lPanel.Location = aPanelPosition;

                List<EnumContainer> lRequiredFeatures = lPanel.RequiredFeatures;
                foreach (EnumContainer lFeatureID in lRequiredFeatures)
                {
                    // Each required feature gets its own callback to this panel, along with the
                    // caller's parameters. DeactivatePanel later passes a new delegate that
                    // compares equal to this one, because delegates compare by target and method.
                    CoreManager.Instance.FeatureManager.ActivateFeature(lFeatureID, new DataEventCallback(lPanel.ReceiveDataEvent), aActiveParams);
                }
            }
        }

        public void DeactivatePanel(EnumContainer aPanelID)
        {
            DeactivatePanel(null, aPanelID);
        }

        public void DeactivatePanel(string panelName, EnumContainer aPanelID)
        {
            bool lOK = true;
            // Unlike activation, there is no check that the panel is active. A registered but
            // inactive panel still has its features deactivated and OnDeactivation called, while
            // the window manager and list steps do nothing.
            if (!lOK || !prWindowMgr.HasFloatingWindow(aPanelID) || !(prWindowMgr.GetFloatingWindow(aPanelID) is FloatingPanel))
            {
                lOK = false;
            }

            if (lOK)
            {
                prWindowMgr.DeactivateFloatingWindow(aPanelID);
                prActivePanels.Remove(aPanelID);
                FloatingPanel lPanel = prWindowMgr.GetFloatingWindow(aPanelID) as FloatingPanel;
                List<EnumContainer> lRequiredFeatures = lPanel.RequiredFeatures;
                foreach (EnumContainer lFeatureID in lRequiredFeatures)
                {
                    CoreManager.Instance.FeatureManager.DeactivateFeature(lFeatureID, new DataEventCallback(lPanel.ReceiveDataEvent));
                }
                (prWindowMgr.GetFloatingWindow(aPanelID) as FloatingPanel).OnDeactivation();
            }
        }

        public void DeactivateAllPanels()
        {
            // DeactivatePanel removes IDs from prActivePanels, so the loop walks a snapshot copy
            // instead of the list itself.
            EnumContainer[] lTempArray = new EnumContainer[prActivePanels.Count];
            prActivePanels.CopyTo(lTempArray);
            foreach (EnumContainer lPanelID in lTempArray)
            {
                DeactivatePanel(lPanelID);
            }
        }

        public static List<global::ReaderExpoCore.Source.FloatingPanel.FloatingPanel> BuildPanels(Type aEnumType)
        {
            List<global::ReaderExpoCore.Source.FloatingPanel.FloatingPanel> lPanelList = new List<global::ReaderExpoCore.Source.FloatingPanel.FloatingPanel>();
            // For an enum type, the public fields are its values plus the instance field value__,
            // which holds the underlying number; that is why the name is skipped below.
            MemberInfo[] lOptions = aEnumType.GetMembers();

            foreach (MemberInfo lMember in lOptions)
            {
                if (lMember.MemberType == MemberTypes.Field && lMember.Name != "value__")
                {
                    InstanceDataAttribute lInstanceDataAttribute = null;
                    LocalisedStringRefAttribute lLocalisedStringRefAttribute = null;
                    // Attribute types are matched exactly, so a subclass of either attribute is
                    // not recognised.
                    foreach (Object lAttribute in lMember.GetCustomAttributes(true))
                    {
                        if (lAttribute.GetType() == typeof(LocalisedStringRefAttribute))
                        {
                            lLocalisedStringRefAttribute = (LocalisedStringRefAttribute)lAttribute;
                        }
                        else if (lAttribute.GetType() == typeof(InstanceDataAttribute))
                        {
                            lInstanceDataAttribute = (InstanceDataAttribute)lAttribute;
                        }
                    }

                    // A field needs both attributes, and its InstanceData type must derive from
                    // FloatingPanel; FloatingPanel itself fails IsSubclassOf. Any other field is
                    // passed over silently.
                    if (lInstanceDataAttribute != null && lLocalisedStringRefAttribute != null)
                    {
                        if (lInstanceDataAttribute.InstanceData.IsSubclassOf(typeof(FloatingPanel)))
                        {
                            // Activator.CreateInstance needs a public parameterless constructor
                            // and throws otherwise, so a single bad enum entry stops the whole
                            // build. Panels come out in the order reflection lists the fields.
                            FloatingPanel lNewPanel = (FloatingPanel)Activator.CreateInstance(lInstanceDataAttribute.InstanceData);
                            if (lNewPanel != null)
                            {
                                lPanelList.Add(lNewPanel);
                            }
                        }
                    }
                }
            }

            return lPanelList;
        }

        public static FloatingPanel BuildPanel(Type aEnumType, string panelName)
        {
            MemberInfo[] lOptions = aEnumType.GetMembers();

            foreach (MemberInfo lMember in lOptions)
            {
                // The name match ignores case, so "alpha" selects a field named Alpha. The first
                // matching field that passes the attribute checks is built, and null comes back
                // when none does.
                if (lMember.Name.Equals(panelName, StringComparison.InvariantCultureIgnoreCase) && lMember.MemberType == MemberTypes.Field && lMember.Name != "value__")
                {
                    InstanceDataAttribute lInstanceDataAttribute = null;
                    LocalisedStringRefAttribute lLocalisedStringRefAttribute = null;
                    foreach (Object lAttribute in lMember.GetCustomAttributes(true))
                    {
                        if (lAttribute.GetType() == typeof(LocalisedStringRefAttribute))
                        {
                            lLocalisedStringRefAttribute = (LocalisedStringRefAttribute)lAttribute;
                        }
                        else if (lAttribute.GetType() == typeof(InstanceDataAttribute))
                        {
                            lInstanceDataAttribute = (InstanceDataAttribute)lAttribute;
                        }
                    }

                    if (lInstanceDataAttribute != null && lLocalisedStringRefAttribute != null)
                    {
                        if (lInstanceDataAttribute.InstanceData.IsSubclassOf(typeof(FloatingPanel)))
                        {
                            FloatingPanel lNewPanel = (FloatingPanel)Activator.CreateInstance(lInstanceDataAttribute.InstanceData);
                            return lNewPanel;
                        }
                    }
                }
            }

            return null;
        }

        public List<EnumContainer> GetAllPanelIDs()
        {
            // Returns the internal list itself, not a copy.
            return prPanelIDs;
        }
    }
}
