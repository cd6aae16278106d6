/*
 * Event arguments carrying a settable Stopwatch for timed data events.
 */
using System;
using System.Diagnostics;

namespace ReaderExpoCore.Source.FloatingPanel {
    public class DataTimerEventArgs : EventArgs {
        public DataTimerEventArgs() {}

        public Stopwatch StopWatch { get; set; }
    }
}
