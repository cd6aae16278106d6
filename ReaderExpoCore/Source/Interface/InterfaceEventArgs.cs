/*
 * Immutable event arguments pairing a TaskType with an untyped data object.
 */
using System;

namespace ReaderExpoCore.Source.Interface
{
    public sealed class InterfaceEventArgs : EventArgs
    {
        private TaskType prTask;
        private object prData;

        public InterfaceEventArgs(TaskType aTask, object aData)
        {
            prTask = aTask;
            prData = aData;
        }

        public TaskType Task { get { return prTask; } }
        /// <summary>
        /// Callers must cast Data to whatever type the task implies.
        /// </summary>
        public object Data { get { return prData; } }
    }
}
