/*
 * Manages dialogues as floating windows kept in a window manager handed in at construction, while
 * its own list records which dialogue IDs are currently shown. Dialogues are registered one by one
 * or in bulk by reflecting over an enum whose fields carry attributes naming their types.
 * ActivateDialogue shows a dialogue and centres it in the window manager's container panel, and
 * DeactivateDialogue hides it. Lookups, additions and removals go to the window manager, so an ID
 * counts as present if any floating window with that ID exists there. Most failures fire a warning
 * through ErrorManager and return without throwing.
 */
using System;
using System.Collections.Generic;

using ReaderExpoCore.Source.FloatingWindow;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.FloatingDialogue
{
	public sealed class FloatingDialogueManager
	{
		//	NOTE: Could be using some inhiertance in this Manager class, but it seems a little speed critical
		private FloatingWindowManager prWindowMgr;
		/// <summary>
		/// IDs of shown dialogues; an ID appears at most once because ActivateDialogue refuses one
		/// already listed, and DeactivateDialogue only acts on listed IDs.
		/// </summary>
		private List<DialogueIDContainer> prActiveDialogues;

		public FloatingDialogueManager(FloatingWindowManager aWindowMgr)
		{
			prWindowMgr = aWindowMgr;
			prActiveDialogues = new List<DialogueIDContainer>();
		}


		public void AddDialogue(FloatingDialogue aDialogue)
		{
			// A duplicate ID is rejected with a warning rather than an exception, and the existing
			// window stays in place.
			if (prWindowMgr.HasFloatingWindow(aDialogue.UniqueID))
			{
				ErrorManager.Instance.FireError(MessageLevel.Warning, String.Format("Could not add dialogue {0} because a dialogue already exists with this name.", aDialogue.UniqueID), null);
				return;
			}
			else
			{
				prWindowMgr.AddFloatingWindow(aDialogue);
			}
		}

		public void RemoveDialogue(DialogueIDContainer aUniqueID)
		{
			if (!prWindowMgr.HasFloatingWindow(aUniqueID))
			{
				ErrorManager.Instance.FireError(MessageLevel.Warning, String.Format("Could not remove dialogue '{0}' because no dialogue of that name could be found.", aUniqueID), null);
				return;
			}
			else
			{
				// Deactivating first takes the ID off the active list and gives the window its
				// OnDeactivation call before it leaves the window manager.
				DeactivateDialogue(aUniqueID);
				prWindowMgr.RemoveFloatingWindow(aUniqueID);
			}
		}

		public FloatingDialogue GetDialogue(DialogueIDContainer aUniqueID)
		{
			// Returns null, with a warning, both when the ID is unknown and when it belongs to a
			// floating window that is not a FloatingDialogue.
			if (prWindowMgr.HasFloatingWindow(aUniqueID) &&
				prWindowMgr.GetFloatingWindow(aUniqueID) is FloatingDialogue)
			{
				return prWindowMgr.GetFloatingWindow(aUniqueID) as FloatingDialogue;
			}
			else
			{
				ErrorManager.Instance.FireError(MessageLevel.Warning, String.Format("Could not find dialogue {0}.", aUniqueID), null);
				return null;
			}
		}

		public bool HasDialogue(DialogueIDContainer aUniqueID)
		{
			return prWindowMgr.HasFloatingWindow(aUniqueID);
		}

		public void BuildDialogues(Type aEnumType)
		{
			foreach (System.Reflection.MemberInfo lMemberInfo in aEnumType.GetMembers())
			{
				// value__ is the hidden backing field every enum type has; skipping it leaves only
				// the declared enum members.
				if (lMemberInfo.MemberType == System.Reflection.MemberTypes.Field && lMemberInfo.Name != "value__")
				{
					InstanceDataAttribute lInstanceDataAtt = null;
					LocalisedStringRefAttribute lLocalisedStringRefAtt = null;
					foreach (object lObject in lMemberInfo.GetCustomAttributes(true))
					{
						// Matching uses the exact runtime type, so subclasses of either attribute
						// are not recognised.
						if (lObject.GetType() == typeof(LocalisedStringRefAttribute))
						{
							lLocalisedStringRefAtt = (LocalisedStringRefAttribute)lObject;
						}
						else
						if (lObject.GetType() == typeof(InstanceDataAttribute))
						{
							lInstanceDataAtt = (InstanceDataAttribute)lObject;
						}
					}

					// Members lacking either attribute are skipped silently; IsSubclassOf also
					// rejects FloatingDialogue itself, and Activator.CreateInstance needs a public
					// parameterless constructor on the named type.
					if (lInstanceDataAtt != null && lLocalisedStringRefAtt != null)
					{
						if (lInstanceDataAtt.InstanceData.IsSubclassOf(typeof(FloatingDialogue)))
						{
							FloatingDialogue lInstance = (FloatingDialogue)Activator.CreateInstance(lInstanceDataAtt.InstanceData);
							if (lInstance != null)
							{
								AddDialogue(lInstance);
							}
						}
					}
				}
			}
		}

		public void ActivateDialogue(DialogueIDContainer aUniqueID)
		{
			// Unknown IDs and already shown dialogues give the same warning, so activating twice
			// never adds a second list entry.
			if (!prWindowMgr.HasFloatingWindow(aUniqueID) || prActiveDialogues.Contains(aUniqueID))
			{
				ErrorManager.Instance.FireError(MessageLevel.Warning, String.Format("Could not show dialogue {0}.", aUniqueID), null);
				return;
			}
			else
			{
				prActiveDialogues.Add(aUniqueID);	//	List these in order of most recently activated
				prWindowMgr.ActivateFloatingWindow(aUniqueID);

				CentreDialogue(aUniqueID);
			}
		}

		public void DeactivateDialogue(DialogueIDContainer aUniqueID)
		{
			bool lOkay = true;
			if (lOkay)
			{
				// Each check runs only if the previous one passed; an unknown or inactive ID makes
				// the method do nothing, with no warning.
				lOkay = prWindowMgr.HasFloatingWindow(aUniqueID);
			}
			
			if (lOkay)
			{
				lOkay = prActiveDialogues.Contains(aUniqueID);
			}

			if (lOkay)
			{
				// The window is told about deactivation before it is dropped from the active list
				// and hidden.
				prWindowMgr.GetFloatingWindow(aUniqueID).OnDeactivation();

				prActiveDialogues.Remove(aUniqueID);
				prWindowMgr.DeactivateFloatingWindow(aUniqueID);
			}
		}

		public void DeactivateAllDialogues()
		{
			//	NOTE: Making a copy because we're modifying the prActiveDialogues collection as we go...
			DialogueIDContainer[] lIDArray = new DialogueIDContainer[prActiveDialogues.Count];
			// The list is in activation order, so dialogues are closed oldest first.
			prActiveDialogues.CopyTo(lIDArray);

			foreach (DialogueIDContainer lID in lIDArray)
			{
				DeactivateDialogue(lID);
			}
		}


		private void CentreDialogue(DialogueIDContainer aUniqueID)
		{
			if (prWindowMgr.HasFloatingWindow(aUniqueID))
			{
				FloatingWindow.FloatingWindow lFloatingWindow = prWindowMgr.GetFloatingWindow(aUniqueID);
				// Each coordinate is half the spare space, by integer division: a 200x100 window
				// in an 800x600 panel lands at (300, 250), and a window larger than the panel gets
				// a negative coordinate.
				lFloatingWindow.Location = new System.Drawing.Point((prWindowMgr.ContainerPanel.Width - lFloatingWindow.Width) / 2,
					(prWindowMgr.ContainerPanel.Height - lFloatingWindow.Height) / 2);
			}
		}
	}
}
