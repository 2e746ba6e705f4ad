// Stand-in for I2 Localization's EventCallback: a method called by name on a target when a Localize component localizes.
using System.Reflection;
using UnityEngine;

namespace I2.Loc
{
	[System.Serializable]
	public class EventCallback
	{
		public MonoBehaviour Target;
		public string MethodName = string.Empty;

		public bool HasCallback()
		{
			return Target != null && !string.IsNullOrEmpty(MethodName);
		}

		public void Execute(UnityEngine.Object Sender = null)
		{
			if (!HasCallback())
			{
				return;
			}
			MethodInfo method = Target.GetType().GetMethod(MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(Target, null);
			}
		}
	}
}
