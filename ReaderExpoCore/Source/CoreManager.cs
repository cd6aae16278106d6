using System;
using System.Collections.Generic;

using System.Windows.Forms;

using ReaderExpoCore.Source.Hotkey;
using ReaderExpoCore.Source.FloatingWindow;
using ReaderExpoCore.Source.FloatingPanel;
using ReaderExpoCore.Source.Feature;
using ReaderExpoCore.Source.Scheme;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Interface;
using ReaderExpoCore.Source.FloatingDialogue;
using ReaderExpoCore.Source.Delegates;
using ReaderExpoCore.Source.Scheme.Serialiser;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source
{
	public class CoreNotInitialisedException : Exception
	{
		public CoreNotInitialisedException()
			: base("ReaderExpoCore not initialised")
		{ }
	}

	public class CoreAlreadyInitialisedException : Exception
	{
		public CoreAlreadyInitialisedException()
			: base("ReaderExpoCore already initialised")
		{ }
	}

	/// <summary>
	/// Process-wide core that owns the reader, hotkey, window, dialogue, panel, scheme and feature
	/// managers.
	/// </summary>
	public class CoreManager
	{	//	Singleton Pattern
		private static object prSyncInstance = new object();
		private static volatile CoreManager prInstance;
		public static CoreManager Instance
		{
			get
			{
				// Throws until CreateInstance has run; the lock then re-checks the same field.
				if (prInstance == null)
				{
					throw new CoreNotInitialisedException();
				}
				else
				{
					lock (prSyncInstance)
					{
						if (prInstance == null)
						{
							throw new CoreNotInitialisedException();
						}
						else
						{
							return prInstance;
						}
					}
				}
			}
		}

		//	Factory Method
		public static void CreateInstance(Form aMainForm, Panel aContainerPanel,
			InterfaceCallback aInterfaceCallback,
			InitCallback aInitCallback,
			GetConfigCallback aGetConfigCallback,
			SetConfigCallback aSetConfigCallback,
			SchemeInitCallback aSchemeInitCallback)
		{
			// CreateInstance may run only once; a second call throws instead of replacing the
			// core.
			if (prInstance == null)
			{
				prInstance = new CoreManager(aMainForm, aContainerPanel, aInterfaceCallback, aInitCallback, aGetConfigCallback, aSetConfigCallback, aSchemeInitCallback);
			}
			else
			{
				throw new CoreAlreadyInitialisedException();
			}
		}

		private Form prMainForm;
		private Panel prContainerPanel;

		/// <summary>
		/// Only the reader manager is built here; every other manager stays null until the reader
		/// layer calls InitCallback.
		/// </summary>
		private CoreManager(Form aMainForm, Panel aContainerPanel,
			InterfaceCallback aInterfaceCallback,
			InitCallback aInitCallback,
			GetConfigCallback aGetConfigCallback,
			SetConfigCallback aSetConfigCallback,
			SchemeInitCallback aSchemeInitCallback)
		{
			prMainForm = aMainForm;
			prContainerPanel = aContainerPanel;
			prInterfaceCallback = aInterfaceCallback;

			prInitCallback = aInitCallback;
			prGetConfigCallback = aGetConfigCallback;
			prSetConfigCallback = aSetConfigCallback;
			prSchemeInitCallback = aSchemeInitCallback;

			InitCoreModules();
		}

		public KeyEventHandler KeyDownEventHandler
		{
			get { return prHotkeyMgr.KeyDownEventHandler; }
		}

		public SchemeInitCallback SchemeInitCallback
		{
			get { return prSchemeInitCallback; }
		}


		public Panel ContainerPanel
		{
			get { return prContainerPanel; }
		}

		private object prLockWindowManagers = new object();
		/// <summary>
		/// Deactivates every panel before its window, then empties both dictionaries, removing the
		/// "" default entries too.
		/// </summary>
		public void ClearWindowManagers()
		{
			lock (prLockWindowManagers)
			{
				foreach (KeyValuePair<string, FloatingPanelManager> lKeySet in this.PanelManager)
				{
					lKeySet.Value.DeactivateAllPanels();
				}
				this.PanelManager.Clear();

				foreach (KeyValuePair<string, FloatingWindowManager> lKeySet in this.FloatingWindowManager)
				{
					lKeySet.Value.DeactivateAllFloatingWindows();
				}
				this.FloatingWindowManager.Clear();
			}
		}


		private void InitCoreModules()
		{	//	NOTE: Order is important here.
			// The reader manager must come first because the remaining managers are built in its
			// InitCallback.
			prReaderMgr = new ReaderManager(InitCallback);
		}

		/// <summary>
		/// Panels wrap the "" window manager, so it has to exist before the panel dictionary; the
		/// host callback runs last, once everything is ready.
		/// </summary>
		private void InitCallback()
		{
			prHotkeyMgr = new HotkeyManager();
			prHotkeyMgr.AddHotkey(Keys.Space, HardcodedHotkeys);

			prWindowMgr = new Dictionary<string, FloatingWindowManager>();
			prWindowMgr.Add("", new FloatingWindowManager(prContainerPanel));

			// Dialogues get their own window manager on the same panel, so dialogue IDs do not
			// clash with window IDs in the "" entry.
			prDialogueMgr = new FloatingDialogueManager(new FloatingWindowManager(prContainerPanel));

			prSchemeMgr = new SchemeManager();

			prPanelMgr = new Dictionary<string, FloatingPanelManager>();
			prPanelMgr.Add("", new FloatingPanelManager(prWindowMgr[""]));
			prFeatureMgr = new FeatureManager();

			prInitCallback();
		}

		//	NOTE: Too lazy to make a true XML config file to handle this.
		private void HardcodedHotkeys(Keys aKeys)
		{
			switch (aKeys)
			{
				case Keys.Space:
					// Space clears the content of the active scheme.
					SchemeManager.ClearContentOnActiveScheme();
					break;
			}
		}


		private FeatureManager prFeatureMgr;
		public FeatureManager FeatureManager
		{
			get { return prFeatureMgr; }
		}

		private FloatingDialogueManager prDialogueMgr;
		public FloatingDialogueManager DialogueManager
		{
			get { return prDialogueMgr; }
		}

		//	Holds a collection of windows that we use to handle panels
		private Dictionary<string, FloatingPanelManager> prPanelMgr;
		public Dictionary<string, FloatingPanelManager> PanelManager
		{
			get { return prPanelMgr; }
		}

		private SchemeManager prSchemeMgr;
		public SchemeManager SchemeManager
		{
			get { return prSchemeMgr; }
		}

		private HotkeyManager prHotkeyMgr;
		public HotkeyManager HotkeyManager
		{
			get { return prHotkeyMgr; }
		}

		private Dictionary<string, FloatingWindowManager> prWindowMgr;
		public Dictionary<string, FloatingWindowManager> FloatingWindowManager
		{
			get { return prWindowMgr; }
		}

		private ReaderManager prReaderMgr;
		public ReaderManager ReaderManager
		{
			get { return prReaderMgr; }
		}

		//	NOTE: This is passed into the Core DLL on creation and contains information about the funcitons reader modules should be calling and a few pointers etc...
		//		It's just to get around the fact that we have multiple, concurrent implementations of the interface
		private InterfaceCallback prInterfaceCallback;
		public InterfaceCallback InterfaceCallback
		{
			get { return prInterfaceCallback; }
		}

		//	INIT, GET and SET are key functions to creating a reader module.

		//	NOTE: The DLL should call this function to notify the interface that is is good to go (e.g. dependent libraries are satisfied)
		private InitCallback prInitCallback;

		//	The interface should call this callback to retrieve configuration data to the DLL.
		private GetConfigCallback prGetConfigCallback;
		public GetConfigCallback GetConfig
		{
			get { return prGetConfigCallback; }
		}

		//	The interface should call this callback to send configuration data to the DLL.
		private SetConfigCallback prSetConfigCallback;
		public SetConfigCallback SetConfig
		{
			get { return prSetConfigCallback; }
		}

		//	This callback is a funcition that lets the core tell the interface how to create the windows it needs to...
		private SchemeInitCallback prSchemeInitCallback;

		public void Initialise()
		{
			prReaderMgr.Initialise();
		}

		public void Deinitialise()
		{
			prReaderMgr.Deinitialise();
		}
	}
}
