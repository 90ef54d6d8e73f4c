// Replacement for the DP loading-screen package: shows that the load screen is up, then loads the scene.
using System;
using UnityEngine.SceneManagement;

public class DPLoadScreen {
	public static DPLoadScreen Instance { get; } = new DPLoadScreen();

	public void LoadLevel(string sceneName, bool additive, string loadScreenName) {
		Console.WriteLine(loadScreenName + ": " + sceneName);
		SceneManager.LoadScene(sceneName);
	}
}
