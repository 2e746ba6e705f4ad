using UnityEngine;

/// <summary>
/// Where a module's status light sits. Each parent owns its own light, made from the shared prefab.
/// </summary>
public class StatusLightParent : MonoBehaviour
{
	public StatusLight StatusLight { get; protected set; }

	protected void Awake()
	{
		StatusLight = Instantiate(Prefabs.Instance.StatusLightPrefab);
		StatusLight.transform.parent = transform;
		StatusLight.transform.localPosition = Vector3.zero;
		StatusLight.transform.localRotation = Quaternion.identity;
		StatusLight.transform.localScale = Vector3.one;
	}
}
