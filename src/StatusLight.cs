using System.Collections;
using UnityEngine;

/// <summary>
/// A module's light: off while unsolved, red for a moment on a strike, green once passed.
/// </summary>
public class StatusLight : MonoBehaviour
{
	public GameObject InactiveLight;
	public GameObject StrikeLight;
	public GameObject PassLight;

	public float StrikeFlashTime = 1f;

	protected bool passed;

	public void FlashStrike()
	{
		if (!passed && gameObject.activeInHierarchy)
		{
			StopAllCoroutines();
			StartCoroutine(FlashStrikeRoutine());
		}
	}

	protected IEnumerator FlashStrikeRoutine()
	{
		SetLight(StrikeLight);
		yield return new WaitForSeconds(StrikeFlashTime);
		SetLight(passed ? PassLight : InactiveLight);
	}

	public void SetPass()
	{
		passed = true;
		StopAllCoroutines();
		SetLight(PassLight);
	}

	protected void SetLight(GameObject lit)
	{
		InactiveLight.SetActive(lit == InactiveLight);
		StrikeLight.SetActive(lit == StrikeLight);
		PassLight.SetActive(lit == PassLight);
	}
}
