/*
 * Writes the days, hours, minutes and seconds left until a fixed local time into this object's
 * TextMeshPro every frame.
 */
using TMPro;
using UnityEngine;

public class ReleaseDateCountdown : MonoBehaviour {
	protected TextMeshPro text;

	protected void Start()
	{
		text = GetComponent<TextMeshPro>();
	}

	private void Update () {
		//10/08/2015
		var releaseDate = new System.DateTime(2015, 10, 08, 10, 0, 0);
		System.TimeSpan timeUntil = releaseDate - System.DateTime.Now;
		text.text = string.Format("{0} days {1} hrs {2} min {3} sec", timeUntil.Days, timeUntil.Hours, timeUntil.Minutes, timeUntil.Seconds);
	}
}
