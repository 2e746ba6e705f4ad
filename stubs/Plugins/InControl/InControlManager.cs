// Stand-in for InControl's InControlManager: the component that sets InControl up and updates its devices and actions once a frame.
using UnityEngine;

namespace InControl
{
	public class InControlManager : MonoBehaviour
	{
		public bool dontDestroyOnLoad = true;

		private static InControlManager instance;

		private void OnEnable()
		{
			if (instance != null && instance != this)
			{
				// Only one manager runs; a second one (e.g. from a reloaded scene) removes itself.
				Destroy(gameObject);
				return;
			}
			instance = this;
			if (dontDestroyOnLoad)
			{
				DontDestroyOnLoad(gameObject);
			}
			InputManager.Setup();
		}

		private void OnDisable()
		{
			if (instance == this)
			{
				instance = null;
				InputManager.Reset();
			}
		}

		private void Update()
		{
			InputManager.Update();
		}
	}
}
