using UnityEngine;

/// <summary>
/// The capacitor of the needy discharge module; it blows when its charge runs out unchecked.
/// </summary>
public class Capacitor : MonoBehaviour
{
	public GameObject IntactModel;
	public GameObject ExplodedModel;

	protected bool exploded;

	public bool Intact()
	{
		return !exploded;
	}

	public void Explode()
	{
		exploded = true;
		if (IntactModel != null)
		{
			IntactModel.SetActive(false);
		}
		if (ExplodedModel != null)
		{
			ExplodedModel.SetActive(true);
		}
	}
}
