using System.Reflection;

namespace Assets.Scripts.AutomatedTesting
{
	/// <summary>
	/// A case method of a fixture and the argument it is called with (null for none).
	/// </summary>
	public class TestCase
	{
		public MethodInfo MethodInfo;
		public object Arg;
	}
}
