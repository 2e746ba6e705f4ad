/*
 * Test page on the bomb binder for tuning two text sizes and the binder's hold distance by holding
 * buttons. Awake hooks the InteractiveObject begin and end events of six Selectable buttons to
 * flags, so a flag is true exactly while its button is held. FixedUpdate applies a fixed step for
 * each set flag on every physics step. It changes a font size or the binder's FloatingHoldable
 * focus distance, then rewrites the readouts. SetupSelectable must be called to put the six
 * buttons under the binder's Selectable as a grid with row length 2 and to make the binder the
 * input root.
 */
using UnityEngine;

using TMPro;

public class TextSizeTestPage : MonoBehaviour
{
	public BombBinder BombBinder;

	public TextMeshPro LabelText;
	public TextMeshPro MainText;
	public TextMeshPro LabelTextDisplay;
	public TextMeshPro MainTextDisplay;
	public TextMeshPro HoldDistanceDisplay;
	public TextMeshPro ActualHoldDistanceDisplay;
	public TextMeshPro CameraOffset;
	public Selectable DecreaseLabel;
	public Selectable IncreaseLabel;
	public Selectable DecreaseText;
	public Selectable IncreaseText;
	public Selectable DecreaseHold;
	public Selectable IncreaseHold;

	/// <summary>
	/// These flags are only written by the Awake handlers. If both flags of a pair are set, their
	/// steps cancel out for that tick.
	/// </summary>
	protected bool increaseLabelSize = false;
	protected bool decreaseLabelSize = false;
	protected bool increaseTextSize = false;
	protected bool decreaseTextSize = false;
	protected bool increaseHoldSize = false;
	protected bool decreaseHoldSize = false;

	public void Awake()
	{

		IncreaseLabel.GetComponent<InteractiveObject>().OnInteract += delegate (InteractiveObject obj)
		{
			increaseLabelSize = true;
		};
		IncreaseLabel.GetComponent<InteractiveObject>().OnInteractEnded += delegate (InteractiveObject obj)
		{
			increaseLabelSize = false;
		};
		DecreaseLabel.GetComponent<InteractiveObject>().OnInteract += delegate (InteractiveObject obj)
		{
			decreaseLabelSize = true;
		};
		DecreaseLabel.GetComponent<InteractiveObject>().OnInteractEnded += delegate (InteractiveObject obj)
		{
			decreaseLabelSize = false;
		};

		IncreaseText.GetComponent<InteractiveObject>().OnInteract += delegate (InteractiveObject obj)
		{
			increaseTextSize = true;
		};
		IncreaseText.GetComponent<InteractiveObject>().OnInteractEnded += delegate (InteractiveObject obj)
		{
			increaseTextSize = false;
		};
		DecreaseText.GetComponent<InteractiveObject>().OnInteract += delegate (InteractiveObject obj)
		{
			decreaseTextSize = true;
		};
		DecreaseText.GetComponent<InteractiveObject>().OnInteractEnded += delegate (InteractiveObject obj)
		{
			decreaseTextSize = false;
		};

		IncreaseHold.GetComponent<InteractiveObject>().OnInteract += delegate (InteractiveObject obj)
		{
			increaseHoldSize = true;
		};
		IncreaseHold.GetComponent<InteractiveObject>().OnInteractEnded += delegate (InteractiveObject obj)
		{
			increaseHoldSize = false;
		};
		DecreaseHold.GetComponent<InteractiveObject>().OnInteract += delegate (InteractiveObject obj)
		{
			decreaseHoldSize = true;
		};
		DecreaseHold.GetComponent<InteractiveObject>().OnInteractEnded += delegate (InteractiveObject obj)
		{
			decreaseHoldSize = false;
		};
	}

	/// <summary>
	/// The steps are per physics step, so the speed of change follows Time.fixedDeltaTime. For
	/// example, at 50 steps per second, holding a size button for one second changes the font size
	/// by 0.025, and holding a hold button changes the focus distance by 0.05 m.
	/// </summary>
	protected void FixedUpdate()
	{
		float labelDelta = 0.0005f;
		float textDelta = 0.001f;

		if (increaseLabelSize)
		{
			LabelText.fontSize += labelDelta;
		}

		if (decreaseLabelSize)
		{
			LabelText.fontSize -= labelDelta;
		}

		// The main text uses labelDelta as well; textDelta is only used for the hold distance.
		if (increaseTextSize)
		{
			MainText.fontSize += labelDelta;
		}

		if (decreaseTextSize)
		{
			MainText.fontSize -= labelDelta;
		}


		// Hold is called again after each FocusDistance change on the same FloatingHoldable
		// component.
		if (increaseHoldSize)
		{
			BombBinder.GetComponent<FloatingHoldable>().FocusDistance += textDelta;
			BombBinder.GetComponent<FloatingHoldable>().Hold();
		}

		if (decreaseHoldSize)
		{
			BombBinder.GetComponent<FloatingHoldable>().FocusDistance -= textDelta;
			BombBinder.GetComponent<FloatingHoldable>().Hold();
		}

		// The readouts are rewritten on every physics step, whether or not anything changed.
		LabelTextDisplay.text = "Label size: " + LabelText.fontSize;
		MainTextDisplay.text = "Main Text: " + MainText.fontSize;
		HoldDistanceDisplay.text = "Hold Distance: " + BombBinder.GetComponent<FloatingHoldable>().FocusDistance + "m";
		// This distance is measured from the binder's position to the player's active center
		// transform, so it can differ from the FocusDistance setting shown above.
		ActualHoldDistanceDisplay.text = "Actual Hold Distance: " + Vector3.Distance(BombBinder.transform.position, SceneManager.Instance.PlayerController.GetActiveCenterTransform().position) + "m";

		// The offset is the active center minus the floating holdable target position, in world
		// meters, and is shown per axis.
		Vector3 offsetPosition = SceneManager.Instance.PlayerController.GetActiveCenterTransform().position - SceneManager.Instance.PlayerController.FloatingHoldableTargetTransform.transform.position;
		CameraOffset.text = string.Format("({0}m, {1}m, {2}m)", offsetPosition.x, offsetPosition.y, offsetPosition.z);
	}

	/// <summary>
	/// The children and ChildRowLength are set before the parent's Init. The array lists decrease
	/// before increase for each of label, text and hold. Each child gets its parent before its own
	/// Init. Only then does the binder become the input root, with its default selection.
	/// </summary>
	public void SetupSelectable()
	{
		BombBinder.Selectable.Children = new Selectable[] { DecreaseLabel, IncreaseLabel, DecreaseText, IncreaseText, DecreaseHold, IncreaseHold };
		BombBinder.Selectable.ChildRowLength = 2;
		BombBinder.Selectable.Init();

		IncreaseLabel.Parent = BombBinder.Selectable;
		DecreaseLabel.Parent = BombBinder.Selectable;
		IncreaseText.Parent = BombBinder.Selectable;
		DecreaseText.Parent = BombBinder.Selectable;
		IncreaseHold.Parent = BombBinder.Selectable;
		DecreaseHold.Parent = BombBinder.Selectable;

		IncreaseLabel.Init();
		DecreaseLabel.Init();
		IncreaseText.Init();
		DecreaseText.Init();
		IncreaseHold.Init();
		DecreaseHold.Init();

		KTInputManager.Instance.RootSelectable = BombBinder.Selectable;
		KTInputManager.Instance.SelectRootDefault();
	}
}
