using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part: loads the scene, runs the frames, and plays the device's input read from
/// standard input, one command a line. At the end of input the game quits as Unity's player does.
/// </summary>
public static class Program {

	public static void Main () {
		Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			switch (words[0]) {
			case "frames":
				for (int i = int.Parse(words[1]); i > 0; i--) {
					Engine.Frame();
				}
				break;
			case "touch":
				Input.SetTouch(float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "lift":
				Input.Lift();
				break;
			case "key":
				Input.Press(Enum.Parse<KeyCode>(words[1]));
				break;
			case "release":
				Input.Release(Enum.Parse<KeyCode>(words[1]));
				break;
			case "tap":
				Scene.Tap(words[1]);
				break;
			case "reload":
				SceneManager.LoadScene("Main");
				Scene.Build();
				break;
			}
		}
		Application.Quit();
		PlayerPrefs.Save();
	}
}
