/*
 * Stores one saved layout: named panel groups, each holding parallel lists of panel IDs, positions
 * and sizes, plus a hotkey, a list of active add-on names and a FeatureParams set. The full
 * constructor fills FeatureParams from the parameters accepted by the features that the listed
 * panels require, then marks the given parameters active. Rebuild brings a saved layout in line
 * with a new selection. It first prunes and appends panels in each group, placing new ones in
 * wrapped rows below the existing ones. It then recomputes the accepted parameters from the
 * resulting panels and copies over the displayed active states. All panel, feature and manager
 * lookups go through CoreManager.Instance.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Linq;
using ReaderExpoCore.Source.FloatingPanel;
using ReaderExpoCore.Source.Feature;
using ReaderExpoCore.Source.Utils;
using ReaderExpoCore.Source.FloatingWindow;

namespace ReaderExpoCore.Source.Scheme
{
    public sealed class Scheme
    {
        private string prName;
        private string prDescription;
        /// <summary>
        /// Each entry is one named panel group. Within it, PanelIDs, PanelPositions and PanelSizes
        /// are parallel lists, so any index added to or removed from one must be added to or
        /// removed from all three together.
        /// </summary>
        private List<PanelDetails> prPanelDetails;
        private FeatureParams prFeatureParams;
        private List<string> prActivePlugins;
        private Keys prHotkey;


        /// <summary>
        /// Construct the scheme.
        /// </summary>
        /// <param name="aName">Name of the scheme.</param>
        /// <param name="aDescription">Description of the scheme.</param>
        /// <param name="aPanelDetails">Collection of Panel details.</param>
        public Scheme(string aName, string aDescription, List<PanelDetails> aPanelDetails, Keys aHotkey, List<EnumContainer> aActiveParams, List<string> aActivePlugins, bool aUseDefaultValues)
        {
            this.Name         = aName;
            Description       = aDescription;
            prPanelDetails     = aPanelDetails;
            prHotkey           = aHotkey;
            prActivePlugins    = aActivePlugins;

            prFeatureParams = new FeatureParams();

            // BuildFeatureParams reads PanelDetails and writes into FeatureParams, so the panel
            // list must be assigned and prFeatureParams created before this call.
            BuildFeatureParams(aUseDefaultValues);

            // A requested parameter that no listed panel's features accept is still added, so it
            // stays accepted. Every requested parameter is then marked active. Parameters not in
            // aActiveParams keep whatever state AddAcceptedParam gave them from aUseDefaultValues.
            foreach (EnumContainer ec in aActiveParams)
            {
                if (!this.FeatureParams.HasAcceptedParam(ec))
                    FeatureParams.AddAcceptedParam(ec, aUseDefaultValues);

                this.FeatureParams.SetParamActive(ec, true);
            }
        }


        /// <summary>
        /// Default constructor, initializes to an empty scheme.
        /// </summary>
        public Scheme()
        {
            // Only the name, description, panel list and hotkey are set here. FeatureParams and
            // ActivePlugins stay null until they are assigned through their setters.
            this.Name           = "";
            this.Description    = "";
            prPanelDetails      = new List<PanelDetails>();
            prHotkey            = Keys.None;
        }

        /// <summary>
        /// Gets or sets the scheme's name.
        /// </summary>
        public String Name
        {
            get { return prName; }
            set { prName = value; }
        }

        /// <summary>
        /// Gets or sets the scheme's description.
        /// </summary>
        public String Description
        {
            get { return prDescription; }
            set { prDescription = value; }
        }

        /// <summary>
        /// Gets of sets the panel details.
        /// </summary>
        public List<PanelDetails> PanelDetails
        {
            get { return prPanelDetails; }
            set { prPanelDetails = value; }
        }

        /// <summary>
        /// Gets or sets the scheme's hotkey.
        /// </summary>
        public Keys Hotkey
        {
            get { return prHotkey; }
            set { prHotkey = value; }
        }

        /// <summary>
        /// Gets or sets the scheme's feature parameters.
        /// </summary>
        public FeatureParams FeatureParams
        {
            get { return prFeatureParams; }
            set { prFeatureParams = value; }
        }

        /// <summary>
        /// Gets or sets the scheme's active plugins.
        /// </summary>
        public List<String> ActivePlugins
        {
            get { return prActivePlugins; }
            set { prActivePlugins = value; }
        }
    
        /// <summary>
        /// Panels are rebuilt before the parameters because RebuildActiveParams derives the
        /// available parameters from the panel IDs left after RebuildPanels.
        /// aMaxPanelPlacementWidth only affects where newly added panels are placed. The plugin
        /// list and hotkey are replaced outright.
        /// </summary>
        public void Rebuild(int aMaxPanelPlacementWidth, Dictionary<String, List<EnumContainer>> aSelectedPanels,
            List<String> aActivePlugins, FeatureParams aDisplayedFeatureParams, Keys aActiveHotkey)
        {
            this.RebuildPanels(aSelectedPanels, aMaxPanelPlacementWidth);
            this.RebuildActiveParams(aDisplayedFeatureParams);
            this.ActivePlugins = aActivePlugins;
            this.Hotkey       = aActiveHotkey;
        }

        /// <summary>
        /// Sets the given panel to the provided position and size.
        /// </summary>
        /// <param name="aPanelID">Panel to update.</param>
        /// <param name="aLeft">New left.</param>
        /// <param name="aTop">New top.</param>
        /// <param name="aWidth">New width.</param>
        /// <param name="aHeight">New height.</param>
        public void SetPanelPosition(int aPanelID, int aLeft, int aTop, int aWidth, int aHeight, string panelName)
        {
            // Finds the group by name, ignoring case, then updates the position and size at the
            // first index whose ID, compared as an int, equals aPanelID. If the group or the ID is
            // absent, nothing changes.
            PanelDetails currPanel = GetPanelDetailsByName(panelName);

            if (currPanel != null)
            {
                for (int i = 0; i < currPanel.PanelIDs.Count; ++i)
                {
                    EnumContainer currID = currPanel.PanelIDs[i];

                    if (aPanelID == currID)
                    {
                        currPanel.PanelPositions[i] = new Point(aLeft, aTop);
                        currPanel.PanelSizes[i]     = new Size(aWidth, aHeight);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the scheme's panels with only the panels selected.
        /// </summary>
        /// <param name="aSelectedPanels">Panels to use, by panel name.</param>
        /// <param name="aMaxPanelPlacementWidth">Maximum width of the panel placement window.</param>
        private void RebuildPanels(Dictionary<string, List<EnumContainer>> aSelectedPanels, int aMaxPanelPlacementWidth)
        {
            // aSelectedPanels must have a key for every group's PanelName, otherwise the indexer
            // throws KeyNotFoundException. In each group, IDs that are no longer selected are
            // removed first, then newly selected ones are appended.
            foreach (PanelDetails pd in this.PanelDetails)
            {
                // Removals are gathered in a separate list because removing from pd.PanelIDs while
                // enumerating it with foreach would throw.
                List<EnumContainer> PanelsToRemove = new List<EnumContainer>();

                foreach (EnumContainer ec in pd.PanelIDs)
                {
                    if (!aSelectedPanels[pd.PanelName].Contains(ec))
                    {
                        PanelsToRemove.Add(ec);
                    }
                }

                RemovePanelDetails(PanelsToRemove, pd.PanelName);

                List<EnumContainer> PanelsToAdd = new List<EnumContainer>();

                // A selected ID is added only if the group still has a panel manager, that
                // manager's panel for the ID is not disabled, and the ID is not already in the
                // group. Panels that are kept therefore keep their saved positions and sizes.
                foreach (EnumContainer ec in aSelectedPanels[pd.PanelName])
                {
                    // Make sure to use only panelIDs that have not been disabled,
                    // as they are "no longer in existence".
                    // Also, do not add panels that already exist.
                    if (CoreManager.Instance.PanelManager.ContainsKey(pd.PanelName) && !(CoreManager.Instance.PanelManager[pd.PanelName].GetPanel(ec).Disabled) &&
                        !pd.PanelIDs.Contains(ec))
                    {
                        PanelsToAdd.Add(ec);
                    }
                }

                // Adding after the removals lets AddPanelDetails place the new panels below the
                // lowest panel that remains.
                AddPanelDetails(PanelsToAdd, aMaxPanelPlacementWidth, pd.PanelName);
            }
        }

        /// <summary>
        /// Rebuilds the scheme's active params, adding new ones and removing old
        /// ones as necessary.
        /// </summary>
        /// <param name="aDisplayedFeatureParams">Current state of params.</param>
        private void RebuildActiveParams(FeatureParams aDisplayedFeatureParams)
        {
            // AvailableParams becomes the de-duplicated union of the parameters accepted by the
            // features required by every panel in every group.
            List<EnumContainer> AvailableParams = new List<EnumContainer>();

            foreach (PanelDetails pd in this.PanelDetails)
            {
                List<EnumContainer> availableParamsForCurrPanel = CollectAvailableParams(pd.PanelIDs);
                
                // Build up parameters list.
                foreach (EnumContainer param in availableParamsForCurrPanel)
                {
                    if (!AvailableParams.Contains(param))
                    {
                        AvailableParams.Add(param);
                    }
                }
            }

            // Remove non-available params.
            foreach (EnumContainer containedparam in this.FeatureParams.GetAcceptedParams())
            {
                if (!AvailableParams.Contains(containedparam))
                {
                    this.FeatureParams.RemoveAcceptedParam(containedparam);
                }
            }

            // Integrate available params.
            List<EnumContainer> acceptedParams = this.FeatureParams.GetAcceptedParams();

            foreach (EnumContainer availableParam in AvailableParams)
            {
                if (!acceptedParams.Contains(availableParam))
                {
                    this.FeatureParams.AddAcceptedParam(availableParam, false);
                    this.FeatureParams.SetParamActive(availableParam, availableParam.OnByDefault);
                }
            }

            // Update any params that exist in displayed params and scheme.
            foreach (EnumContainer containedparam in aDisplayedFeatureParams.GetAcceptedParams())
            {
                if (this.FeatureParams.HasAcceptedParam(containedparam))
                    this.FeatureParams.SetParamActive(containedparam, aDisplayedFeatureParams.IsParamActive(containedparam));
            }
        }
        
        /// <summary>
        /// Collect available params based on panels provided.
        /// </summary>
        /// <param name="aPanels">Panels to iterate.</param>
        /// <returns>Collection of enum containers.</returns>
        private List<EnumContainer> CollectAvailableParams(List<EnumContainer> aPanels)
        {
            // Each panel ID is looked up in every panel manager, not just one group's, so an ID
            // present in several managers contributes the features of each matching panel.
            // Required features unknown to FeatureManager are skipped. The result is de-duplicated
            // and keeps the order in which parameters were first seen.
            List<EnumContainer> availableParams = new List<EnumContainer>();

            foreach (EnumContainer panelID in aPanels)
            {
                foreach (KeyValuePair<String, FloatingPanelManager> fpmpair in CoreManager.Instance.PanelManager)
                {
                    if (fpmpair.Value.HasPanel(panelID))
                    {
                        FloatingPanel.FloatingPanel fp = fpmpair.Value.GetPanel(panelID);

                        // Load up all available features.
                        foreach (EnumContainer featureenum in fp.RequiredFeatures)
                        {
                            if (CoreManager.Instance.FeatureManager.HasFeature(featureenum))
                            {
                                Feature.Feature feature = CoreManager.Instance.FeatureManager.GetFeature(featureenum);

                                // Push the accepted params into the params list.
                                foreach (EnumContainer paramenum in feature.AcceptedParams)
                                {
                                    if (!availableParams.Contains(paramenum))
                                    {
                                        availableParams.Add(paramenum);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return availableParams;
        }

        /// <summary>
        /// Builds the feature parameter object for the class, as well
        /// as setting initial feature states based on their default state.
        /// </summary>
        private void BuildFeatureParams(bool aUseDefaultValues)
        {
            // De-duplication happens only within one CollectAvailableParams call, so a parameter
            // shared by panels in different groups is passed to AddAcceptedParam once per group.
            foreach (PanelDetails panelDetails in this.PanelDetails)
            {
                List<EnumContainer> availableParamsForCurrPanel = CollectAvailableParams(panelDetails.PanelIDs);

                // Build up parameters list.
                foreach (EnumContainer param in availableParamsForCurrPanel)
                {
                    this.FeatureParams.AddAcceptedParam(param, aUseDefaultValues);
                }
            }
        }

        /// <summary>
        /// Removes the given panel details based on the panel parameter.
        /// </summary>
        /// <param name="aPanelsToRemove">Names of panels to remove.</param>
        private void RemovePanelDetails(List<EnumContainer> aPanelsToRemove, String panelName)
        {
            PanelDetails currPanelToRemove;
            currPanelToRemove = GetPanelDetailsByName(panelName);

            // Null check in case we don't find the panel for some reason.
            if (currPanelToRemove != null)
            {
                // When called from RebuildPanels, the IDs come from this group's own PanelIDs, so
                // each IndexOf finds a match. The same index is then removed from all three
                // parallel lists to keep them aligned.
                foreach (EnumContainer ec in aPanelsToRemove)
                {
                    // Get the index of it.
                    int currIndex = currPanelToRemove.PanelIDs.IndexOf(ec);

                    // Remove the IDs.
                    currPanelToRemove.PanelIDs.RemoveAt(currIndex);
                    // Remove the positions.
                    currPanelToRemove.PanelPositions.RemoveAt(currIndex);
                    // Remove the sizes.
                    currPanelToRemove.PanelSizes.RemoveAt(currIndex);
                }
            }
        }

        /// <summary>
        /// Adds the given panel details based on the panel parameter.
        /// </summary>
        /// <param name="aPanelsToAdd">Names of panels to add.</param>
        /// <param name="aMaxPlacementWidth">Maximum placement width before wrapping.</param>
        private void AddPanelDetails(List<EnumContainer> aPanelsToAdd, int aMaxPlacementWidth, String panelName)
        {
            // The panel we are modifying. If for some reason we don't find it, it will
            // be null.
            PanelDetails currPanelToModify;
            // The group is matched by name, ignoring case. If no group matches, nothing is added.
            currPanelToModify = GetPanelDetailsByName(panelName);

            // Null check in case we don't find the panel for some reason.
            if (currPanelToModify != null)
            {
                // The default left/top position for each new panel.
                // Also, the space between panels both left<->right and top<->bottom.
                int padding = 20;

                // Left of current panel placement.
                int currXPos = padding;
                // Top of current panel placement.
                int currYPos = padding;

                // Get the bottom of the bottom-most row.
                int currBottommostYVal = 0;
                // Holds the tallest height placed so far in the current row. It is used to move Y
                // down when a row wraps.
                int currMaxCurrRowHeight = 0;

                // Calculate bounds of the existing panels.
                for (int i = 0; i < currPanelToModify.PanelIDs.Count; ++i)
                {
                    // The bottom of an existing panel uses its saved Y but the panel's current
                    // Height from the panel manager, not its saved size. For example, one existing
                    // panel at Y 20 with height 150 has its bottom at 170, so new rows start at Y
                    // 190. With no existing panels, new rows start at Y 20.
                    int bottomOfCurrPanel = currPanelToModify.PanelPositions[i].Y +
                        CoreManager.Instance.PanelManager[panelName].GetPanel(currPanelToModify.PanelIDs[i]).Height;

                    if (bottomOfCurrPanel > currBottommostYVal)
                    {
                        currBottommostYVal = bottomOfCurrPanel;
                    }
                }

                // The top for any new panels after we are done is at the bottom of
                // the last panel in the scheme.
                currYPos += currBottommostYVal;

                // Add new panel details.
                foreach (EnumContainer currpanel in aPanelsToAdd)
                {
                    // An ID that is missing from this group's manager, or already in the group, is
                    // skipped without moving the placement cursor.
                    bool addnewpanel = true;
                    int index = 0;
                    FloatingPanel.FloatingPanel panel = null;

                    // Make sure panel exists and isn't already in the list.
                    addnewpanel = CoreManager.Instance.PanelManager[panelName].HasPanel(currpanel);

                    if (addnewpanel)
                    {
                        addnewpanel = !(currPanelToModify.PanelIDs.Contains(currpanel));
                    }

                    // Get panel dimensions.
                    if (addnewpanel)
                    {
                        panel = CoreManager.Instance.PanelManager[panelName].GetPanel(currpanel);
                    }

                    // Add it now!
                    if (addnewpanel)
                    {
                        int panelwidth  = 0;
                        int panelheight = 0;

                        // Use minimum width for resizable panels.
                        if ((panel.Capabilities & Capability.Resizable) != 0)
                        {
                            panelwidth  = panel.MinWidth;
                            panelheight = panel.CalculateHeightFromWidth(panelwidth);
                        }
                        else // Use existing metrics
                        {
                            panelwidth  = panel.Width;
                            panelheight = panel.Height;
                        }

                        // Place the panel where it needs to be placed.
                        // If it exceeds our max placement width, start a new row.
                        if (currXPos > padding &&
                            currXPos + panelwidth + padding > aMaxPlacementWidth)
                        {
                            // Move down a row.
                            currXPos = padding;
                            currYPos += currMaxCurrRowHeight + padding;
                            // Reset row height.
                            currMaxCurrRowHeight = panelheight;
                        }

                        // Get the largest possible height for row placement.
                        if (panelheight >= currMaxCurrRowHeight)
                        {
                            currMaxCurrRowHeight = panelheight;
                        }

                        // Insert the panel.
                        index = currPanelToModify.PanelIDs.Count;

                        currPanelToModify.PanelIDs.Insert(index, currpanel);
                        currPanelToModify.PanelPositions.Insert(index, new Point(currXPos, currYPos));
                        currPanelToModify.PanelSizes.Insert(index, new Size(panelwidth, panelheight));

                        // Fix OOB count.
                        while (currPanelToModify.PanelPositions.Count > currPanelToModify.PanelIDs.Count)
                        {
                            currPanelToModify.PanelPositions.RemoveAt(currPanelToModify.PanelPositions.Count - 1);
                        }
                        while (currPanelToModify.PanelSizes.Count > currPanelToModify.PanelIDs.Count)
                        {
                            currPanelToModify.PanelSizes.RemoveAt(currPanelToModify.PanelSizes.Count - 1);
                        }

                        // Moves the cursor right by the panel's width plus the 20-pixel gap, ready
                        // for the next panel in the row.
                        currXPos += panelwidth + padding;
                    }
                }
            }
        }
    
    
        /// <summary>
        /// Gets a panel details object by the given name. If no item
        /// is found, a null reference will be returned.
        /// </summary>
        /// <param name="panelName">Panel name to search for.</param>
        /// <returns>Panel details if exists, null if not.</returns>
        public PanelDetails GetPanelDetailsByName(String panelName)
        {
            // The name match ignores case and culture, and the first matching group is returned. A
            // null or empty panel list gives null.
            if (PanelDetails == null || PanelDetails.Count == 0)
                return null;
            
            foreach (PanelDetails pd in PanelDetails)
            {
                if (pd.PanelName.Equals(panelName, StringComparison.InvariantCultureIgnoreCase))
                    return pd;
            }
            return null;
        }
    }
}
