/*
 * Abstract Unity component with a visibility getter and setter for tutorial elements.
 */
using UnityEngine;

namespace Assets.Scripts.Menu.ControlsTutorial
{
	public abstract class TutorialController : MonoBehaviour
	{
		public abstract bool GetVisible();
		public abstract void SetVisible(bool value);
	}
}
