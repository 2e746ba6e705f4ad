using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the bomb's edgework on the casing and answers what it shows: the serial number,
/// batteries, indicators and ports.
/// </summary>
public class WidgetManager : MonoBehaviour
{
	public SerialNumberWidget SerialNumberPrefab;

	public List<Widget> OptionalWidgetPrefabs;

	public int OptionalWidgetCount = 5;

	public List<Transform> WidgetAnchors;

	public List<Widget> Widgets = new List<Widget>();

	/// <summary>
	/// The serial number always comes first; the other widgets are drawn at random, one per
	/// remaining anchor up to OptionalWidgetCount.
	/// </summary>
	public void CreateWidgets(System.Random rand)
	{
		AddWidget(SerialNumberPrefab, rand);
		for (int i = 0; i < OptionalWidgetCount && Widgets.Count < WidgetAnchors.Count; i++)
		{
			AddWidget(OptionalWidgetPrefabs[rand.Next(OptionalWidgetPrefabs.Count)], rand);
		}
	}

	protected void AddWidget(Widget prefab, System.Random rand)
	{
		Transform anchor = WidgetAnchors[Widgets.Count];
		Widget widget = Instantiate(prefab, anchor.position, anchor.rotation);
		widget.transform.parent = anchor;
		widget.Init(rand);
		Widgets.Add(widget);
	}

	public void ActivateAllWidgets()
	{
		foreach (Widget widget in Widgets)
		{
			widget.Activate();
		}
	}

	public List<T> GetWidgets<T>() where T : Widget
	{
		List<T> result = new List<T>();
		foreach (Widget widget in Widgets)
		{
			if (widget is T)
			{
				result.Add((T)widget);
			}
		}
		return result;
	}

	public string GetSerialNumber()
	{
		return GetWidgets<SerialNumberWidget>()[0].SerialNumber;
	}

	public int GetBatteryCount()
	{
		int count = 0;
		foreach (BatteryWidget battery in GetWidgets<BatteryWidget>())
		{
			count += battery.BatteryCount;
		}
		return count;
	}
}
