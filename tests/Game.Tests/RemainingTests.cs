using System.IO;
using System.Linq;
using Assets.Scripts.Input;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RemainingTests
	{
		/// <summary>
		/// With the in-game manual allowed, the setup room's manual's View button fades to the
		/// manual (made from its prefab, the camera rig off, input in manual mode); Exit brings the room back.
		/// </summary>
		[Fact]
		public void ViewManualButtonOpensInGameManualAndExitReturns()
		{
			Cheats.Instance.EnableCheat(Cheats.CheatEnum.AllowInGameManual);
			SetupRoom room = MissionTests.StartInSetupRoom(true);
			Assert.True(Headless.RunUntil(() => !ScreenFaderUtil.StateChangeFader.IsFading, 20f));
			Assert.True(room.ManualHoldable.ViewManualButton.gameObject.activeSelf);
			KTInputManager.Instance.SelectableManager.Select(room.ManualHoldable.ViewManualButton, true);
			KTInputManager.Instance.SelectableManager.HandleInteract();
			Assert.True(Headless.RunUntil(() => Object.FindObjectOfType<InGameManual>() != null && !ScreenFaderUtil.StateChangeFader.IsFading, 10f));

			InGameManual manual = Object.FindObjectOfType<InGameManual>();
			Assert.Equal(InteractiveManual.ViewEnum.GridView, manual.InteractiveManual.CurrentView);
			Assert.Same(manual.InteractiveManual, KTInputManager.Instance.InGameManualControls.InteractiveManual);
			Assert.True(KTInputManager.Instance.InGameManualControls.enabled);
			Assert.False(SceneManager.Instance.PlayerController.CameraRig.gameObject.activeSelf);

			Assert.True(SceneManager.Instance.SetupState.ExitInGameManual());
			Assert.True(Headless.RunUntil(() => !manual.gameObject.activeSelf && !ScreenFaderUtil.StateChangeFader.IsFading, 10f));
			Assert.True(SceneManager.Instance.PlayerController.CameraRig.gameObject.activeSelf);
			Assert.False(KTInputManager.Instance.InGameManualControls.enabled);
			Cheats.Instance.DisableCheat(Cheats.CheatEnum.AllowInGameManual);
		}
			/// <summary>
		/// The web manual loads the page from StreamingAssets for the current language; the page has
		/// every anchor its contents buttons scroll to, and a button sends the scroll to the web view.
		/// </summary>
		[Fact]
		public void WebManualLoadsThePageWithEveryContentsAnchor()
		{
			Headless.Reset();
			GameObject webManual = (GameObject)Object.Instantiate(Resources.Load("Manual/WebManual"));
			Headless.Step();

			UniWebView view = webManual.GetComponentInChildren<UniWebView>(true);
			string page = File.ReadAllText(new System.Uri(view.Url).LocalPath);
			WebManualButton[] buttons = webManual.GetComponentsInChildren<WebManualButton>(true).Where(b => b.name != "TemplateButton").ToArray();
			Assert.Equal(21, buttons.Length);
			foreach (WebManualButton button in buttons)
			{
				Assert.Contains("id=\"" + button.name + "\"", page);
			}

			buttons.First(b => b.name == "Wires").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Contains(view.EvaluatedScripts, s => s.Contains("getElementById('Wires')"));
		}
	}
}
