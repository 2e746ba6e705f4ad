// The host example: does Unity's part for the game's scripts. It registers a builder for each
// scene the game loads, loads the first scene and runs frames until the game quits or the
// simulated-time limit given with -seconds passes; at that limit it ends the game as a quit does.
// Other arguments reach the game through Environment.GetCommandLineArgs.
using System;
using System.Globalization;
using UnityEngine;

float seconds = 60f;
string[] commandLine = Environment.GetCommandLineArgs();
for (int i = 0; i < commandLine.Length - 1; i++)
{
	if (commandLine[i] == "-seconds")
	{
		seconds = float.Parse(commandLine[i + 1], CultureInfo.InvariantCulture);
	}
}

GameScenes.Register();
UnityEngine.SceneManagement.SceneManager.LoadScene(GameScenes.First);
Headless.RunUntil(() => false, seconds);
if (Headless.QuitRequested)
{
	Console.WriteLine("The game quit.");
}
else
{
	Console.WriteLine("Stopped after {0} simulated seconds.", seconds);
	Application.Quit();
}
