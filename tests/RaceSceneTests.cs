/*
 * every theory runs once in the Winter circuit and once in the Mountain time attack, since Scenes
 * names both managers RaceManager and both share these buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

//the buttons that the circuit race and the time attack share
public class RaceSceneTests : GameTest {

	[Theory]
	[InlineData("Winter")]
	[InlineData("Mountain")]
	public void RaceAgainReloadsTheMapAndGarageShowsAnInterstitialFirst(string map) {
		Type("Garage load_scene " + map);
		// raceagain reloads the same map through DPLoadScreen, which prints its screen name before
		// loading.
		Assert.Contains("LoadScreen: " + map, Type("RaceManager LoadScene raceagain"));
		Assert.Equal(map, SceneManager.GetActiveScene().name);

		Assert.Contains("ad: interstitial", Type("RaceManager LoadScene Garage"));
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);

		Type("Garage load_scene " + map);
		Advertisements.adsOff = true;
		Assert.DoesNotContain("ad:", Type("RaceManager LoadScene Garage"));
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("Winter")]
	[InlineData("Mountain")]
	public void GraphicsToggleRaisesAndLowersQuality(string map) {
		// set_isOn reaches the Toggle's property setter through SendMessage. QualitySettings keeps
		// its level between tests, so the checks are made against the lowered level and not
		// against a fixed number.
		Type("Garage load_scene " + map, "graphics set_isOn false", "RaceManager ToggleGraphics graphics");
		int lowered = QualitySettings.GetQualityLevel();
		Type("graphics set_isOn true", "RaceManager ToggleGraphics graphics");
		Assert.Equal(lowered + 1, QualitySettings.GetQualityLevel());
		Type("graphics set_isOn false", "RaceManager ToggleGraphics graphics");
		Assert.Equal(lowered, QualitySettings.GetQualityLevel());
	}
}
