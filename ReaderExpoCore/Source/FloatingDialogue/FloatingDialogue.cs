/*
 * A floating window used as a dialog, identified by a DialogueIDContainer and moved to the centre
 * of its container panel whenever the container is resized. The main constructor passes the ID to
 * the FloatingWindow base as an int and keeps it for DialogueID.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ReaderExpoCore.Source.Utils;
using ReaderExpoCore.Source.FloatingWindow;

namespace ReaderExpoCore.Source.FloatingDialogue
{
    public class FloatingDialogue : FloatingWindow.FloatingWindow
    {
        private System.ComponentModel.IContainer components;
        private DialogueIDContainer prDialogueID;

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container, if one was created, before the base class
            // releases the window.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }


        /// <summary>
        /// Constructs a new floating dialog with the provided ID, caption, and capabilities.
        /// This form isn't meant to be created directly -- instead, the FloatingDialogueManager
        /// should be used to create new dialogs.
        /// </summary>
        /// <param name="aDialogueID">Panel ID to use.</param>
        /// <param name="aCaption">Panel's caption.</param>
        /// <param name="aCapabilities">Panel's capabilities.</param>
        public FloatingDialogue(DialogueIDContainer aDialogueID, String aCaption, Capability aCapabilities)
            : base(aDialogueID, aCaption, aCapabilities)
        {
            prDialogueID = aDialogueID;
            InitializeComponent();
        }

        /// <summary>
        /// Empty constructor -- only used in the designer, no panel creation should
        /// use this constructor.
        /// </summary>
        public FloatingDialogue()
        {
            // No panel should EVER be constructed this way! This
            // method is "dummy" method for the designer to use.
        }

        /// <summary>
        /// Returns the floating dialog's ID
        /// </summary>
        public DialogueIDContainer DialogueID
        {
            get { return prDialogueID; }
        }

        /// <summary>
        /// Overridden from base class. Takes into account larger containers for
        /// use in the config window's dialogs.
        /// </summary>
        /// <param name="aContainer">Container to take into account.</param>
        public override void OnContainerResize(Panel aContainer)
        {
            // The base handling runs first, so the Left and Top values set below take precedence
            // over any position it sets.
            base.OnContainerResize(aContainer);

            // Both midpoints are clamped to at least 1 for an empty container.
            int containerMidX = aContainer.Width / 2;
            containerMidX = containerMidX > 0 ? containerMidX : 1;

            int containerMidY = aContainer.Height / 2;
            containerMidY = containerMidY > 0 ? containerMidY : 1;


            // For example, an 800 by 600 container and a 300 by 200 dialog give a left of 250 and
            // a top of 200. A dialog wider than its container would get a negative left, which is
            // clamped to 1.
            int left = containerMidX - (this.Width / 2);
            left = left > 0 ? left : 1;

            int top = containerMidY - (this.Height / 2);
            top = top > 0 ? top : 1;

            this.Left = left;
            this.Top = top;
        }
    }
}
