/*
 * the Winter circuit tests: the constructor leaves the garage for Winter, trigger commands stand
 * for the cars crossing checkpoints, and wait commands run frames whose lengths add up to the race
 * time.
 */
using UnityEngine;
using Xunit;

public class RaceTests : GameTest {

	RaceManager Race => Find<RaceManager>("RaceManager");

	public RaceTests() {
		Type("Garage load_scene Winter");
	}

	//two laps of 20 seconds and a last lap of the given length , then the end panel
	static void Drive(float lastLap) {
		// the player crosses each checkpoint once in a lap, and the wait sets that lap's length;
		// the last CheckPoint0 crosses the finish line.
		for( int lap = 0; lap < 3; lap++ ) {
			Type("CheckPoint0 OnTriggerEnter Player", "CheckPoint1 OnTriggerEnter Player", "CheckPoint2 OnTriggerEnter Player",
				"CheckPoint3 OnTriggerEnter Player", "CheckPoint4 OnTriggerEnter Player", "CheckPoint5 OnTriggerEnter Player",
				"wait " + (lap < 2 ? 20 : lastLap));
		}
		Type("CheckPoint0 OnTriggerEnter Player");
	}

	[Fact]
	public void WholeRaceEndsWithRewardsAndRecords() {
		// 20 + 20 + 20.25 gives 60.25 s, which shows as 1:0:250 (minutes:seconds:milliseconds) and
		// is kept as 60250 ms.
		Drive(20.25f);
		Assert.Equal("Laps: 3 / 3", Text("lapsText"));
		Assert.Equal("Best Time: 0:20:0", Text("bestLapText"));
		Assert.False(Race.rccCamera.activeSelf);
		Assert.True(Race.endRaceCamera.activeSelf);
		Assert.False(Race.endRacePanel.activeSelf);

		// the end panel appears only after another frame of one second.
		Type("wait 1");
		Assert.True(Race.endRacePanel.activeSelf);
		Assert.Equal("0:20:0", Text("bestLapEndText"));
		Assert.Equal("1:0:250", Text("raceTimeEndText"));
		Assert.Equal("1000", Text("position_money"));
		Assert.Equal("500", Text("best_lap_money"));
		Assert.Equal("500", Text("best_race_money"));
		Assert.Equal("2000", Text("total_money"));
		// the rewards 1000 + 500 + 500 add up to 2000, and 10000 + 2000 = 12000; the records are
		// saved in whole seconds.
		Assert.Equal(12000, PlayerPrefs.GetInt("money"));
		Assert.Equal(20, PlayerPrefs.GetInt("winter_best_lap"));
		Assert.Equal(60, PlayerPrefs.GetInt("winter_best_time"));
		Assert.True(Race.best_lap_record_icon.activeSelf);
		Assert.True(Race.best_time_record_icon.activeSelf);
		Assert.Equal(60250, Race.lb.time);
	}

	[Fact]
	public void PositionGoesByLapsThenCheckpointsThenDistance() {
		Type("CheckPoint1 OnTriggerEnter ColliderAI", "wait 1");
		Assert.Equal("Position: 2 / 2", Text("positionText"));

		// the player reaches checkpoint 2 while the AI is at checkpoint 1, so the player leads.
		Type("CheckPoint0 OnTriggerEnter Player", "CheckPoint1 OnTriggerEnter Player", "CheckPoint2 OnTriggerEnter Player", "wait 1");
		Assert.Equal("Position: 1 / 2", Text("positionText"));

		// the AI completes a lap, so it leads because laps count before checkpoints.
		Type("CheckPoint2 OnTriggerEnter ColliderAI", "CheckPoint3 OnTriggerEnter ColliderAI", "CheckPoint4 OnTriggerEnter ColliderAI",
			"CheckPoint5 OnTriggerEnter ColliderAI", "CheckPoint0 OnTriggerEnter ColliderAI", "wait 1");
		Assert.Equal("Position: 2 / 2", Text("positionText"));

		//both on lap 1 at checkpoint 0: the one nearer to it is behind
		Type("CheckPoint3 OnTriggerEnter Player", "CheckPoint4 OnTriggerEnter Player", "CheckPoint5 OnTriggerEnter Player", "CheckPoint0 OnTriggerEnter Player");
		Race.AICar.transform.position = Race.checkPoints[0].transform.position;
		Type("wait 1");
		Assert.Equal("Position: 1 / 2", Text("positionText"));
		Race.AICar.transform.position = new Vector3(0, 0, 0);
		// the player's distance is measured from rccCamera. At checkpoint 0 it is 0, against 100
		// for the AI at the track centre.
		Race.rccCamera.transform.position = Race.checkPoints[0].transform.position;
		Type("wait 1");
		Assert.Equal("Position: 2 / 2", Text("positionText"));

		// with a lap more, the player leads whatever the distances are.
		Type("CheckPoint1 OnTriggerEnter Player", "CheckPoint2 OnTriggerEnter Player", "CheckPoint3 OnTriggerEnter Player",
			"CheckPoint4 OnTriggerEnter Player", "CheckPoint5 OnTriggerEnter Player", "CheckPoint0 OnTriggerEnter Player", "wait 1");
		Assert.Equal("Position: 1 / 2", Text("positionText"));
	}

	[Fact]
	public void RaceTimeRewardIs500UpTo80Seconds() {
		// 20 + 20 + 5 = 45 s, which is within 80 and pays 500.
		Drive(5);
		Type("wait 1");
		Assert.Equal("500", Text("best_race_money"));

		Type("RaceManager LoadScene raceagain");
		// 20 + 20 + 40.25 = 80.25 s, which is over 80 and pays 250.
		Drive(40.25f);
		Type("wait 1");
		Assert.Equal("250", Text("best_race_money"));
	}

	[Fact]
	public void RewardedVideoPaysTheRewardAgain() {
		Drive(20);
		Type("wait 1");
		Assert.True(Race.doubleRewards.activeSelf);

		Type("RaceManager ShowRewardedVideo");
		// the reward of 2000 is paid a second time: 10000 + 2000 + 2000 = 14000.
		Assert.Equal("4000", Text("total_money"));
		Assert.Equal(14000, PlayerPrefs.GetInt("money"));
	}
}
