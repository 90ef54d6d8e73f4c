/*
 * Runs a two-car lap race between the player and one AI car, timing the current lap and the whole
 * race each frame and showing the player's position. CheckPoint scripts report player crossings to
 * HitCheckPoint and AI crossings to AIHit. When lap reaches maxLaps, HitCheckPoint starts
 * ExecuteAfterTime, which after a delay shows the times, adds up the money reward, stores new
 * records and adds the reward to the saved "money". CompleteMethod can add that reward a second
 * time after a rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class RaceManager : MonoBehaviour {

	public CheckPointScript[] checkPoints;
	public Text positionText;
	public Text lapsText;
	public Text lapTimeText;
	public Text bestLapText;
	public Text raceTimeText;

	[Header("End Race Panel")]
	public GameObject endRacePanel;
	public GameObject best_lap_record_icon;
	public GameObject best_time_record_icon;
	public Text positionTextEnd;
	public Text bestLapEndText;
	public Text raceTimeEndText;
	public GameObject endRaceCamera;
	public GameObject rccCamera;

	[Header("Ai Cars")]
	public GameObject AICar;

	[Header("Leaderboard")]
	public Leaderboard lb;

	[Header("Show Win Money")]
	public Text position_money;
	public Text best_lap_money;
	public Text best_race_money;
	public Text total_money;
	public GameObject doubleRewards;

	public int maxLaps = 3;
	/// <summary>
	/// Starts far above any real lap time, so the first finished lap always counts as the best.
	/// </summary>
	private float bestLap = 10000000000;
	private int position = 2;
	private int money = 0;

	bool isCount = false;
	float timer = 0;
	float allTime = 0;
	bool correctLap = false;
	int hitedCheckPoints = 0;
	int lap = 0;
	/// <summary>
	/// Only AIHit changes these; ShowPosition compares them with lap and currentCheckpoint.
	/// </summary>
	int AICheckpoint,AILap;
	int currentCheckpoint;

	// Use this for initialization
	void Start () {
		Advertisements.Instance.HideBanner();
		AudioListener.volume = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if ( isCount ) {
			timer += Time.deltaTime;
			allTime += Time.deltaTime;
			ShowTime();
		}
		ShowPosition();
	}

	/// <summary>
	/// For example, timer = 75.4 gives minutes 1, seconds 15 and milliseconds 400, shown as
	/// "1:15:400". Seconds are not zero-padded, so 5 seconds shows as "5".
	/// </summary>
	private void ShowTime() {

		float minutes = Mathf.Floor(timer / 60);
		float seconds = timer % 60;
		float miliseconds = (timer*1000) % 1000;

		lapTimeText.text = "Lap Time: " + minutes  + ":" + Mathf.FloorToInt( seconds ) + ":" + Mathf.RoundToInt( miliseconds );

		minutes = Mathf.Floor(allTime / 60);
		seconds = allTime % 60;
		miliseconds = (allTime*1000) % 1000;

		raceTimeText.text = "Race Time: " + minutes  + ":" + Mathf.FloorToInt( seconds ) + ":" + Mathf.RoundToInt( miliseconds );
	}

	private void ShowBestLap() {

		bestLap = timer;
		float minutes = Mathf.Floor(timer / 60);
		float seconds = timer % 60;
		float miliseconds = (timer*1000) % 1000;

		bestLapText.text = "Best Time: " + minutes  + ":" + Mathf.FloorToInt( seconds ) + ":" + Mathf.RoundToInt( miliseconds );
	}

	private void ShowLap() {
		lapsText.text = "Laps: " + lap.ToString() + " / " + maxLaps;
	}

	/// <summary>
	/// Ranks by laps first, then by last checkpoint, and on a full tie by distance to the player's
	/// current checkpoint.
	/// </summary>
	private void ShowPosition() {
		if ( AILap > lap ) {
			positionText.text = "Position: 2 / 2";
			position = 2;
		}
        else if ( AILap < lap ) {
			positionText.text = "Position: 1 / 2";
			position = 1;
		}
        else if ( AICheckpoint > currentCheckpoint ) {
			positionText.text = "Position: 2 / 2";
			position = 2;
		}
        else if ( AICheckpoint < currentCheckpoint ) {
			positionText.text = "Position: 1 / 2";
			position = 1;
		}
		else {
			float dist_to_ai = Vector3.Distance( checkPoints[currentCheckpoint].transform.position , AICar.transform.position );
			// The player's distance is measured from rccCamera's position, not from a car object.
			float dist_to_player = Vector3.Distance( checkPoints[currentCheckpoint].transform.position , rccCamera.transform.position );
			if ( dist_to_ai > dist_to_player ) {
				positionText.text = "Position: 2 / 2";
				position = 2;
			}
			else {
				positionText.text = "Position: 1 / 2";
				position = 1;
			}
		}

	}

	public void HitCheckPoint(int hit) {
		hitedCheckPoints++;
		currentCheckpoint = hit;
		
		if ( hit == 0 ) {
			// The first crossing only starts the timer; each later one closes a lap, as for the AI.
			if ( isCount ) {
				lap++;
			}
			isCount = true;

			// Skipped on the first crossing (lap 0), which only starts the timer and has no
			// finished lap to compare.
			if (lap != 0) {
				if ( timer < bestLap ) {
					ShowBestLap();
				}
			}
			
			timer = 0;
			ShowLap();
			// With maxLaps = 3 the race ends on the fourth crossing of checkpoint 0, since the
			// first crossing does not add a lap.
			if ( lap == maxLaps ) {
				isCount = false;
				rccCamera.SetActive(false);
				endRaceCamera.SetActive(true);
				StartCoroutine(ExecuteAfterTime(1));
			}
		}

		// Once every checkpoint has been hit, the hit flags are cleared so they can trigger again.
		if ( hitedCheckPoints == checkPoints.Length ) {
			hitedCheckPoints = 0;
			for ( int i = 0; i < checkPoints.Length; i++ ) {
				checkPoints[i].SetHitFalse();
			}
		}
	}

	/// <summary>
	/// Sound is muted before the wait, and the double-rewards button shows only if a rewarded video
	/// is ready when the race ends.
	/// </summary>
	IEnumerator ExecuteAfterTime(float time) {
		if (Advertisements.Instance.IsRewardVideoAvailable()) {
			doubleRewards.SetActive( true );
        }
		AudioListener.volume = 0;
		yield return new WaitForSeconds(time);
		//now show results in panel
		float minutes = Mathf.Floor(bestLap / 60);
		float seconds = bestLap % 60;
		float miliseconds = (bestLap*1000) % 1000;

		bestLapEndText.text =  minutes.ToString()  + ":" + Mathf.FloorToInt( seconds ) + ":" + Mathf.RoundToInt( miliseconds );
		
		// Pays 500 when the best lap is 30 seconds or less, otherwise 250.
		if( minutes == 0 && seconds <= 30 ) {
			money += 500;
			best_lap_money.text =  "500" ;
		}
		else {
			money += 250;
			best_lap_money.text =  "250" ;
		}

		minutes = Mathf.Floor(allTime / 60);
		seconds = allTime % 60;
		miliseconds = (allTime*1000) % 1000;

		raceTimeEndText.text =  minutes.ToString()  + ":" + Mathf.FloorToInt( seconds ) + ":" + Mathf.RoundToInt( miliseconds );

		// A race time of 1:20 (80 seconds) or less pays 500, otherwise 250.
		if( allTime <= 80 ) {
			money += 500;
			best_race_money.text = "500";
		}
		else {
			money += 250;
			best_race_money.text = "250";
		}

		// Records are stored as whole seconds, rounded, but compared against the float times.
		if( bestLap < PlayerPrefs.GetInt("winter_best_lap") ) {
			best_lap_record_icon.SetActive( true );
			PlayerPrefs.SetInt("winter_best_lap" , Mathf.RoundToInt( bestLap ) );
		}

		if( allTime < PlayerPrefs.GetInt("winter_best_time") ) {
			best_time_record_icon.SetActive( true );
			PlayerPrefs.SetInt("winter_best_time" , Mathf.RoundToInt( allTime ) );
		}

		if( position == 1 ) {
			money += 1000;
			position_money.text = "1000";
		}
		else {
			money += 500;
			position_money.text = "500";
		}
		
		total_money.text = money.ToString();

		// Only this round's total is added to the saved money.
		PlayerPrefs.SetInt( "money" , PlayerPrefs.GetInt("money") + money );

		// By now minutes, seconds and miliseconds hold the race time. For example, allTime = 83.25
		// gives 60000 + 23000 + 250 = 83250 milliseconds.
		lb.time = (long) (minutes*60000 + Mathf.Floor( seconds )*1000 + miliseconds );
        endRacePanel.SetActive(true);
	}

	/// <summary>
	/// "raceagain" reloads the active scene. Only a return to Garage can show an interstitial
	/// first; InterstitialClosed then loads the Garage.
	/// </summary>
	public void LoadScene( string map ) {
		if ( map == "raceagain" ) {
			map = SceneManager.GetActiveScene().name;
		}

		if ( map == "Garage" ) {

			if (Advertisements.Instance.IsInterstitialAvailable()) {

				Advertisements.Instance.ShowInterstitial(InterstitialClosed);

			} else {
				DPLoadScreen.Instance.LoadLevel(map, false, "LoadScreen");
			}
        } else {
			DPLoadScreen.Instance.LoadLevel(map, false, "LoadScreen");
        }
	}
	public void InterstitialClosed() {

		DPLoadScreen.Instance.LoadLevel("Garage", false, "LoadScreen");
	}

	/// <summary>
	/// The AI gains a lap only when it hits checkpoint 0 straight after checkpoint 5.
	/// </summary>
	public void AIHit( int id ) {
		if ( id == 0 && AICheckpoint == 5 ) {
			AILap++;
		}
		AICheckpoint = id;
	}

	public void ToggleGraphics(Toggle toggle) {
		if ( toggle.isOn ) {
			QualitySettings.IncreaseLevel();
		}
		else {
			QualitySettings.DecreaseLevel();
		}
	}

	/// <summary>
	/// Adds the same reward to the saved money a second time, so the shown total is doubled.
	/// </summary>
	public void CompleteMethod(bool completed) {
        if (completed ){
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + money);
			total_money.text = (money * 2).ToString();
        }
    }

	public void ShowRewardedVideo() {
		Advertisements.Instance.ShowRewardedVideo( GleyMobileAds.SupportedAdvertisers.Admob , CompleteMethod );
	}
}
