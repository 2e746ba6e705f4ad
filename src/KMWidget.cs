using System;
using UnityEngine;

/// <summary>
/// A mod's piece of edgework. The game tells it when the lights come on; ModWidget places it
/// among the bomb's widgets.
/// </summary>
public class KMWidget : MonoBehaviour
{
	public Action OnWidgetActivate;
}
