using UnityEngine;

/// <summary>
/// The "loading" notice shown over the picture while a scene change is under way. Made on first
/// use and kept across scene loads.
/// </summary>
public class LoadingOverlay : MonoBehaviour
{
	protected static LoadingOverlay instance;

	public static LoadingOverlay Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject gameObject = new GameObject("LoadingOverlay");
				DontDestroyOnLoad(gameObject);
				instance = gameObject.AddComponent<LoadingOverlay>();
			}
			return instance;
		}
	}

	public bool IsVisible { get; protected set; }

	public void Enable()
	{
		IsVisible = true;
	}

	public void Disable()
	{
		IsVisible = false;
	}
}
