/*
 * Keeps every floating window by integer ID, tracks which ones are active and shows the active
 * windows as children of one container panel. Activation happens in two steps. First,
 * ActivateFloatingWindow adds the window hidden and prepares its back buffer. Then a one-shot 10
 * ms timer fires on a worker thread, DoActivationHelper marshals it onto the thread that built
 * prThreadHelper, and DoActivation calls OnActivation and shows the window. Deactivation takes the
 * window out of the container at once, and container resizes are passed on to every active window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ReaderExpoCore.Source.FloatingWindow
{
    using System.Timers;
    using ReaderExpoCore.Source.Utils;

    public sealed class FloatingWindowManager
    {
        private Dictionary<int, FloatingWindow> prWindows;
        /// <summary>
        /// Priority recorded for each window ID: Normal when the window is added without one, and
        /// removed together with the window.
        /// </summary>
        private Dictionary<int, ZOrderPriority> prZOrderPriority;
        /// <summary>
        /// IDs currently shown in the container. A window counts as active only while its ID is
        /// here, and DoActivation checks this list to drop a pending activation.
        /// </summary>
        private List<int> prActiveWindows;
        private Panel prContainerPanel;
        private Control prThreadHelper = null;

        public FloatingWindowManager(Panel aContainerPanel)
        {
            prContainerPanel = aContainerPanel;
            prWindows = new Dictionary<int, FloatingWindow>();
            prActiveWindows = new List<int>();
            prZOrderPriority = new Dictionary<int, ZOrderPriority>();
            prContainerPanel.Resize += new System.EventHandler(ContainerPanel_Resize);

            // Creating the control here gives it a handle owned by the constructing thread, and
            // Invoke runs delegates on that thread. The manager should therefore be built on the
            // UI thread for activations to land there.
            prThreadHelper = new Control();
            prThreadHelper.CreateControl();
        }

        public Panel ContainerPanel
        {
            get { return prContainerPanel; }
            set
            {
                // Resize events and the active windows move to the new container.
                prContainerPanel.Resize -= new System.EventHandler(ContainerPanel_Resize);
                prContainerPanel = value;
                prContainerPanel.Resize += new System.EventHandler(ContainerPanel_Resize);
                foreach (int lUniqueID in prActiveWindows)
                {
                    // Adding a window to the new panel's Controls also takes it off the old panel,
                    // because a control has only one parent.
                    prContainerPanel.Controls.Add(prWindows[lUniqueID]);
                }
            }
        }

        public void AddFloatingWindow(FloatingWindow aControl)
        {
            // Re-adding an ID replaces the old window, deactivated and taken out of the container.
            DeactivateFloatingWindow(aControl.UniqueID);
            prWindows.Remove(aControl.UniqueID);
            prZOrderPriority[aControl.UniqueID] = ZOrderPriority.Normal;
            prWindows[aControl.UniqueID] = aControl;
        }

        public void AddFloatingWindow(FloatingWindow aWindow, ZOrderPriority aZOrderPriority)
        {
            DeactivateFloatingWindow(aWindow.UniqueID);
            prWindows.Remove(aWindow.UniqueID);
            prZOrderPriority[aWindow.UniqueID] = aZOrderPriority;
            prWindows[aWindow.UniqueID] = aWindow;
        }

        public void RemoveFloatingWindow(int aUniqueID)
        {
            // Deactivating first takes the window out of the container; every step ignores an
            // unknown ID.
            DeactivateFloatingWindow(aUniqueID);
            prWindows.Remove(aUniqueID);
            prZOrderPriority.Remove(aUniqueID);
        }

        public void ActivateFloatingWindow(int aUniqueID)
        {
            // Unknown IDs and windows that are already active are ignored, so a second call during
            // the delay does not start a second timer.
            if (prWindows.ContainsKey(aUniqueID) && !prActiveWindows.Contains(aUniqueID))
            {
                prActiveWindows.Add(aUniqueID);
                prContainerPanel.Controls.Add(prWindows[aUniqueID]);
                prWindows[aUniqueID].ClearContent();
                prWindows[aUniqueID].BringToFront();
                // The window stays hidden while its content is cleared and its back buffer drawn,
                // and it becomes visible only after OnActivation succeeds.
                prWindows[aUniqueID].Visible = false;
                prWindows[aUniqueID].CreateBackBuffer();
                prWindows[aUniqueID].Refresh();

                // The WindowTimer carries the window ID to the elapsed handler, and AutoReset
                // false makes it fire only once.
                WindowTimer lTimer = new WindowTimer(aUniqueID);
                lTimer.Interval = 10;
                lTimer.AutoReset = false;
                lTimer.Elapsed += new ElapsedEventHandler(DoActivationHelper);
                lTimer.Enabled = true;
                GC.KeepAlive(lTimer);
            }
        }

        private void DoActivationHelper(object aSender, ElapsedEventArgs aEventArgs)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the call is
            // marshalled with Invoke, which blocks until DoActivation has run on the helper
            // control's thread.
            if (prThreadHelper.InvokeRequired)
            {
                ElapsedEventHandler lDelegate = new ElapsedEventHandler(DoActivation);
                object[] lParameters = new object[] { aSender, aEventArgs };

                prThreadHelper.Invoke(lDelegate, lParameters);
            }
            else
            {
                DoActivation(aSender, aEventArgs);
            }
        }

        private void DoActivation(object aSender, ElapsedEventArgs aEventArgs)
        {
            if (aSender is WindowTimer)
            {
                WindowTimer lTimer = aSender as WindowTimer;
                lTimer.Enabled = false;
                lTimer.Dispose();
                // The window may have been removed or deactivated during the delay, in which case
                // activation is skipped.
                if (prActiveWindows.Contains(lTimer.UniqueID))
                {
                    bool lOK = true;
                    try
                    {
                        // If OnActivation throws, the error is reported and the window stays in
                        // the active list and the container, but hidden.
                        prWindows[lTimer.UniqueID].OnActivation();
                    }
                    catch (System.Exception ex)
                    {
                        ErrorManager.Instance.FireError(MessageLevel.SeriousError, "Failed to activate window " + prWindows[lTimer.UniqueID].Name, ex);
                        lOK = false;
                    }
                    if (lOK)
                    {
                        prWindows[lTimer.UniqueID].Visible = true;
                        prWindows[lTimer.UniqueID].CreateBackBuffer();
                        prWindows[lTimer.UniqueID].Invalidate();
                    }
                }
            }
        }

        public void DeactivateFloatingWindow(int aUniqueID)
        {
            if (prWindows.ContainsKey(aUniqueID) && prActiveWindows.Contains(aUniqueID))
            {
                // Taking the ID out of the active list first also cancels any pending DoActivation
                // for this window.
                prActiveWindows.Remove(aUniqueID);
                prContainerPanel.Controls.Remove(prWindows[aUniqueID]);
                prWindows[aUniqueID].OnDeactivation();
                prWindows[aUniqueID].Visible = false;
            }
        }

        public void DeactivateAllFloatingWindows()
        {
            // DeactivateFloatingWindow changes prActiveWindows, so the loop runs over a copy.
            foreach (int lUniqueID in prActiveWindows.ToArray())
            {
                DeactivateFloatingWindow(lUniqueID);
            }
        }

        public FloatingWindow GetFloatingWindow(int aName)
        {
            // An unknown ID gives null instead of the KeyNotFoundException that a direct
            // dictionary lookup would throw.
            if (!HasFloatingWindow(aName))
            {
                return null;
            }
            return prWindows[aName];
        }

        public bool HasFloatingWindow(int aUniqueID)
        {
            return prWindows.ContainsKey(aUniqueID);
        }

        private void ContainerPanel_Resize(object sender, System.EventArgs e)
        {
            foreach (int lUniqueID in prActiveWindows)
            {
                prWindows[lUniqueID].OnContainerResize(prContainerPanel);
            }
        }
    }
}
