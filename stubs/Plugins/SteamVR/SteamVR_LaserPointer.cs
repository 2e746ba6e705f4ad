// Stand-in for SteamVR's SteamVR_LaserPointer: the laser pointer component on a tracked controller.
using UnityEngine;

public class SteamVR_LaserPointer : MonoBehaviour
{
	public bool active = true;
	public Color color;
}
