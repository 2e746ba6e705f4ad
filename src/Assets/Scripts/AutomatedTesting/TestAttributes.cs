using System;

namespace Assets.Scripts.AutomatedTesting
{
	/// <summary>Runs once when the fixture starts, before its cases.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class OneTimeSetupAttribute : Attribute
	{
	}

	/// <summary>Runs before each case.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class SetupAttribute : Attribute
	{
	}

	/// <summary>A case of the fixture.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class TestAttribute : Attribute
	{
	}

	/// <summary>Runs after each case, whether it passed or failed.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class TeardownAttribute : Attribute
	{
	}
}
