using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DarkTonic.MasterAudio;

/// <summary>
/// VR intro screen. All pages are laid out at fixed rotations, and a single button finishes the
/// screen.
/// </summary>
public class LearnMoreScreenVR : LearnMoreScreen
{
	public GameObject[] Panels;

	public override State CurrentState {
		get { return currentState; }
		set 
		{ 
			currentState = value;

			// The button label depends on how the screen was reached. A state outside these three
			// cases keeps the current label.
			switch(currentState)
			{
			case State.FirstShowing:
				Localization.SetTerm("General/menu_next", NextButtonText.gameObject);
				break;
			case State.VerificationScreenLearnMore:
				Localization.SetTerm("General/menu_back", NextButtonText.gameObject);
				break;
			case State.FromSetupRoom:
				Localization.SetTerm("General/menu_finish", NextButtonText.gameObject);
				break;
			}
		}
	}

	protected override void Awake()
	{
		// If we're in an RTL language, flip the panels
		if (Localization.IsCurrentLanguageRTL())
		{
			// Need to store the rotations in a stack first, because they have to be
			// reassigned in reverse order. This is because as the panels swap sides
			// they switch z-depth. Because we're assuming no tilt on the z axis, that means
			// they switch z-axis. If we're processing them in the same order they appear on the UI,
			// the first one may take the position of the last one.
			// By flipping the order, they take the position of the panel that's already
			// on the other side, so no collisions occur.
			Stack<Quaternion> rotations = new Stack<Quaternion>();
			// Pushing then popping hands page i the rotation of page Length-1-i. For example, with
			// 3 pages the rotations of pages 0 and 2 swap and page 1 keeps its own.
			for (int i = 0; i < Panels.Length; i++)
			{
				rotations.Push(Panels[i].transform.localRotation);
			}

			for (int i = 0; i < Panels.Length; i++)
			{
				Panels[i].transform.localRotation = rotations.Pop();
			}
		}

		base.Awake();
	}

	protected override void SetupButtons(Selectable buttonParent)
	{
		// Only child 0 is wired. Whatever it is, pressing it finishes the screen.
		buttonParent.Children[0].OnInteract += delegate()
		{
			MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", buttonParent.Children[0].transform);
			Finish();
			return false;
		};
	}
}
