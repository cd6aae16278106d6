/*
 * Maps Windows Forms key combinations to HotkeyCallback delegates and dispatches key-down events
 * to them. The constructor wraps ReaderExpoForm_KeyDown in a KeyEventHandler, exposed as
 * KeyDownEventHandler for attaching to a form's KeyDown event. While ListenForEvents is true, that
 * handler runs the callback registered for the event's KeyData, which includes modifier flags.
 * FireHotkeyCallback runs a callback directly, regardless of ListenForEvents.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace ReaderExpoCore.Source.Hotkey
{
    public class HotkeyManager
    {
        private Dictionary<Keys, HotkeyCallback> prHotkeyCallbacks;
        private KeyEventHandler prKeyDownEventHandler;
        private bool prListenForEvents;

        public HotkeyManager()
        {
            prHotkeyCallbacks = new Dictionary<Keys, HotkeyCallback>();
            KeyDownEventHandler = new KeyEventHandler(this.ReaderExpoForm_KeyDown);
            prListenForEvents = true;
        }

        public KeyEventHandler KeyDownEventHandler
        {
            get
            {
                return prKeyDownEventHandler;
            }
            set
            {
                prKeyDownEventHandler = value;
            }
        }

        public bool ListenForEvents
        {
            get
            {
                return prListenForEvents;
            }
            set
            {
                prListenForEvents = value;
            }
        }

        public void ReaderExpoForm_KeyDown(object aSender, KeyEventArgs aEventArgs)
        {
            if (ListenForEvents)
            {
                // Dictionary keys are unique, so at most one entry can match; the break only ends
                // the scan early, and the callback receives the stored key.
                foreach (Keys storedHotkey in prHotkeyCallbacks.Keys)
                {
                    if (storedHotkey == aEventArgs.KeyData)
                    {
                        prHotkeyCallbacks[storedHotkey].Invoke(storedHotkey);
                        break;
                    }
                }
            }
        }

        public void AddHotkey(Keys aHotkey, HotkeyCallback aCallback)
        {
            // An already assigned key keeps its first callback, so RemoveHotkey must come first to
            // replace it.
            if (!prHotkeyCallbacks.ContainsKey(aHotkey))
            {
                prHotkeyCallbacks[aHotkey] = aCallback;
            }
        }

        public void RemoveHotkey(Keys aHotkey)
        {
            // Removing an unassigned key does nothing.
            prHotkeyCallbacks.Remove(aHotkey);
        }

        public bool IsHotkeyAssigned(Keys aHotkey)
        {
            return prHotkeyCallbacks.ContainsKey(aHotkey);
        }

        public void FireHotkeyCallback(Keys aHotkey)
        {
            if (IsHotkeyAssigned(aHotkey))
            {
                prHotkeyCallbacks[aHotkey].Invoke(aHotkey);
            }
        }
    }
}
