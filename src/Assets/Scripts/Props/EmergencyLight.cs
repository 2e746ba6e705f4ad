using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Props
{
	/// <summary>
	/// A flashing emergency light: on for OnDutyCycle seconds, off for OffDutyCycle, until
	/// deactivated.
	/// </summary>
	public class EmergencyLight : MonoBehaviour
	{
		public GameObject LightObject;

		public float OnDutyCycle = 0.5f;
		public float OffDutyCycle = 0.5f;

		public void Activate()
		{
			StopAllCoroutines();
			StartCoroutine(FlashRoutine());
		}

		public void Deactivate()
		{
			StopAllCoroutines();
			LightObject.SetActive(false);
		}

		protected IEnumerator FlashRoutine()
		{
			while (true)
			{
				LightObject.SetActive(true);
				yield return new WaitForSeconds(OnDutyCycle);
				LightObject.SetActive(false);
				yield return new WaitForSeconds(OffDutyCycle);
			}
		}
	}
}
