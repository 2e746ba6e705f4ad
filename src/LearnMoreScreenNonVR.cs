/*
 * Steps a non-VR learn-more screen through a row of animated panels, one per Next or Previous
 * press, and finishes the screen once Next passes the last panel. The panel set comes from
 * PlatformPanels, chosen per platform. currentPanel is the one index shared by the button
 * handlers, UpdatePanelVisuals and ConfigureButtons. Each handler changes the index first and then
 * calls both methods, so rotations, opacities, button visibility and navigation children all
 * follow the new value. Right-to-left languages mirror every angle, both on the rotation base and
 * on each panel.
 */
using System;
using TMPro;
using UnityEngine;
using DarkTonic.MasterAudio;
using Assets.Scripts.Records;
using Assets.Scripts.Platform;
using Assets.Scripts.Input;


public class LearnMoreScreenNonVR : LearnMoreScreen
{
	public TextMeshPro PreviousButtonText;
	public FadeOnOff PreviousButton;
	[Tooltip("The panels that should be shown when running on a screen device where the player may need to come up with clever ways to hide the screen.")]
	public AnimatedPanel[] PanelsCleverHiding;
	[Tooltip("The panels that should be shown when running on a tablet-like device where the player does not need to come up with clever ways to hide the screen.")]
	public AnimatedPanel[] PanelsTablet;
	public Transform PanelRotateBase;
	public float PanelRotateStepSize = 60;
	public float PreviousPanelOpacity = 0.75f;
	protected int currentPanel = 0;

	/// <summary>
	/// Evaluated on every access, so bounds, visuals, Pause, Resume and Cleanup all use whichever
	/// set the platform check returns at that moment.
	/// </summary>
	protected AnimatedPanel[] PlatformPanels
	{
		get
		{
			if (AbstractPlatformUtil.Instance.ShowLearnMoreIsolatedDefuser()) {
				return PanelsCleverHiding;
			}

			return PanelsTablet;
		}
	}

	public override State CurrentState {
		get { return currentState; }
		set 
		{ 
			currentState = value;
			ConfigureButtons();
		}
	}

	protected override void Awake()
	{
		// The Previous button starts inactive and is only switched on by the first Next press,
		// since panel 0 has nothing before it.
		PreviousButton.gameObject.SetActive(false);

		// If we're in an RTL language, flip the panels
		if (Localization.IsCurrentLanguageRTL())
		{
			// Offsets the base by one step, positive for RTL and negative otherwise, which
			// balances the +1 step in the angle formula of UpdatePanelVisuals.
			PanelRotateBase.localRotation = Quaternion.Euler(PanelRotateBase.localRotation.eulerAngles.x
					, PanelRotateStepSize
					, PanelRotateBase.eulerAngles.z);
		}
		else
		{
			PanelRotateBase.localRotation = Quaternion.Euler(PanelRotateBase.localRotation.eulerAngles.x
					, -PanelRotateStepSize
					, PanelRotateBase.eulerAngles.z);
		}

		base.Awake();
	}

	public override void EnterScreen(Action onComplete)
	{
		base.EnterScreen(onComplete);
		UpdatePanelVisuals();
		ConfigureButtons();
	}

	protected override void SetupButtons(Selectable buttonParent)
	{
		Selectable previousButtonSelectable = PreviousButton.GetComponent<Selectable>();
		Selectable nextButtonSelectable = NextButton.GetComponent<Selectable>();

		// Index 1 is the Next button in the children that ConfigureButtons assigns, so Next is
		// selected by default.
		buttonParent.DefaultSelectableIndex = 1;

		previousButtonSelectable.OnInteract += delegate()
		{
			MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", PreviousButton.transform);

			currentPanel--;
			UpdatePanelVisuals();
			ConfigureButtons();

			return false;
		};

		nextButtonSelectable.OnInteract += delegate()
		{
			if (!PreviousButton.gameObject.activeSelf)
			{
				PreviousButton.gameObject.SetActive(true);
				PreviousButton.UpdateImmediate();
			}
			MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", NextButton.transform);

			currentPanel++;
			UpdatePanelVisuals();
			ConfigureButtons();
			// currentPanel can reach the panel count only here; the visuals are updated first, so
			// the last panel drops to PreviousPanelOpacity as the screen finishes.
			if(currentPanel == PlatformPanels.Length)
			{
				Finish();
			}
				
			return false;
		};
	}

