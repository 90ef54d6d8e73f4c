/*
 * the garage scene's tests: each one starts from the first launch that GameTest sets up, drives
 * GarageController with typed commands, and checks the saved PlayerPrefs and the panels that Fill
 * created; Program.Start stands for a later launch, because it rebuilds the garage from the prefs
 * already saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GarageTests : GameTest {

	GarageController Garage => Find<GarageController>("Garage");

	[Fact]
	public void FirstLaunchWritesProfileAndNextLaunchShowsDailyBonus() {
		Assert.Equal(10000, PlayerPrefs.GetInt("money"));
		// car 0 gets no bought key at all, while the other cars get 1, which these tests treat as
		// locked.
		Assert.Equal("", PlayerPrefs.GetString("bought_car_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("bought_car_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("bought_car_49"));
		Assert.Equal("0", PlayerPrefs.GetString("nitro_stage_car_49"));
		Assert.Equal("0", PlayerPrefs.GetString("km"));
		Assert.Equal(1, PlayerPrefs.GetInt("special_update_0"));
		Assert.True(Garage.ui.tos_panel.activeSelf);
		Assert.False(Garage.buy_panel.activeSelf);
		Assert.False(Garage.dailyBonus.activeSelf);

		// a second Start reads the profile written above, so this launch counts as a return and
		// the daily bonus panel is shown.
		Program.Start();
		Assert.True(Garage.dailyBonus.activeSelf);
	}

	[Fact]
	public void BrowsingShowsLockedCarAndNextLaunchOpensOnIt() {
		Type("Garage NextCar");
		Assert.True(Garage.buy_panel.activeSelf);
		Assert.Equal("8000", Text("car_price"));
		Assert.Equal("220 km/h", Text("car_max_speed"));
		Assert.Equal("260 HP", Text("car_whp"));

		// after reloading, car 1 is still selected, so the car being browsed is saved between
		// launches.
		Program.Start();
		Assert.Equal(1, Garage.current_car_id);
	}

	[Fact]
	public void BrowsingWrapsAroundBothWays() {
		// from car 0, going back lands on car 2, and going forward from 2 returns to 0.
		Type("Garage PreviousCar");
		Assert.Equal(2, Garage.current_car_id);
		Type("Garage NextCar");
		Assert.Equal(0, Garage.current_car_id);
	}

	[Fact]
	public void BuyingUnlocksTheCar() {
		Type("Garage NextCar", "Garage BuyCar");
		// car 1 costs 8000, so the 10000 from the first launch leaves 2000, and bought_car_1 drops
		// from 1 to 0.
		Assert.Equal(2000, PlayerPrefs.GetInt("money"));
		Assert.Equal(0, PlayerPrefs.GetInt("bought_car_1"));
		Assert.False(Garage.buy_panel.activeSelf);
	}

	[Fact]
	public void TooLittleMoneyChangesNothing() {
		PlayerPrefs.SetInt("money", 4000);
		// 4000 is below car 1's 8000 price, so the purchase and the upgrade both leave money,
		// stage and panel as they were.
		Type("Garage NextCar", "Garage BuyCar", "Garage UpgradeStages speed");
		Assert.Equal(4000, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("bought_car_1"));
		Assert.Equal(0, PlayerPrefs.GetInt("speed_stage_car_1"));
		Assert.True(Garage.buy_panel.activeSelf);
	}

	[Fact]
	public void EachUpgradeTakesItsPriceAndRaisesItsStage() {
		PlayerPrefs.SetInt("money", 25000);
		Type("Garage SetStagesInfo");
		Assert.Equal("5000", Text("priceSpeed"));

		Type("Garage UpgradeStages speed");
		Assert.Equal("10000", Text("priceSpeed"));
		// one stage out of three fills a third of the bar, and the test expects exactly 0.3333.
		Assert.Equal(0.3333f, Find<UnityEngine.UI.Image>("maxSpeedFilter").fillAmount);

		// the argument acc saves under the acceleration key; the five first stages use up all
		// 25000.
		Type("Garage UpgradeStages acc", "Garage UpgradeStages handling", "Garage UpgradeStages braking", "Garage UpgradeStages nitro");
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		foreach( string stage in new[] { "speed", "acceleration", "handling", "braking", "nitro" } ) {
			Assert.Equal(1, PlayerPrefs.GetInt(stage + "_stage_car_0"));
		}
	}

	[Fact]
	public void TopStageHasNoPriceAndTakesNothing() {
		PlayerPrefs.SetInt("money", 25000);
		// 3 is the top stage, so there is no price, the icon is hidden and nothing is charged.
		PlayerPrefs.SetInt("speed_stage_car_0", 3);
		Type("Garage SetStagesInfo", "Garage UpgradeStages speed");
		Assert.Equal(25000, PlayerPrefs.GetInt("money"));
		Assert.Equal("", Text("priceSpeed"));
		Assert.False(Garage.speedIcon.activeSelf);
	}

	[Fact]
	public void WheelsAreBoughtWhenTheMoneyIsThere() {
		// the method returns a bool, so Command prints its value; 10000 - 3000 leaves 7000.
		Assert.Contains("TryBuyWheels: True", Type("Garage TryBuyWheels 3000"));
		Assert.Equal(7000, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void PlayerModeIsStored() {
		Type("Garage SetPlayerMode career");
		Assert.Equal("career", PlayerPrefs.GetString("player_mode"));
	}

	[Fact]
	public void LeavingShowsAnInterstitialUnlessAdsAreOff() {
		Assert.Contains("ad: interstitial", Type("Garage load_scene Winter"));
		Assert.Equal("Winter", SceneManager.GetActiveScene().name);

		Program.Start();
		// with ads off the stub calls nothing back, but the scene still changes.
		Advertisements.adsOff = true;
		Assert.DoesNotContain("ad:", Type("Garage load_scene Mountain"));
		Assert.Equal("Mountain", SceneManager.GetActiveScene().name);
	}
}
