/*
 * Loads the first registered scene headlessly and waits for the loading manager to listen for
 * continue, then checks logging and build info. Parallel test runs are off for the whole assembly
 * because the tests share static singletons.
 */
using System.IO;
using Assets.Scripts;
using log4net;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void PreloadingSceneConfiguresLoggingReadsBuildInfoAndWaitsForContinue()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			GameScenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);

			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<LoadingManager>() != null && Object.FindObjectOfType<LoadingManager>().IsListeningForContinue, 10f));
			Assert.True(LogManager.GetRepository().Configured);
			Assert.Equal("1.0.0", BuildInfoManager.Instance.BuildInfo.Version);
		}
	}
}
