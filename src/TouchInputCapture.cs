/*
 * Exposes UI pointer down and up events as flags that TouchControls polls in Update. Each event
 * starts a coroutine that clears both flags at the end of the frame, so they last one frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class TouchInputCapture : Graphic, IPointerDownHandler, IPointerUpHandler {
	public bool IsPointerDown { get; private set; }
	public bool IsPointerUp { get; private set; }

	public void OnPointerDown(PointerEventData eventData) {
		IsPointerDown = true;
		StartCoroutine (ResetFlags());
	}

	public void OnPointerUp(PointerEventData eventData) {
		IsPointerUp = true;
		StartCoroutine (ResetFlags());
	}

	private IEnumerator ResetFlags() {
		yield return new WaitForEndOfFrame ();
		IsPointerDown = false;
		IsPointerUp = false;
	}
}
