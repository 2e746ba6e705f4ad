using UnityEngine;

namespace Assets.Scripts
{
	/// <summary>
	/// A room the player stands in: where the player and camera go, its dossier menu, and its blob
	/// shadow settings.
	/// </summary>
	public class Room : MonoBehaviour
	{
		public GameObject CameraAnimator;

		public Transform PlayerSpawnPosition;

		public MainMenu MainMenu;

		public ShadowInfo ShadowInfo;

		public virtual void SetInitialState()
		{
		}

		public virtual void OnRoundEnd()
		{
		}

		/// <summary>
		/// Selects the dossier menu and picks it up.
		/// </summary>
		public void ShowMenu()
		{
			KTInputManager.Instance.SelectableManager.Select(MainMenu.Selectable, true);
			KTInputManager.Instance.SelectableManager.HandleInteract();
		}

		/// <summary>
		/// Puts every holdable in the room back where it started.
		/// </summary>
		public void ResetRoom()
		{
			foreach (FloatingHoldable holdable in GetComponentsInChildren<FloatingHoldable>())
			{
				holdable.Reset();
			}
		}
	}
}
