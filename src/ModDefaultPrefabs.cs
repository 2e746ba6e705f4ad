/*
 * Holds serialized references to default prefabs, such as the alarm clock, dossier and bomb
 * binder.
 */
using UnityEngine;

public class ModDefaultPrefabs : MonoBehaviour
{
	public GameObject AlarmClockPrefab;
	public MainMenu DossierPrefab;
	public BombBinder BombBinderPrefab;
	public FreeplayDevice FreeplayDevicePrefab;
	public ModManagerHoldable ModManagerHoldablePrefab;
}
