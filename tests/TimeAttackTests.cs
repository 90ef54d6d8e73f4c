/*
 * the Mountain time attack tests: the constructor loads Mountain, and a run is the player crossing
 * checkpoints 0 to 4 in order while waits advance the clock.
 */
using UnityEngine;
using Xunit;

public class TimeAttackTests : GameTest {

	TimeAtackRacemanager Run => Find<TimeAtackRacemanager>("RaceManager");

	public TimeAttackTests() {
		Type("Garage load_scene Mountain");
	}

	/// <summary>
	/// the wait comes before checkpoint 4, so the whole run lasts the given number of seconds.
	/// </summary>
	static void Drive(float seconds) {
		Type("CheckPoint0 OnTriggerEnter Player", "CheckPoint1 OnTriggerEnter Player", "CheckPoint2 OnTriggerEnter Player",
			"CheckPoint3 OnTriggerEnter Player", "wait " + seconds, "CheckPoint4 OnTriggerEnter Player");
	}

	[Fact]
	public void WholeRunEndsWithRewardAndBestTime() {
		// 80.25 s shows as 1:20:250 and pays 2000; the best time is saved as a float in seconds.
		Drive(80.25f);
		Type("wait 5");
		Assert.Equal("Race Time: 1:20:250", Text("raceTimeText"));
		Assert.True(Run.raceEndPanel.activeSelf);
		Assert.Equal("1:20:250", Text("raceTimeEndText"));
		Assert.Equal("2000", Text("time_money"));
		Assert.Equal(12000, PlayerPrefs.GetInt("money"));
		Assert.Equal(80.25f, PlayerPrefs.GetFloat("mountain_best_time_atak"));
		Assert.Equal(80250, Run.lb.time);
	}

	[Fact]
	public void OutOfOrderAndAICheckpointsMoveNothingOn() {
		// checkpoints crossed by the AI do not start the clock.
		Type("CheckPoint0 OnTriggerEnter ColliderAI", "CheckPoint1 OnTriggerEnter ColliderAI", "CheckPoint2 OnTriggerEnter ColliderAI",
			"CheckPoint3 OnTriggerEnter ColliderAI", "CheckPoint4 OnTriggerEnter ColliderAI", "wait 5");
		Assert.Equal("", Text("raceTimeText"));

		// when checkpoint 2 is skipped, checkpoint 4 does not end the run, yet the clock still
		// runs for the 5 s.
		Type("CheckPoint0 OnTriggerEnter Player", "CheckPoint1 OnTriggerEnter Player", "CheckPoint3 OnTriggerEnter Player",
			"CheckPoint4 OnTriggerEnter Player", "wait 5");
		Assert.False(Run.raceEndPanel.activeSelf);
		Assert.Equal("Race Time: 0:5:0", Text("raceTimeText"));
	}

	[Fact]
	public void FastRunPays2000AndSlowerRunKeepsTheBestTime() {
		Drive(50);
		Assert.Equal("2000", Text("time_money"));

		Type("RaceManager LoadScene raceagain");
		Assert.Equal("Your Best: 0:50:0", Text("yourBestTime"));
		// at 95.25 s the reward falls to 1500, and the saved best stays at the faster 50 s.
		Drive(95.25f);
		Assert.Equal("1500", Text("time_money"));
		Assert.Equal(50f, PlayerPrefs.GetFloat("mountain_best_time_atak"));
	}

	[Fact]
	public void RewardedVideoPaysTheRewardAgain() {
		// a 100 s run pays 1500 and the video pays it again: 10000 + 1500 + 1500 = 13000.
		Drive(100);
		Assert.True(Run.doubleRewards.activeSelf);

		Type("RaceManager ShowRewardedVideo");
		Assert.Equal("3000", Text("time_money"));
		Assert.Equal("3000", Text("total_money"));
		Assert.Equal(13000, PlayerPrefs.GetInt("money"));
	}
}
