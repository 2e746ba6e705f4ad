/*
 * Runs a TextMesh as a marquee: while on and scrolling, a coroutine moves the text left by
 * ScrollStepSize every ScrollPauseSeconds, starting at ScrollRegionMax. Once the text has fully
 * passed ScrollRegionMin, it starts again at ScrollRegionMax. With scrolling off, the text is
 * centred in the region instead. The On and Scroll setters start and stop that coroutine, the Text
 * setter measures the width again and resets the position, and Awake measures and switches the
 * display on.
 */
using System.Collections;
using UnityEngine;

public class DotMatrixDisplay : MonoBehaviour 
{
	public TextMesh DisplayTextMesh;

	public float ScrollPauseSeconds = 0.1f;
	public float ScrollStepSize = 0.0152089f;
	public float ScrollRegionMin;
	public float ScrollRegionMax;

	protected bool on = false;
	protected bool scroll = true;
	/// <summary>
	/// Text width is taken from an unrotated copy placed at the origin, so the bounds don't depend
	/// on how the display itself is turned.
	/// </summary>
	protected Bounds localTextBounds;

	public string debugText;

	public bool On
	{
		get
		{
			return on;
		}
		set
		{
			if(on != value)
			{
				on = value;

				DisplayTextMesh.gameObject.SetActive(on);

				// Switching on or off always puts the text back at the right edge of the region.
				ResetTextOffset();

				if (on)
				{
					if (scroll)
					{
						StartCoroutine(ScrollText());
					}
					else
					{
						CenterText();
					}
				}
				else
				{
					// Stops the scroll coroutine along with any other coroutine on this behaviour.
					StopAllCoroutines();
				}
			}
		}
	}

	public bool Scroll
	{
		get
		{
			return scroll;
		}
		set
		{
			if (scroll != value)
			{
				scroll = value;

				if (scroll)
				{
					if (on)
					{
						// Scrolling only starts while on; if off, the On setter starts it later.
						StartCoroutine(ScrollText());
					}
				}
				else
				{
					StopAllCoroutines();

					if (on)
					{
						CenterText();
					}
				}
			}
		}
	}

	public string Text
	{
		get
		{
			return DisplayTextMesh.text;
		}
		set
		{
			DisplayTextMesh.text = value;
			MeasureTextBounds();
			ResetTextOffset();

			// Width is measured again first, so centring uses the new text's width.
			if (!scroll)
			{
				CenterText();
			}
		}
	}

	protected virtual void Awake()
	{
		MeasureTextBounds();
		On = true;
	}

	protected virtual void MeasureTextBounds()
	{
		TextMesh textMeshCopy = Instantiate(DisplayTextMesh);
		textMeshCopy.transform.localRotation = Quaternion.identity;
		textMeshCopy.transform.localPosition = Vector3.zero;
		localTextBounds = textMeshCopy.GetComponent<Renderer>().bounds;

		Destroy(textMeshCopy.gameObject);
	}

	public virtual void ResetTextOffset()
	{
		Vector3 currentLocalPosition = DisplayTextMesh.transform.localPosition;
		currentLocalPosition.x = ScrollRegionMax;
		DisplayTextMesh.transform.localPosition = currentLocalPosition;
	}

	public virtual void CenterText()
	{
		Vector3 currentLocalPosition = DisplayTextMesh.transform.localPosition;
		// Places the text half its width left of the region's midpoint; for example, Min -0.1, Max
		// 0.1 and width 0.06 give x = 0 - 0.03 = -0.03.
		currentLocalPosition.x = (ScrollRegionMin + ScrollRegionMax)/2f - localTextBounds.extents.x;
		DisplayTextMesh.transform.localPosition = currentLocalPosition;
	}

	protected virtual IEnumerator ScrollText()
	{
		while (true)
		{
			yield return new WaitForSeconds(ScrollPauseSeconds);
			Vector3 newPosition = DisplayTextMesh.transform.localPosition;
			newPosition.x -= ScrollStepSize;
			// The restart happens once x is a full text width past ScrollRegionMin; for example,
			// Min -0.1 and width 0.06 restart below -0.16.
			if (newPosition.x < ScrollRegionMin - localTextBounds.extents.x * 2)
			{
				ResetTextOffset();
			}
			else
			{
				DisplayTextMesh.transform.localPosition = newPosition;
			}
		}
	}

	protected virtual void OnDrawGizmosSelected()
	{
		// Draws short marks along forward at the two region limits along x, so the region can be
		// seen in the editor.
		Gizmos.DrawLine(transform.position - (Vector3.right * ScrollRegionMin * -1f + Vector3.forward * 0.025f), transform.position - (Vector3.right * ScrollRegionMin * -1f - Vector3.forward * 0.025f));
		Gizmos.DrawLine(transform.position - (Vector3.right * ScrollRegionMax * -1f + Vector3.forward * 0.025f), transform.position - (Vector3.right * ScrollRegionMax * -1f - Vector3.forward * 0.025f));
	}

	[ContextMenu("Debug text")]
	protected virtual void DebugText()
	{
		// Editor helper that pushes debugText through the Text setter.
		Text = debugText;
	}

	[ContextMenu("Debug Toggle")]
	protected virtual void DebugToggleOnOff()
	{
		On = !on;
	}

	[ContextMenu("Debug Toggle Scroll")]
	protected virtual void DebugToggleScroll()
	{
		Scroll = !scroll;
	}
}
