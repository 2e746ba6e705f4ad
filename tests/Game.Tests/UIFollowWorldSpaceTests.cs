using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UIFollowWorldSpaceTests
	{
		/// <summary>
		/// A UI element following a world object sits at the main camera's screen position of it (60° view, 1920x1080 screen).
		/// </summary>
		[Fact]
		public void ElementMovesToTheTargetsScreenPosition()
		{
			Headless.Reset();
			GameObject cameraObject = new GameObject("Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<Camera>();
			Transform target = new GameObject("Wire").transform;
			target.position = new Vector3(0f, 0f, 10f);
			UIFollowWorldSpace follow = new GameObject("Button").AddComponent<UIFollowWorldSpace>();
			follow.TransformToFollow = target;

			Headless.Step();
			Assert.Equal(960f, follow.transform.position.x, 2);
			Assert.Equal(540f, follow.transform.position.y, 2);

			// Half the view at 10 units is 10 tan 30° = 5.774 high and 10.264 wide.
			target.position = new Vector3(1f, -1f, 10f);
			Headless.Step();
			Assert.Equal(960f + 960f / 10.264f, follow.transform.position.x, 0);
			Assert.Equal(540f - 540f / 5.774f, follow.transform.position.y, 0);
		}
	}
}
