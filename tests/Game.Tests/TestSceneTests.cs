using System.IO;
using Assets.Scripts.Input;
using Assets.Scripts.Settings;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TestSceneTests
	{
		/// <summary>
		/// A test scene as the editor had them: the bootstrap starts the managers and the input
		/// manager without the title, so a test keypad on a bomb can be pressed; each press shows
		/// the next four pooled symbols, blanks past the end and starts over.
		/// </summary>
		[Fact]
		public void TheBootstrapStartsTheManagersForATestKeypadThatPagesThroughTheSymbols()
		{
			Headless.Reset();
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			PlatformTests.FreshStart();
			new GameObject("TestSceneBootstrap").AddComponent<TestSceneBootstrap>().GlobalPrefabsPrefab = Resources.Load<GameObject>("All/Prefabs/KTInputManager").GetComponent<GlobalPrefabs>();
			GameObject bombObject = new GameObject("Bomb");
			new GameObject("Timer").AddComponent<TimerComponent>().transform.parent = bombObject.transform;
			GameObject keypadObject = new GameObject("TestKeypad");
			keypadObject.transform.parent = bombObject.transform;
			TestKeypad keypad = keypadObject.AddComponent<TestKeypad>();
			keypad.Bomb = bombObject.AddComponent<Bomb>();
			keypad.buttons = new KeypadButton[4];
			for (int i = 0; i < 4; i++)
			{
				keypad.buttons[i] = new GameObject("Button" + i).AddComponent<KeypadButton>();
				keypad.buttons[i].transform.parent = keypadObject.transform;
				keypad.buttons[i].Text = new GameObject("Text").AddComponent<TextMeshPro>();
			}
			Headless.RunFrames(2);

			Assert.True(PlayerSettingsManager.Instance.Initialized);
			Assert.True(KTInputManager.Instance != null && KTInputManager.Instance.SelectableManager != null);
			Assert.Equal(ControlType.Mouse, KTInputManager.Instance.CurrentControlType);
			Assert.Equal(SymbolPool.Symbols[3], keypad.buttons[3].Text.text);
			for (int page = 1; page < 7; page++)
			{
				keypad.buttons[page % 4].Interact();
			}
			Assert.Equal(SymbolPool.Symbols[26], keypad.buttons[2].Text.text);
			Assert.Equal(string.Empty, keypad.buttons[3].Text.text);
			keypad.buttons[0].Interact();
			Assert.Equal(SymbolPool.Symbols[0], keypad.buttons[0].Text.text);
			Assert.Equal(0, keypad.Bomb.NumStrikes);
		}

		/// <summary>
		/// The game's right-to-left self-check: every Hebrew case comes out of the fix in the
		/// visual order it expects (a mismatch is logged as an error), and the first cases are shown.
		/// </summary>
		[Fact]
		public void TheRtlFixerSelfCheckPassesEveryCase()
		{
			Headless.Reset();
			int errors = 0;
			Application.LogCallback countErrors = (condition, stackTrace, type) => errors += type == LogType.Error ? 1 : 0;
			Application.logMessageReceived += countErrors;
			try
			{
				TestRTLFixer fixer = new GameObject("TestRTLFixer").AddComponent<TestRTLFixer>();
				fixer.TextMeshes = new[] { new GameObject("Fixed").AddComponent<TextMeshPro>() };
				fixer.DesiredTextMeshes = new TextMeshPro[0];
				Headless.Step();
				Assert.Equal(0, errors);
				Assert.Equal(".ונקתוהש םידומ ואצמנ אל", fixer.TextMeshes[0].text);
			}
			finally
			{
				Application.logMessageReceived -= countErrors;
			}
		}
	}
}
