using BombGame;
using UnityEngine;

/// <summary>
/// Something on a Selectable that reacts to being pressed: a button, a wire, a spinner. The
/// Selectable forwards interact, release, stick and direction input here.
/// </summary>
public class InteractiveObject : MonoBehaviour
{
	public delegate void InteractiveObjectEvent(InteractiveObject interactiveObject);
	public delegate void AnalogEvent(InteractiveObject interactiveObject, float horizontal, float vertical);

	public InteractiveObjectEvent OnInteract;
	public InteractiveObjectEvent OnInteractEnded;
	/// <summary>
	/// Raised when a press has played out (its animation or tween finished) and is no longer held,
	/// so listeners that end the interaction never cut a held press short.
	/// </summary>
	public InteractiveObjectEvent OnInteractComplete;
	public AnalogEvent OnHandleAnalog;

	protected bool isInteracting;

	public virtual void Interact()
	{
		isInteracting = true;
		if (OnInteract != null)
		{
			OnInteract(this);
		}
	}

	public virtual void InteractEnded()
	{
		isInteracting = false;
		if (OnInteractEnded != null)
		{
			OnInteractEnded(this);
		}
	}

	/// <summary>
	/// Public so that derived classes can call it through Invoke and tween callbacks.
	/// </summary>
	public void InvokeOnInteractComplete()
	{
		if (!isInteracting && OnInteractComplete != null)
		{
			OnInteractComplete(this);
		}
	}

	public void HandleAnalog(float horizontal, float vertical)
	{
		if (OnHandleAnalog != null)
		{
			OnHandleAnalog(this, horizontal, vertical);
		}
	}

	/// <summary>
	/// Returns true when the direction was used here, so the selection does not move.
	/// </summary>
	public virtual bool HandleDirection(Direction direction)
	{
		return false;
	}

	public bool IsInteracting()
	{
		return isInteracting;
	}
}
