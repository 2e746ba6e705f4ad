
/*
 * Sets up a tutorial wire set and passes each snip on through OnWireSnipped. Start removes and
 * destroys fixed wires, renumbers and colours the rest by position, and rebuilds the Selectable
 * children. In touch mode a touch UI built in Awake fades in once this object finishes gaining
 * focus on the bomb, and fades out when focus moves elsewhere, the bomb is let go or the set is
 * defocused.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TutorialWireSetComponent : MonoBehaviour, IWireParent, IFocusable
{
	public delegate void WireSnippedDelegate(int wireIndex);

    public WireSnippedDelegate OnWireSnipped;
	public WireSetUI TouchUIPrefab;
	public List<SnippableWire> wires;

	protected WireSetUI touchUI;
	protected bool isFocused;

	public FloatingHoldable Bomb;
	protected Coroutine touchUiCoroutine;

	[SerializeField]
	public bool skipInteractionHint;
	protected static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(WireSetComponent));

	public bool SkipInteractionHint
	{
		get
		{
			return skipInteractionHint;
		}
	}

	protected virtual void Awake()
	{
		if (TouchUIPrefab != null && KTInputManager.Instance.CurrentControlType == Assets.Scripts.Input.ControlType.Touch)
		{
			touchUI = Instantiate(TouchUIPrefab, base.transform);
			touchUI.gameObject.SetActive(false);
		}
	}

	protected void Start()
	{
		// Indices are removed in descending order so each removal leaves the later indices
		// pointing at the intended wires; e.g. with {4, 2, 1}, removing 4 first does not shift 2
		// or 1. In touch mode the list needs at least five wires.
		int[] removedIndices = new int[1] { 1 };
		if (KTInputManager.Instance.CurrentControlType == Assets.Scripts.Input.ControlType.Touch)
		{
			removedIndices = new int[3] { 4, 2, 1 };
		}
		Selectable selectable = GetComponent<Selectable>();
		foreach (int index in removedIndices)
		{
			SnippableWire removedWire = wires[index];
			wires.RemoveAt(index);
			Destroy(removedWire.gameObject);
		}
		logger.DebugFormat("Wires.Count is now {0}", wires.Count);
		// Slots beyond the remaining wires are set to null so destroyed wires are not left as
		// children; colours follow the new position, with index 4 and above red.
		for (int j = 0; j < selectable.Children.Length; j++)
		{
			if (j < wires.Count)
			{
				wires[j].WireIndex = j;
				wires[j].ParentComponent = this;
				switch (j)
				{
					case 0:
						wires[j].SetColor(BombGame.WireColor.red);
						break;
					case 1:
						wires[j].SetColor(BombGame.WireColor.yellow);
						break;
					case 2:
						wires[j].SetColor(BombGame.WireColor.blue);
						break;
					case 3:
						wires[j].SetColor(BombGame.WireColor.white);
						break;
					case 4:
					default:
						wires[j].SetColor(BombGame.WireColor.red);
						break;
				}
				selectable.Children[j] = wires[j].GetComponent<Selectable>();
				wires[j].GetComponent<Selectable>().Parent = selectable;
			}
			else
			{
				selectable.Children[j] = null;
			}
		}
		if (Bomb != null)
		{
			Bomb.OnLetGo += OnBombLetGo;
			Bomb.OnFocusChild += OnBombChildFocused;
			Bomb.OnFocusChildComplete += OnBombChildFocusedComplete;
		}
		if (touchUI != null)
		{
			touchUI.ConfigureForComponent(wires);
		}
	}

	void OnDestroy()
	{
		if (touchUI != null)
		{
			Destroy(touchUI.gameObject);
		}
	}

	public void WireSnipped(int indexOfCutWire)
	{
		if (OnWireSnipped != null)
		{
			OnWireSnipped(indexOfCutWire);
		}
	}

	private void OnBombLetGo()
	{
		HideTouchUi();
		isFocused = false;
	}

	private void OnBombChildFocused(GameObject focusedObject)
	{
		if (focusedObject != base.gameObject)
		{
			HideTouchUi();
			isFocused = false;
		}
	}

	private void OnBombChildFocusedComplete(GameObject focusedObject)
	{
		if (focusedObject == base.gameObject)
		{
			isFocused = true;
			if (touchUI != null)
			{
				// Any pending show coroutine is stopped first so only one runs at a time.
				CancelTouchUi();
				touchUiCoroutine = StartCoroutine(ShowTouchUi());
			}
		}
	}

	/// <summary>
	/// Waits until the camera rig stops zooming before fading in, and does nothing if the UI is
	/// already active.
	/// </summary>
	private IEnumerator ShowTouchUi()
	{
		if (touchUI != null && !touchUI.isActiveAndEnabled)
		{
			bool transitionFromBomb = false;
			while (SceneManager.Instance.PlayerController.CameraRig.IsZooming())
			{
				transitionFromBomb = true;
				yield return null;
			}
			yield return new WaitForSeconds(transitionFromBomb ? 0f : 0f);
			touchUI.FadeIn();
		}
		touchUiCoroutine = null;
	}

	public void Focused()
	{
	}

	public void Defocused()
	{
		HideTouchUi();
		isFocused = false;
	}

	private void HideTouchUi()
	{
		if (touchUI != null)
		{
			CancelTouchUi();
			if (touchUI.isActiveAndEnabled)
			{
				touchUI.FadeOut();
			}
		}
	}

	/// <summary>
	/// Tweens are cancelled only when a show coroutine was still pending; an already shown UI is
	/// faded out by HideTouchUi instead.
	/// </summary>
	protected void CancelTouchUi()
	{
		if (touchUiCoroutine != null)
		{
			StopCoroutine(touchUiCoroutine);
			touchUiCoroutine = null;
			touchUI.CancelTweens();
		}
	}
}
