using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ReaderExpoCore.Source.FloatingPanel;
using System.Drawing;
using TORRADOR.Readers.FullPage;
using ReaderExpoCore.Source.FloatingWindow;
using ReaderExpoCore.Source.Hotkey;
using ReaderExpoCore.Source.Scheme.Serialiser;
using System.Xml;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.Scheme
{
    using Reader = TORRADOR.Readers.FullPage.Reader;

    #region SCHEME MANAGER
    /// <summary>Allows hiding and showing of schemes.</summary>
    public sealed class SchemeManager
    {
        #region SCHEMEMANAGER VARS
        // A list of available schemes.
        private List<Scheme> prSchemes;
        // The current scheme.
        private String prActiveScheme = "";
        // The locker.
        private Object prLockerSchemes = new Object();

        #endregion

        #region CONSTRUCTOR

        public SchemeManager()
        {
            // Scheme order in this list is the order used by SchemeNames, hotkey lookup and the
            // saved file.
            prSchemes = new List<Scheme>();
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// The current version of the schemes.xml file used.
        /// </summary>
        internal VersionNumber SchemesFileVersion
        {
            // Files written by SerialiseSchemes always carry this version. DeserialiseSchemes
            // upgrades 1.1 and 1.2 files to it and refuses anything newer.
            get { return new VersionNumber(1, 3); }
        }
        
        
        /// <summary>
        /// A list of all schemes available.
        /// </summary>
        public List< String > SchemeNames
        {
            get
            {
                // This builds a new list on each call, so adding to or removing from it leaves the
                // managed schemes unchanged.
                List<String> ns = new List<string>();
                foreach (Scheme s in prSchemes)
                    ns.Add(s.Name);

                return ns;
            }
        }

        /// <summary>
        /// The name of the currently active scheme. (Can be null)
        /// </summary>
        public String ActiveSchemeName
        {
            // This is null after HideScheme and stays null if a later ShowScheme fails. It is only
            // set after a scheme has been shown and its plugins switched.
            get { return prActiveScheme; }
        }

        /// <summary>
        /// A list of schemes containing all the available schemes.
        /// </summary>
        public List<Scheme> Schemes
        {
            // This returns the live list rather than a copy. Adding to it directly skips repair,
            // hotkey registration and saving, unlike AddScheme.
            get { return prSchemes; }
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary> Returns the specified scheme. </summary>
        /// <param name="aName"> The name of the scheme. </param>
        public Scheme GetScheme(String aName)
        {
            Scheme scheme = null;
            // A null or empty name skips the search and falls through to the warning, so callers
            // get null and an error rather than an exception.
            if (aName != null && aName.Length > 0)
            {
                foreach (Scheme s in Schemes)
                {
                    if (s.Name == aName)
                    {
                        scheme = s;
                        break;
                    }
                }
            }

            if (scheme == null)
            {
                ErrorManager.Instance.FireError( MessageLevel.Warning,
                                                 String.Format("Could not find scheme {0}.", aName),
                                                 null );

                return null;
            }

            return scheme;
        }

        /// <summary> Returns true if the scheme manager contains the scheme
        /// with the specified name. </summary>
        /// <param name="aName"> The name of the scheme. </param>
        public bool HasScheme( String aName )
        {
            bool hasScheme = false;
            
            // A null name throws here. Callers that may pass null, such as HasActiveScheme and
            // ShowScheme, check for it first.
            if (aName.Length > 0)
            {
                foreach (Scheme s in prSchemes)
                {
                    if (s.Name == aName)
                    {
                        hasScheme = true;
                        break;
                    }
                }
            }

            return hasScheme;
        }

        /// <summary> Returns the active scheme. </summary>
        public Scheme GetActiveScheme()
        {
            // With no active scheme this fires a "Could not find scheme" warning and returns null,
            // so call HasActiveScheme first if silence is wanted.
            return GetScheme( ActiveSchemeName );
        }

        /// <summary> Returns true if there is an active scheme. </summary>
        public bool HasActiveScheme()
        {
            if (ActiveSchemeName == null)
                return false;
            
            return HasScheme( ActiveSchemeName );
        }

        /// <summary> Adds a scheme to the list of schemes. The scheme is
        /// repaired before it is added. </summary>
        /// <param name="aScheme"> The scheme to add. </param>
        public void AddScheme( Scheme aScheme )
        {
            // Check whether such a scheme exists.
            if ( HasScheme( aScheme.Name ) )
            {
                ErrorManager.Instance.FireError( MessageLevel.Warning,
                                                 String.Format("Couldn't add new scheme {0} because a scheme by that name already exists.", aScheme.Name),
                                                 null );
            }
            else
            {
                // Repairs the scheme before adoption.
                aScheme = RepairScheme(aScheme);

                // Register the hotkey with the core manager.
                CoreManager.Instance.HotkeyManager.AddHotkey( aScheme.Hotkey,
                                                              new HotkeyCallback( HotkeyPressed ) );

                // The hotkey is registered before the scheme is stored. Each accepted scheme
                // therefore costs one registration, which RemoveScheme undoes.
                prSchemes.Add( aScheme );

                // Every successful add rewrites UserSchemes.xml, so a load that adds many schemes
                // writes the file once per scheme.
                SaveSchemes();
            }
        }

        /// <summary> Replaces a scheme with another scheme. </summary>
        /// <param name="aSchemeToReplace"> The name of the scheme to replace. </param>
        /// <param name="aReplacement"> The scheme that takes its place. </param>
        public void ReplaceScheme( String aSchemeToReplace,
                                   Scheme aReplacement )
        {
            // This loop does not stop at the first match, so every scheme with that name is
            // replaced. Hotkeys are not re-registered and nothing is saved.
            for (int i = 0; i < prSchemes.Count; i++)
            {
                if (prSchemes[i].Name == aSchemeToReplace)
                    prSchemes[i] = aReplacement;
            }
        }

        /// <summary> Repairs a given scheme so that all panels set to display in that
        /// scheme are compatible with the floating panels in the scheme. </summary>
        /// <param name="aScheme"> Scheme for repair. </param>
        private Scheme RepairScheme( Scheme aScheme )
        {
            Scheme retScheme = aScheme;

            // For each panel listed in the PanelDetails
            foreach (PanelDetails pd in retScheme.PanelDetails)
            {
                // Retrieve its panel IDs. A copy is used due to the removeat method used later.
                EnumContainer[] currPanelsToShow = new EnumContainer[pd.PanelIDs.Count];
                pd.PanelIDs.CopyTo(currPanelsToShow);

                FloatingPanelManager currPanel = CoreManager.Instance.PanelManager.ContainsKey(pd.PanelName) ?
                                CoreManager.Instance.PanelManager[pd.PanelName] : null;

                // Panel groups with no panel manager are left untouched, so a scheme added before
                // its panels exist keeps every ID.
                if (currPanel != null)
                {
                    foreach (EnumContainer panelID in currPanelsToShow)
                    {
                        // If the panel doesn't exist, remove it.
                        // OR if the panel is disabled
                        if (!currPanel.HasPanel(panelID) || currPanel.GetPanel(panelID).Disabled)
                        {
                            // Compare its ID to this scheme's panel list and remove it.
                            for (int i = 0; i < pd.PanelIDs.Count; i++)
                            {
                                if (pd.PanelIDs[i] == panelID)
                                {
                                    // Positions and sizes are kept index-aligned with PanelIDs.
                                    // Each list is guarded because it may be shorter than
                                    // PanelIDs, for example in files that store no sizes.
                                    if (pd.PanelIDs.Count > i)
                                        pd.PanelIDs.RemoveAt(i);
                                    if (pd.PanelPositions.Count > i)
                                        pd.PanelPositions.RemoveAt(i);
                                    if (pd.PanelSizes.Count > i)
                                        pd.PanelSizes.RemoveAt(i);
                                    // Only the first matching entry is removed per snapshot item.
                                    // An ID that is listed twice is visited twice in the snapshot,
                                    // so both copies are removed.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return retScheme;
        }

        /// <summary> Removes all schemes. </summary>
        public void RemoveAllSchemes()
        {
            // RemoveScheme removes from prSchemes, so iterating the live list here would throw
            // once the collection changed.
            Scheme[] removalScheme = new Scheme[prSchemes.Count];
            prSchemes.CopyTo(removalScheme);

            foreach (Scheme s in removalScheme)
                RemoveScheme(s.Name);
        }

        /// <summary> Removes a scheme from the list of schemes. </summary>
        /// <param name="aName"> The name of the scheme to remove. </param>
        public void RemoveScheme( String aName )
        {
            // Check whether such a scheme exists.
            if ( !HasScheme(aName) )
            {
                ErrorManager.Instance.FireError( MessageLevel.Warning,
                                                 String.Format("Could not find scheme {0} and so cannot remove the scheme.", aName),
                                                 null );
            }
            else
            {
                // Locally Store the scheme.
                Scheme scheme = GetScheme( aName );

                // Remove the hotkey from the core manager.
                CoreManager.Instance.HotkeyManager.RemoveHotkey( scheme.Hotkey );

                prSchemes.Remove( scheme );
            }
        }

        /// <summary> Creates a Windows.Form panel to show the schemes in and
        /// and sets up the framework for showing/hiding the floater panels. </summary>
        /// <param name="lScheme"> The scheme being shown. </param>
        public void CreateSchemePanels(Scheme aScheme)
        {
            // First clean the current scheme away.
            HideScheme(prActiveScheme);

            // Remove previous container panel stuff from the container panel in core
            // manager.
            foreach (Control c in CoreManager.Instance.ContainerPanel.Controls)
                if (c is TabControl)
                    CoreManager.Instance.ContainerPanel.Controls.Remove(c);

            Panel lPanel;

            // If the schemes has more than one panel in it,
            if (aScheme.PanelDetails.Count > 1)
            {
                // Setup tab control page.
                TabControl lTabControl = new TabControl();
                lTabControl.Dock = DockStyle.Fill;
                CoreManager.Instance.ContainerPanel.Controls.Add(lTabControl);

                // Go through each panel detail
                int currentTabNum = 0;
                foreach (PanelDetails pd in aScheme.PanelDetails)
                {
                    // Tab pages are added in order, so currentTabNum always indexes the page that
                    // was just added.
                    lTabControl.TabPages.Add(pd.PanelName);

                    // Create the new panel and add it to the TabControl that'll
                    // be shown on the Windows.Form.
                    lPanel = new Panel();
                    lPanel.Dock = DockStyle.Fill;
                    lPanel.AutoScroll = true;
                    lTabControl.TabPages[currentTabNum].Controls.Add(lPanel);   // Binding of control and tab page.

                    // Create a new FloatingWindowManager for this container.
                    CoreManager.Instance.FloatingWindowManager.Add( pd.PanelName,
                            new FloatingWindowManager( lPanel ) );

                    // Create a new FloatingPanelManager for each container. The container's
                    // window manager uses the current container window manager.
                    CoreManager.Instance.PanelManager.Add( pd.PanelName,
                            new FloatingPanelManager(CoreManager.Instance.FloatingWindowManager[pd.PanelName]) );

                    currentTabNum++;
                }
            }
            else // Only one panel in scheme
            {
                // The managers are keyed by the single group's PanelName, as the lookups by
                // PanelDetails.PanelName expect; a scheme with no group keys them by its name.
                String lName = aScheme.PanelDetails.Count > 0 ? aScheme.PanelDetails[0].PanelName : aScheme.Name;
                CoreManager.Instance.FloatingWindowManager.Add( lName,
                        new FloatingWindowManager( CoreManager.Instance.ContainerPanel ) );

                // Create a new FloatingPanelManager for each container. The container's
                // window manager uses the current container window manager.
                CoreManager.Instance.PanelManager.Add( lName,
                        new FloatingPanelManager(CoreManager.Instance.FloatingWindowManager[lName]) );
            }

            // Inform the UI to subscribe new form to shortcuts etc.
            CoreManager.Instance.SchemeInitCallback(aScheme.Name);
        }

        /// <summary> Shows the scheme. </summary>
        /// <param name="aName"> The name of the scheme to show. </param>
        public bool ShowScheme( String aName )
        {
            bool success;
            // The check, panel rebuild, plugin switch and active-name update all happen under one
            // lock, so two ShowScheme calls cannot interleave the teardown and rebuild.
            lock (prLockerSchemes)
            {
                success = true;

                if (aName == null || !HasScheme(aName))
                {
                    ErrorManager.Instance.FireError(MessageLevel.Warning,
                                                    String.Format("Could not show scheme '{0}'.", aName),
                                                    null);
                    success = false;
                }

                if (success)
                {
                    Scheme lScheme = GetScheme(aName);
                    CreateSchemePanels(lScheme);
                    // Positions are applied before HandleSchemeChange activates the panels with
                    // their stored positions, and the panels are already created at this point.
                    ResetPanelPositions(lScheme);

                    if (!HandleSchemeChange(aName, true))
                    {
                        ErrorManager.Instance.FireError(MessageLevel.Warning,
                        String.Format("Failed while attempting to show scheme {0}.", aName),
                        null);
                        success = false;
                    }
                }

                if (success)
                {
                    // Set active scheme to this.
                    prActiveScheme = aName;

                    // Commit the changes to the plugins
                    success = CoreManager.Instance.ReaderManager.CommitSettingChanges();

                    // Make sure that all dialogues are deactivated.
                    CoreManager.Instance.DialogueManager.DeactivateAllDialogues();
                }
            }
            return success;
        }


        /// <summary> Hides the scheme. </summary>
        /// <param name="aName"> The name of the scheme to hide. </param>
        public void HideScheme( String aName )
        {
            lock (prLockerSchemes)
            {
                // ClearWindowManagers runs whatever aName is, and the argument itself is never
                // used.
                CoreManager.Instance.ClearWindowManagers();
                prActiveScheme = null;
            }
        }

        /// <summary>
        /// Update the panel positions in the current scheme if the panels are active.
        /// </summary>
        public void UpdatePanelPositions()
        {
            bool success = true;

            // Check there is an active scheme
            if (!HasActiveScheme())
            {
                ErrorManager.Instance.FireError(MessageLevel.Warning,
                                                "Failed to save the panel positions because no scheme is active.",
                                                null);
                success = false;
            }

            if (success)
            {
                // Iterate through each Panel manager.
                foreach (KeyValuePair<String, FloatingPanelManager> kvp in CoreManager.Instance.PanelManager)
                {
                    // For each panel update its position in the current scheme.
                    PanelDetails lPanelDetails = GetActiveScheme().GetPanelDetailsByName(kvp.Key);

                    // This indexes PanelPositions and PanelSizes by i. HandleSchemeChange pads
                    // positions to the length of PanelIDs; sizes are padded below.
                    for (int i = 0; i < lPanelDetails.PanelIDs.Count; i++)
                    {
                        FloatingPanel.FloatingPanel lPanel = kvp.Value.GetPanel(lPanelDetails.PanelIDs[i]);

                        if (lPanel == null)
                        {
                            ErrorManager.Instance.FireError(MessageLevel.Warning,
                                                            String.Format("Unable to save panel {0}'s position because it could not be found.", lPanelDetails.PanelIDs[i].ToString()),
                                                            null);
                        }
                        else
                        {
                            lPanelDetails.PanelPositions[i] = new Point( lPanel.Left, lPanel.Top );
                            // Sizes are only captured for resizable panels, so fixed-size panels
                            // keep whatever size the scheme already held.
                            if ((lPanel.Capabilities & Capability.Resizable) != 0)
                            {
                                while (lPanelDetails.PanelSizes.Count <= i)
                                    lPanelDetails.PanelSizes.Add( new Size( lPanel.Width, lPanel.Height ) );
                                lPanelDetails.PanelSizes[i] = new Size( lPanel.Width, lPanel.Height );
                            }
                        }
                    }
                }
            }
        }

        /// <summary> Resets the position of all panels in the provided scheme to their
        /// internal settings values. The scheme need not be active when calling this. </summary>
        /// <param name="aScheme"> The scheme to reset the panels in. </param>
        public void ResetPanelPositions( Scheme aScheme )
        {
            if ( aScheme == null )
                return;

            // Update scheme with new values.
            foreach (PanelDetails pd in aScheme.PanelDetails)
            {
                for (int i = 0; i < pd.PanelIDs.Count; i++)
                {
                    // Check the panel ID is active
                    FloatingPanel.FloatingPanel lPanel = CoreManager.Instance.PanelManager.ContainsKey(pd.PanelName) ?
                                    CoreManager.Instance.PanelManager[pd.PanelName].GetPanel(pd.PanelIDs[i])
                                        : null;
                    if (lPanel == null)
                    {
                        ErrorManager.Instance.FireError( MessageLevel.Warning,
                                                         String.Format("Unable to reset panel {0}'s position because it could not be found.", pd.PanelIDs[i].ToString()),
                                                         null );
                    }
                    else if (pd.PanelPositions.Count > i)
                    {
                        lPanel.Left = pd.PanelPositions[i].X;
                        lPanel.Top = pd.PanelPositions[i].Y;
                        if ((pd.PanelSizes.Count > i) && ((lPanel.Capabilities & Capability.Resizable) != 0))
                        {
                            lPanel.Width = pd.PanelSizes[i].Width;
                            lPanel.Height = pd.PanelSizes[i].Height;
                        }
                    }
                }
            }

        }

        /// <summary> Imports schemes from an external file to the current path for
        /// the home config area. </summary>
        /// <param name="aPath"> The path of the file to import. </param>
        public void ImportSchemes( String aPath )
        {
            // A missing file is reported and the schemes stay as they are.
            if (!File.Exists(aPath))
            {
                ErrorManager.Instance.FireError( MessageLevel.Warning,
                                                 String.Format("Could not import schemes from {0}.", aPath),
                                                 null );
                return;
            }
            DeserialiseSchemes( aPath, false );
        }

        /// <summary> Exports the schemes for the user to an external path. </summary>
        /// <param name="aPath"> The path to export the schemes data to. </param>
        public void ExportSchemes( String aPath )
        {
            SerialiseSchemes( aPath );
        }

        /// <summary> Loads the schemes from file. </summary>
        public void LoadSchemes( bool aRevertToDefault )
        {
            // User schemes live under the config area. The shipped DefaultSchemes.xml under the
            // reader's config directory is only read as a fallback.
            DeserialiseSchemes( Path.Combine(
                                    Utilities.GetConfigAreaLocation(),
                                    "UserSchemes.xml" ),
                                aRevertToDefault );
        }

        /// <summary> Saves the schemes. </summary>
        public void SaveSchemes()
        {
            // SerialiseSchemes first copies live panel positions into the active scheme, so every
            // save also captures the current layout.
            SerialiseSchemes( Path.Combine(
                                    Utilities.GetConfigAreaLocation(),
                                    "UserSchemes.xml" ) );
        }

        public void ShowSchemeFromSettings(List<EnumContainer> aPanelIDs)
        {
        }

        /// <summary> Returns a (cloned) list of all the schemes in
        /// this scheme manager. </summary>
        public List<Scheme> GetAllSchemes()
        {
            // This is a shallow copy. The list is new, but the Scheme objects are shared with this
            // manager.
            Scheme[] lSchemeArray = new Scheme[prSchemes.Count];
            prSchemes.CopyTo(lSchemeArray, 0);
            return new List<Scheme>(lSchemeArray);
        }


        /// <summary> Clears the images displayed on all the panels within the 
        /// active scheme. </summary>
        public void ClearContentOnActiveScheme()
        {
            if (HasActiveScheme())
            {
                Scheme activeScheme = GetScheme(ActiveSchemeName);

                foreach (PanelDetails pd in activeScheme.PanelDetails)
                {
                    foreach (EnumContainer panel in pd.PanelIDs)
                    {
                        // Every group of the active scheme has a panel manager under its name.
                        FloatingPanelManager lPanelManager = CoreManager.Instance.PanelManager[pd.PanelName];
                        if (lPanelManager.HasPanel(panel))
                        {
                            FloatingPanel.FloatingPanel lPanel = lPanelManager.GetPanel(panel);
                            lPanel.ClearContent();
                        }
                    }
                }
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary> Called when a hotkey that is registered with a scheme is pressed. </summary>
        /// <param name="aKey"> The Key pressed. </param>
        private void HotkeyPressed( Keys aKey )
        {
            // Search through the schemes
            foreach (Scheme s in prSchemes)
            {
                if (aKey == s.Hotkey)
                {
                    // ShowScheme is synchronous, so the hotkey rebuilds the whole layout on the
                    // calling thread. Only the first scheme with this key is shown.
                    ShowScheme( s.Name );
                    break;
                }
            }
        }

        /// <summary> Handles changes to the scheme when needed. </summary>
        /// <param name="aName"> The scheme change. </param>
        /// <param name="aShowScheme"> True if the scheme is to be shown. </param>
        private bool HandleSchemeChange(String aName, bool aShowScheme)
        {
            bool success = true;
            // The name "Use Reader Settings" skips the existence check, but GetScheme below still
            // has to find it or lScheme is null.
            if (aName != "Use Reader Settings")
            {
                if (!(aName != null && HasScheme(aName)))
                {
                    ErrorManager.Instance.FireError(MessageLevel.Warning,
                    String.Format("Could not hide scheme {0}.", aName),
                    null);
                    success = false;
                }
            }

            if (success)
            {
                Scheme lScheme = GetScheme( aName );

                // Activate the plugins listed in the scheme.
                CoreManager.Instance.ReaderManager.DisableAllPlugins();
                CoreManager.Instance.ReaderManager.EnablePlugins(lScheme.ActivePlugins);

                // Iterate through each panel manager
                foreach (KeyValuePair<String, FloatingPanelManager> kvp in CoreManager.Instance.PanelManager)
                {
                    PanelDetails lPanelDetails = lScheme.GetPanelDetailsByName(kvp.Key);

                    if (lPanelDetails != null)
                    {
                        for (int j = 0; j < lPanelDetails.PanelIDs.Count; j++)
                        {
                            EnumContainer lPanelID = lPanelDetails.PanelIDs[j];

                            // Fill in panel positions if none exist in the scheme.
                            // This will expand the list of positions to be the same as
                            // the panel id list. The found positions stay where they are
                            // in the list but the new ones are placed at 0,0 as a default. 
                            if (lPanelDetails.PanelPositions.Count < lPanelDetails.PanelIDs.Count)
                            {
                                int resizeDiff = lPanelDetails.PanelIDs.Count - lPanelDetails.PanelPositions.Count;
                                // If there are no positions, last is -1 and the loop still adds
                                // exactly resizeDiff points, because the count depends only on the
                                // span from last to last plus resizeDiff.
                                int last = lPanelDetails.PanelPositions.Count - 1;

                                for (int k = last; k < last + resizeDiff; k++)
                                    lPanelDetails.PanelPositions.Add(new Point(0, 0));
                            }

                            // Activate the panel within this panel manager.
                            kvp.Value.ActivatePanel( lPanelID,
                                                     lPanelDetails.PanelPositions[j],
                                                     lScheme.FeatureParams.GetActiveParams() );
                        }
                    }
                }
            }

            return success;
        }

        /// <summary> Loads the scheme file and returns all the schemes that are within it.
        /// If deserialisation fails, no schemes will be returned. </summary>
        /// <param name="aPath"> The path to deserialise from. </param>
        /// <param name="aSchemesVersionNum"> The version number of the file used. </param>
        private List<Scheme> LoadSchemeFile( String aPath, out VersionNumber aSchemesVersionNum )
        {
            List<Scheme> lSchemes = new List<Scheme>();
            // Version 0.0 marks a file that failed to load. DeserialiseSchemes treats it as older
            // than 1.0.
            aSchemesVersionNum = new VersionNumber( 0, 0 );

            try
            {
                // Create the serialiser.
                SchemeSerialiser serialiser = new SchemeSerialiser( aPath );

                // Deserialise schemes.
                SchemeContainer container = serialiser.DeserialiseSchemes();
                aSchemesVersionNum = container.FileVersion;

                foreach (SerialisableScheme lSerialisableScheme in container.SerialisableSchemes)
                {
                    Scheme lScheme = SerialisableScheme.BuildScheme( lSerialisableScheme );
                    lSchemes.Add( lScheme );
                }
            }
            catch (Exception e)
            {
                ErrorManager.Instance.FireError(MessageLevel.SeriousError,
                    "Error deserialising schemes.",
                    e);
                // A partly read file is discarded completely, so callers never see a partial
                // scheme list.
                lSchemes.Clear();
                aSchemesVersionNum.Major = 0;
                aSchemesVersionNum.Minor = 0;
            }

            return lSchemes;
        }

        /// <summary> Serialise the schemes. </summary>
        /// <param name="aPath"> The path to serialise to. </param>
        private void SerialiseSchemes( String aPath )
        {
            // Update the scheme positions to reflect changes for serialisation
            // if in use.
            UpdatePanelPositions();

            // Create the serialiser.
            SchemeSerialiser serialiser = new SchemeSerialiser( aPath );

            // Create the serialisable container
            SchemeContainer container =
                        new SchemeContainer( new List<Scheme>(prSchemes), SchemesFileVersion );

            // Serialise the schemes that this object has currently.
            try
            {
                serialiser.SerialiseSchemes( container );
            }
            catch (Exception e)
            {
                ErrorManager.Instance.FireError( MessageLevel.MinorError,
                        "Failed to serialise schemes.",
                        e );
            }
        }

        /// <summary> Upgrades a scheme file to version 1.2 format. </summary>
        /// <param name="aPath"> The path to the schemes file. </param>
        /// <param name="lSchemes"> The list of schemes from the version 1.1 file. </param>
        /// <returns> True if successfully upgraded, false otherwise. </returns>
        private bool Upgrade1_1_to1_2(String aPath, List<Scheme> aSchemes)
        {
            // Remove all schemes to avoid duplication.
            RemoveAllSchemes();

            // Create an XML document of the doc
            XmlDocument lDoc = new XmlDocument();
            // Without a resolver, external DTDs and entities in the loaded file are not fetched.
            lDoc.XmlResolver = null;
            lDoc.Load(aPath);

            // Get all names of the schemes
            XmlNodeList lNodes = lDoc.GetElementsByTagName("puName");

            // Each puName is paired, in document order, with one puPanelDetails block. A differing
            // count would attach names to the wrong panels, so the upgrade stops and no schemes
            // are left loaded.
            if (lNodes.Count != aSchemes.Count)
            {
                ErrorManager.Instance.FireError( MessageLevel.SeriousError,
                                                 "Failed to upgrade scheme from version 1.1 to 1.2 due to scheme count mismatch.",
                                                 null);
                return false;
            }

            string str = lDoc.InnerXml;

            // Find all occurences of the panel details element in the XML doc and
            // add the element about the PanelName within that element.
            int lIndex = 0;
            int lIndexOf = str.IndexOf("<puPanelDetails>");

            // The loop uses "> 0" rather than ">= 0". That is sound because an element at index 0
            // would be the root, not a panel-details block.
            while (lIndexOf > 0)
            {
                str =
                    str.Insert(lIndexOf + 16,
                               "<SerialisablePanelDetails><puPanelName>" + lNodes[lIndex++].InnerText + "</puPanelName>");

                // Adjust for shift and find the end of the panel's scope
                lIndexOf = str.IndexOf("</puPanelDetails>", lIndexOf);

                // Add in the end element of the panel detail scope
                str =
                    str.Insert(lIndexOf,
                               "</SerialisablePanelDetails>");

                // Adjust for shift and find the NEXT panel detail scope. If
                // there isn't one then we'll end up with -1, which is out of range
                // and we'll end the while loop.
                lIndexOf = str.IndexOf("<puPanelDetails>", lIndexOf); 
            }

            // Change version number to 1.2
            str = str.Replace("<Minor>1</Minor>",
                              "<Minor>2</Minor>");

            // Replace the CR5400 scheme if there is one, otherwise add it.
            int lIndexOfCR = str.IndexOf("<puName>CR5400</puName>", StringComparison.InvariantCultureIgnoreCase );

            if( lIndexOfCR > 0 )
            {
                // The end value is a length measured from lIndexOfCR. The removal stops before the
                // closing SerialisableScheme tag, which is kept around the inserted resource.
                int end = str.IndexOf("</SerialisableScheme>", lIndexOfCR, StringComparison.InvariantCultureIgnoreCase ) - lIndexOfCR;
                str = str.Remove( lIndexOfCR, end );
                str = str.Insert( lIndexOfCR, Resources.CR5400Scheme );
            }
            else
                str = str.Insert(str.IndexOf("</SerialisableSchemes>"),
                                        "<SerialisableScheme>" +
                                        Resources.CR5400Scheme + "</SerialisableScheme>");

            // Replace the XML doc and save the file.
            lDoc.LoadXml(str);
            lDoc.Save(aPath);

            // We now have an upgraded file.
            // Try again now the version of the file has changed.
            VersionNumber lNum;
            // Reassigning the parameter only affects this method. The caller's list still holds
            // the schemes from before the upgrade.
            aSchemes = LoadSchemeFile( aPath, out lNum );

            foreach (Scheme s in aSchemes)
                AddScheme( s );

            // AddScheme already saved after each add. This final save also writes the file after
            // an empty load.
            SaveSchemes();

            return true;
        }
        
           
        /// <summary> Upgrades scheme to 1.3. </summary>
        /// <param name="aPath"> The file to load. </param>
        /// <param name="lSchemes"> The schemes </param>
        private bool Upgrade1_2_to1_3(String aPath, List<Scheme> aSchemes)
        {
            // Remove all schemes to avoid duplication.
            RemoveAllSchemes();

            // Create an XML document of the doc
            XmlDocument lDoc = new XmlDocument();
            lDoc.XmlResolver = null;
            lDoc.Load(aPath);

            // This edits the raw XML text, so the tags must match the exact format this serialiser
            // writes. An element written as "<puFeatureParams/>" without the space would not be
            // found.
            string str = lDoc.InnerXml;

            // Find the Barcodes scheme if it exists and add the element describing
            // the new feature param: "UseVisibleForBarcode". Only search as far as
            // the end of that scheme, as we don't want to add to all schemes,
            // just the Barcodes one.
            int lIndexOf = str.IndexOf("<puName>Barcodes</puName>");
            int lParamIndex = 0;
            // Search until the next scheme element, don't want to search past this.
            int endIndexOf = 0;

            if (lIndexOf > 0)
            {
                endIndexOf = str.IndexOf("</SerialisableScheme>", lIndexOf);
                lParamIndex = str.IndexOf("UseVisibleForBarcode", lIndexOf);

                // Check the new param isn't already there.
                if (!(lParamIndex > lIndexOf && lParamIndex < endIndexOf))
                {
                    // Find an empty feature param element within the scheme.
                    lParamIndex = str.IndexOf("<puFeatureParams />", lIndexOf);

                    // When endIndexOf is -1, every range test fails, so nothing is inserted.
                    if (lParamIndex > lIndexOf && lParamIndex < endIndexOf)
                    {
                        // Replace it with the new param.
                        str = str.Remove(lParamIndex, "<puFeatureParams />".Length);
                        str = str.Insert(lParamIndex, Resources.UseVisibleForBarcodeFeature);
                    }
                    else
                    {
                        // Find the opening feature param element within the scheme.
                        lParamIndex = str.IndexOf("<puFeatureParams>", lIndexOf);

                        if (lParamIndex > lIndexOf && lParamIndex < endIndexOf)
                        {
                            // Insert this new param after that point.
                            str = str.Insert((lParamIndex + "<puFeatureParams>".Length), Resources.UseVisibleForBarcodeFeatureInner);
                        }
                    }
                }
            }

            // Find the AAMVA licences scheme if it exists and add the element describing
            // the new feature param: "UseVisibleForBarcode". Only search as far as
            // the end of that scheme, as we don't want to add to all schemes,
            // just the AAMVA Licences one.
            lIndexOf = str.IndexOf("<puName>AAMVA Licences</puName>");
            lParamIndex = 0;
            endIndexOf = 0;

            if (lIndexOf > 0)
            {
                endIndexOf = str.IndexOf("</SerialisableScheme>", lIndexOf);
                lParamIndex = str.IndexOf("UseVisibleForBarcode", lIndexOf);

                // Check the new param isn't already there.
                if (!(lParamIndex > lIndexOf && lParamIndex < endIndexOf))
                {
                    // Find an empty feature param element within the scheme.
                    lParamIndex = str.IndexOf("<puFeatureParams />", lIndexOf);

                    if (lParamIndex > lIndexOf && lParamIndex < endIndexOf)
                    {
                        // Replace it with the new param.
                        str = str.Remove(lParamIndex, "<puFeatureParams />".Length);
                        str = str.Insert(lParamIndex, Resources.UseVisibleForBarcodeFeature);
                    }
                    else
                    {
                        // Find the opening feature param element within the scheme.
                        lParamIndex = str.IndexOf("<puFeatureParams>", lIndexOf);

                        if (lParamIndex > lIndexOf && lParamIndex < endIndexOf)
                        {
                            // Insert this new param after that point.
                            str = str.Insert((lParamIndex + "<puFeatureParams>".Length), Resources.UseVisibleForBarcodeFeatureInner);
                        }
                    }
                }
            }
            
            // Change version number to 1.3
            str = str.Replace("<Minor>2</Minor>",
                              "<Minor>3</Minor>");
            
            // Replace the XML doc and save the file.
            lDoc.LoadXml(str);
            lDoc.Save(aPath);

            // We now have an upgraded file.
            // Try again now the version of the file has changed.
            VersionNumber lNum;
            aSchemes = LoadSchemeFile(aPath, out lNum);

            foreach (Scheme s in aSchemes)
                AddScheme(s);

            SaveSchemes();

            return true;
        }

        /// <summary> Deserialise Schemes from the provided path. </summary>
        /// <param name="aPath"> The path to deserialise the schemes from. </param>
        /// <param name="aRevertToDefault"> True to revert to default schemes. </param>
        private void DeserialiseSchemes( String aPath, bool aRevertToDefault )
        {
            // An explicit revert, or a missing user file, loads the shipped defaults. The result
            // is still saved to and upgraded at aPath, the user path.
            if ((aRevertToDefault) || (!File.Exists(aPath)) )
            {
                // Obtain the cfg directory
                ReaderSettings rs;
                // The default template lives in the reader's configuration directory, which is
                // read from the reader SDK settings.
                Reader.GetSettings( out rs );
                
                String lTemplatePath = Path.Combine(rs.puCfgDir, "DefaultSchemes.xml");

                // Check that the DefaultSchemes.xml file exists and revert
                // to it.
                if (!File.Exists(lTemplatePath))
                {
                    if (aRevertToDefault)
                    {
                        ErrorManager.Instance.FireError( MessageLevel.MinorError,
                                "Failed to revert to default schemes.",
                                null );
                    }
                    else
                    {
                        ErrorManager.Instance.FireError( MessageLevel.SeriousError,
                                "Failed to load schemes, and additionally " +
                                "failed to revert to default schemes.",
                                null );
                    }
                    return;
                }

                // Remove all schemes first, we don't want to keep any schemes
                // we've just normalised.
                RemoveAllSchemes();

                // Load the default file
                VersionNumber lNum;
                List<Scheme> lSchemes = LoadSchemeFile( lTemplatePath, out lNum );
                
                // Templates at version 1.0 or older only raise a warning. Nothing is added, but
                // the empty set is still saved to aPath below.
                if (lNum.CompareTo( new VersionNumber( 1, 0 ) ) < 0)
                {
                    ErrorManager.Instance.FireError( MessageLevel.MinorError,
                                                     "The scheme template is from a beta release of this application.",
                                                     null );
                }
                else if (lNum.CompareTo( new VersionNumber( 1, 0 ) ) == 0)
                {
                    ErrorManager.Instance.FireError( MessageLevel.MinorError,
                                                     "The scheme template is from a beta release of this application.",
                                                     null );
                }
                else if (lNum.CompareTo( new VersionNumber( 1, 1 ) ) == 0)
                {
                    // The template is upgraded as a copy at the user path.
                    File.Copy( lTemplatePath, aPath, true );
                    // If the 1.1 file was upgraded to 1.2, upgrade 1.2 to 1.3
                    if (Upgrade1_1_to1_2( aPath, lSchemes ))
                        Upgrade1_2_to1_3( aPath, lSchemes );
                }
                else if (lNum.CompareTo( new VersionNumber( 1, 2 ) ) == 0)
                {
                    File.Copy( lTemplatePath, aPath, true );
                    Upgrade1_2_to1_3( aPath, lSchemes );
                }
                else if (lNum.CompareTo( SchemesFileVersion ) == 0)
                {
                    foreach (Scheme s in lSchemes)
                        AddScheme( s );
                }
                else if (lNum.CompareTo( SchemesFileVersion ) > 0)
                {
                    ErrorManager.Instance.FireError( MessageLevel.SeriousError,
                                                     "Failed to revert scheme to template because it has an unknown version.",
                                                     null );
                    // A newer template returns before saving, so the user file is left unchanged
                    // but the manager is now empty.
                    return;
                }

                // Save the schemes.
                SaveSchemes();
            }
            else
            {
                // The manager is cleared before loading. A failed or unknown-version file
                // therefore leaves no schemes loaded.
                RemoveAllSchemes();
                
                // Load the NEW file
                VersionNumber lNum;
                List<Scheme> lSchemes = LoadSchemeFile( aPath, out lNum );

                if (lNum.CompareTo( new VersionNumber( 1, 0 ) ) < 0)
                {
                    // Files older than 1.0, including ones that failed to parse as version 0.0,
                    // fall back to the shipped defaults. The defaults then overwrite the user
                    // file.
                    DeserialiseSchemes( aPath, true );
                }
                else if (lNum.CompareTo( new VersionNumber( 1, 0 ) ) == 0)
                {
                    DeserialiseSchemes( aPath, true );
                }
                else if (lNum.CompareTo( new VersionNumber( 1, 1 ) ) == 0)
                {
                    // If the 1.1 file was upgraded to 1.2, upgrade 1.2 to 1.3
                    if (Upgrade1_1_to1_2( aPath, lSchemes ))
                        Upgrade1_2_to1_3( aPath, lSchemes );
                }
                else if (lNum.CompareTo( new VersionNumber( 1, 2 ) ) == 0)
                {
                    Upgrade1_2_to1_3( aPath, lSchemes );
                }
                else if (lNum.CompareTo( SchemesFileVersion ) == 0)
                {
                    foreach (Scheme s in lSchemes)
                        AddScheme( s );

                    SaveSchemes();
                }
                else if (lNum.CompareTo( SchemesFileVersion ) > 0)
                {
                    // A newer file is neither loaded nor overwritten, and the manager stays empty.
                    ErrorManager.Instance.FireError( MessageLevel.SeriousError,
                                                 "Failed to load scheme because it " +
                                                 "has an unknown version, the scheme " +
                                                 "file cannot be replaced.",
                                                 null );
                }
            }
        }

        #endregion
    }
    #endregion SCHEME MANAGER

    #region PANEL DETAILS
    /// <summary>
    /// A small wrapper class so that a panel name can be associated
    /// with the panel ID list, position and size list. Is done within its own
    /// class for easier serialisation.
    /// </summary>
    public sealed class PanelDetails
    {
        /// <summary>
        /// Constructor of said class.
        /// </summary>
        public PanelDetails(String aPanelName, List<EnumContainer> aPanelIDs, List<Point> aPanelPositions, List<Size> aPanelSizes)
        {
            prPanelName = aPanelName;
            // The lists are stored by reference, so callers share them with this object.
            // RepairScheme and UpdatePanelPositions edit them in place.
            prPanelIDs = aPanelIDs;
            prPanelPositions = aPanelPositions;
            prPanelSizes = aPanelSizes;
        }

        /// <summary>
        /// Constructor of said class.
        /// </summary>
        public PanelDetails()
        {
            prPanelName = String.Empty;
            prPanelIDs = new List<EnumContainer>();
            prPanelPositions = new List<Point>();
            prPanelSizes = new List<Size>();
        }

        private String prPanelName;
        private List<EnumContainer> prPanelIDs;
        private List<Point> prPanelPositions;
        private List<Size> prPanelSizes;

        /// <summary>
        /// The name of the panel.
        /// </summary>
        public String PanelName
        {
            get { return prPanelName; }
            set { prPanelName = value; }
        }

        /// <summary>
        /// Index i in PanelIDs, PanelPositions and PanelSizes describes the same panel.
        /// PanelPositions and PanelSizes may be shorter than PanelIDs, and readers check the count
        /// first.
        /// </summary>
        public List<EnumContainer> PanelIDs
        {
            get { return prPanelIDs; }
            set { prPanelIDs = value; }
        }
        public List<Point> PanelPositions
        {
            get { return prPanelPositions; }
            set { prPanelPositions = value; }
        }
        public List<Size> PanelSizes
        {
            get { return prPanelSizes; }
            set { prPanelSizes = value; }
        }
    }
    #endregion PANEL DETAILS
}
