/*
 * Times a single run through an ordered chain of checkpoints. HitCheckPoint accepts only the next
 * checkpoint in order. When the last checkpoint is reached from the one before it, it stops the
 * clock, saves a best time, pays a reward and shows the end panel. The best time is kept under
 * "mountain_best_time_atak", where 0 means no record yet.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TimeAtackRacemanager : MonoBehaviour {

	public Text raceTimeText;
	public Text yourBestTime;
	public Text raceTimeEndText;
	public GameObject raceEndPanel;
	public GameObject[] checkPoints;
	public Leaderboard lb;
	public Text time_money;
	public Text total_money;
	public GameObject doubleRewards;

	private int money;

	private float timer;
	private int currentCheckpoint;
	private bool isCount;
	private float bestTime;
	/// <summary>
	/// Starts at -1 and currentCheckpoint at 0, so the first accepted sequence begins at checkpoint
	/// 0.
	/// </summary>
	private int lastCheckpoint = -1;

	// Use this for initialization
	void Start () {
		Advertisements.Instance.HideBanner();
		bestTime = PlayerPrefs.GetFloat("mountain_best_time_atak");

		// GetFloat returns 0 when nothing is saved, so the label is set only once a record exists.
		if( bestTime != 0 ) {
			float minutes = Mathf.Floor(bestTime / 60);
			float seconds = bestTime % 60;
			float miliseconds = (bestTime*1000) % 1000;
			yourBestTime.text = "Your Best: " + minutes  + ":" + Mathf.FloorToInt( seconds ) + ":" + Mathf.RoundToInt( miliseconds );
		}
		AudioListener.volume = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if( isCount ) {
			timer += Time.deltaTime;
			ShowTime();
		}
	}

	private void ShowTime() {
		float minutes = Mathf.Floor(timer / 60);
		float seconds = timer % 60;
		float miliseconds = (timer*1000) % 1000;

		raceTimeText.text = "Race Time: " + minutes  + ":" + Mathf.FloorToInt( seconds ) + ":" + Mathf.RoundToInt( miliseconds );
	}

	/// <summary>
	/// Any hit on checkpoint 0 starts or keeps the clock running, even if it is not taken as the
	/// next step.
	/// </summary>
	public void HitCheckPoint( int id ) {
		if( id == 0 ) {
			isCount = true;
		}

		// Out-of-order hits are ignored. With 5 checkpoints, only the order 0, 1, 2, 3, 4 reaches
		// the finish.
		if( id == currentCheckpoint+1 ) {
			lastCheckpoint = currentCheckpoint;
			currentCheckpoint = id;
		}
		else if ( id == 0 && lastCheckpoint == checkPoints.Length -1 ) {
			lastCheckpoint = currentCheckpoint;
			currentCheckpoint = id;
		}

		// Finishes when the current checkpoint is the last one and the previous one is second to
		// last, so skipping ahead can't end the run.
		if( currentCheckpoint == checkPoints.Length-1 && lastCheckpoint == checkPoints.Length - 2 ) {
			if (Advertisements.Instance.IsRewardVideoAvailable()) {
				doubleRewards.SetActive( true );
			}
			AudioListener.volume = 0;
			isCount = false;
			
			// A saved bestTime of 0 means no record, so any first finish is stored.
			if( timer < bestTime || bestTime == 0 ) {
				PlayerPrefs.SetFloat("mountain_best_time_atak" , timer );
			}

			float minutes = Mathf.Floor(timer / 60);
			float seconds = timer % 60;
			float miliseconds = (timer*1000) % 1000;

			// A time of 1:35 (95 seconds) or less pays 2000, otherwise 1500.
			if( timer <= 95 ) {
				money += 2000;
				time_money.text = "2000";
				total_money.text = "2000";
			}
			else {
				money += 1500;
				time_money.text = "1500";
				total_money.text = "1500";
			}

			raceTimeEndText.text = minutes  + ":" + Mathf.FloorToInt( seconds ) + ":" + Mathf.RoundToInt( miliseconds );

			// For example, timer = 95.5 gives 60000 + 35000 + 500 = 95500 milliseconds.
			lb.time = (long) (minutes*60000 + Mathf.Floor( seconds )*1000 + miliseconds );

			PlayerPrefs.SetInt("money" , PlayerPrefs.GetInt("money") + money );

			raceEndPanel.SetActive( true );
		}
	}

	/// <summary>
	/// Adds money to the saved total a second time and shows twice the reward.
	/// </summary>
	public void CompleteMethod(bool completed) {
        if (completed ){
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + money);
			time_money.text = (money * 2).ToString();
			total_money.text = (money * 2).ToString();
        }
    }

	public void LoadScene( string map ) {
		if( map == "raceagain" ) {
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

	public void ToggleGraphics(Toggle toggle) {
		if ( toggle.isOn ) {
			QualitySettings.IncreaseLevel();
		}
		else {
			QualitySettings.DecreaseLevel();
		}
	}

	public void ShowRewardedVideo() {
		Advertisements.Instance.ShowRewardedVideo(GleyMobileAds.SupportedAdvertisers.Admob, CompleteMethod);
    }
}