	protected void UpdatePanelVisuals()
	{
		for (int i = 0; i < PlatformPanels.Length; i++)
		{
			// Panel i sits (currentPanel - i + 1) steps round, clamped to under a full turn; with
			// step 60 and currentPanel 1, panel 0 gets 120, panel 1 gets 60 and panel 2 gets 0,
			// while at currentPanel 7 panel 0 would reach 480 but clamps to 359.
			float targetAngle = Mathf.Clamp((currentPanel - i + 1) * PanelRotateStepSize, -359, 359);
			if (Localization.IsCurrentLanguageRTL())
			{
				targetAngle = -targetAngle;
			}

			float targetOpacity;
			// Only the current panel is fully opaque, only the one just before it (i ==
			// currentPanel - 1) is dimmed, and all others fade out.
			if (currentPanel == i)
			{
				targetOpacity = 1;
			}
			else if (currentPanel == i + 1)
			{
				targetOpacity = PreviousPanelOpacity;
			}
			else
			{
				targetOpacity = 0;
			}

			PlatformPanels[i].MoveToPosition(targetAngle, targetOpacity);
		}
	}

	public override void Pause()
	{
		base.Pause();
		foreach (AnimatedPanel panel in PlatformPanels)
		{
			panel.Pause();
		}

		PreviousButton.Pause();
	}

	public override void Resume()
	{
		base.Resume();
		foreach (AnimatedPanel panel in PlatformPanels)
		{
			panel.Resume();
		}

		PreviousButton.Resume();
	}

	protected override void Cleanup()
	{
		foreach (AnimatedPanel panel in PlatformPanels)
		{
			panel.Cleanup();
		}

		base.Cleanup();
	}

	protected void ConfigureButtons()
	{
		Selectable selectable = GetComponent<Selectable>();
		Selectable previousButtonSelectable = PreviousButton.GetComponent<Selectable>();
		Selectable nextButtonSelectable = NextButton.GetComponent<Selectable>();

		// At panel 0 the Previous button is hidden, its selectable area is turned off and its
		// navigation slot is emptied, leaving Next as the only child.
		if (currentPanel <= 0)
		{
			// Disable the previous button if it's the first panel

			// If the previous button is selected, highlight the next button instead
			if (KTInputManager.Instance.RootSelectable == selectable)
			{
				KTInputManager.Instance.Select(nextButtonSelectable);
			}

			PreviousButton.Visible = false;
			Selectable childSelectable = PreviousButton.GetComponent<Selectable>();
			if (childSelectable.SelectableArea != null)
			{
				childSelectable.SelectableArea.DeactivateSelectableArea();
			}

			selectable.Children[0] = null;
			selectable.Children[1] = nextButtonSelectable;

			selectable.Init();
		}
		else
		{
			PreviousButton.Visible = true;
		}

		// Children are rebuilt only on reaching panels 0 and 1; panels 2 and above keep the pair
		// set at panel 1.
		if (currentPanel == 1)
		{
			selectable.Children[0] = previousButtonSelectable;
			selectable.Children[1] = nextButtonSelectable;

			if (previousButtonSelectable.SelectableArea != null)
			{
				previousButtonSelectable.SelectableArea.ActivateSelectableArea();
			}

			selectable.Init();
		}

		// The label switches to finish on the last panel, since the next press reaches
		// PlatformPanels.Length and calls Finish.
		if (currentPanel >= PlatformPanels.Length - 1)
		{
			Localization.SetTerm("General/menu_finish", NextButtonText.gameObject);
		}
		else
		{
			Localization.SetTerm("General/menu_next", NextButtonText.gameObject);
		}
	}
}
