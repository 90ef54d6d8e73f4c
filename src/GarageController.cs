using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/*
Main script that manages the garage , loads , saves and controls all variables as well as loads the other levels
Script manages player variables
Script also manages loading screen
*/
public class GarageController : MonoBehaviour {

	public GameObject m_CarsCollectionHolder;					//reference to holder of all the car models
	private UnityEngine.Object[] cars;							//all car models written in a list
	public UnityEngine.Object[] wheels;							//all wheel models written in a list
	private GameObject current_car;								//reference to current car in garage
	public int current_car_id;									//which is the id of current showned car in the garage

	public GameObject buy_panel;								//garage panel to buy car
	public Text car_price;										//price of the car to buy (text)
	public Text car_max_speed;									//max speed of car (text)
	public Text car_whp;										//whp of the car (text)
	public MoneySystemGarage moneySystem;						//reference to money system
	public UIController ui;										//reference to garage ui controller

	public Image maxSpeedFilter;								//this filters used for tuning stagies
	public Image accFilter;
	public Image handilingFilter;
	public Image brakingFilter;
	public Image nitroFilter;

	public Text priceSpeed;										//these texts are for upgrade price for specific filter , 
	public Text priceAcc;										//multiply the price with 2 in time
	public Text priceHandling;
	public Text priceBraking;
	public Text priceNitro;
	public GameObject speedIcon;
	public GameObject accIcon;
	public GameObject handlingIcon;
	public GameObject brakingIcon;
	public GameObject nitroIcon;

	public GameObject dailyBonus;								//show if player can take dalie bonus

	private bool _isConnectedToGoogleServices;
	private string scene_name;

	//use this for initialization
	void Start()
	{
		//this is just if player enetered in update garage , not the best way but will do the job
		int first_time_init = PlayerPrefs.GetInt("first_time_init");
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install runs FirstTimeInit,
		// which sets this key to 1; the daily check is skipped on that first run.
		if( first_time_init == 0) {
			FirstTimeInit();
		}
		else {
			CheckDaily();
		}

		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();
		ConnectToGoogleServices();

		// Wheels must be loaded before CarInit, because the spawned car looks up the wheels array.
		LoadWheels();																//load wheels and then init cars , because car is looking for wheels
		CarInit();																	//init current car

		// The terms panel is only shown while the ad consent has not been recorded.
		if( !Advertisements.Instance.UserConsentWasSet() ) {						//if consent tos is not set show tos panel
			ui.ShowTos();
		}

		Advertisements.Instance.Initialize();										//init ad component
		
		//Special updates
		int first_special_update = PlayerPrefs.GetInt("special_update_0");
		// Runs once per install; SpecialUpdate0 sets the flag to 1 so the kilometer counter is
		// reset only the first time.
		if( first_special_update == 0 ) {											//add kilometers to players profile , this is long time that KM is counting
			SpecialUpdate0();
		}
	}

	private void SpecialUpdate0() {
		PlayerPrefs.SetFloat("km" , 0f );
		
		PlayerPrefs.SetInt("special_update_0" , 1 );								//special update 0 is done so player will not repeat it
	}

	private void ConnectToGoogleServices() {
		// Authentication is only attempted while not connected; the flag changes only when the
		// callback reports the result.
		if (_isConnectedToGoogleServices == false) {
            // authenticate user:
            Social.localUser.Authenticate((bool success) => {
                _isConnectedToGoogleServices = success;
            });
        }
	}

	//called at the first time when player entered the game....
	void FirstTimeInit() {

		// Starting balance and all defaults are written once; the first_time_init key below stops
		// this method from running again.
		PlayerPrefs.SetInt("money" , 10000 ); 							//start 10000 money
		PlayerPrefs.SetInt("first_time_init" , 1 );						//set first time to true so this method will not be called again

		PlayerPrefs.SetInt("selected_car_id" , 0 );						//first car that will be selected in the garage

		// 999999999 acts as an "unbeaten" record, so the first finished race is always lower and
		// gets saved.
		PlayerPrefs.SetInt("winter_best_time" , 999999999 );			//set default best race time in other maps
		PlayerPrefs.SetInt("winter_best_lap" , 999999999 );				//set default best lap time in other maps

		PlayerPrefsX.SetColor( "pait_car_0" , new Color( UnityEngine.Random.Range(0f , 1f ) , UnityEngine.Random.Range(0f , 1f ) , UnityEngine.Random.Range(0f , 1f ) ) );	//set paint color in garage , randoms

		// The loop starts at 1, so car 0 never gets a bought_car_0 key; GetInt then returns 0,
		// which counts as bought.
		for( int i = 1; i < 50; i++ ) {												//do this for each car , 50 cars in project
			// Bought state is inverted: 1 means locked and 0 means owned, matching the checks in
			// SetCar and BuyCar.
			PlayerPrefs.SetInt("bought_car_"+i , 1 );								//bought car state is false , but car 0 is true
			PlayerPrefsX.SetColor( "pait_car_"+i , new Color( UnityEngine.Random.Range(0f , 1f ) , UnityEngine.Random.Range(0f , 1f ) , UnityEngine.Random.Range(0f , 1f ) ) );	//paint set color for each car
			
			PlayerPrefs.SetInt("speed_stage_car_"+i , 0 );							//for each car , init all tuning stages
			PlayerPrefs.SetInt("acceleration_stage_car_"+i , 0 );
			PlayerPrefs.SetInt("handling_stage_car_"+i , 0 );
			PlayerPrefs.SetInt("braking_stage_car_"+i , 0 );
			PlayerPrefs.SetInt("nitro_stage_car_"+i , 0 );
		}

		PlayerPrefs.SetInt("wheel_set_0" , 1 );											//set first set of wheels as visible

		PlayerPrefs.SetInt("current_day_reward" , -1);									//this day reward . used for daily bonus
		// Setting the last reward to one day back makes the bonus available right away on the next
		// check.
		PlayerPrefs.SetString("last_rewarded" , DateTime.Now.AddDays(-1).ToString() ); 	//at this moment all this day rewards can be opened
	}

	//init the garage , set the cars and car id
	void CarInit() {

		current_car_id = PlayerPrefs.GetInt("selected_car_id");				//get the id of current car from player profile
		// The order of the loaded resources decides which prefab each car id points to, and so
		// which saved keys it uses.
		cars = Resources.LoadAll("cars" , typeof(GameObject));				//load all cars 

		SetCar( current_car_id );											//set car , this method also loads the saved parts to the car

	}

	//next method is called when left arrow is pressed , change model by back arrow
	public void NextCar() {
		// The index wraps around: from the last car it goes to 0.
		if( current_car_id < cars.Length -1 )								//if car id is lower then lenght , it will always be in the end because user can get car one by one
			current_car_id++;
		else
			current_car_id = 0;												//if end reached start from the beginning

		SetCar( current_car_id );											//set the car with given id
	}

	//next method is called when right arrow is pressed , change model by back arrow
	public void PreviousCar() {
		// Going back from car 0 wraps around to the last car.
		if( current_car_id - 1 >= 0 )
			current_car_id--;
		else
			current_car_id = cars.Length-1;

		SetCar( current_car_id );											//set the car , search for the last unlocked one
	}

	//destroys the current car and loads the one you need
	private void SetCar(int car_id) {
		
		// A missing key reads as 0, which counts as owned.
		int bought_car = PlayerPrefs.GetInt("bought_car_" + car_id);		//is current car bought ? 1 - false , 0 - true
		
		// The previous model is destroyed before the new one is spawned, so only one car ever sits
		// in the holder.
		Destroy( current_car );												//destroy current car
		
		current_car = Instantiate( cars[car_id] ) as GameObject;			//load the prefab
		current_car.transform.SetParent( m_CarsCollectionHolder.transform , false );	//add it as a current car
		
		// The shown car is saved as selected even when it is locked.
		SetCurrentCarId(car_id);											//set the current active car id

		//if car is not bought , load the price panel
		
		if( bought_car == 0 ) {
			buy_panel.SetActive( false );
		}
		else {
			buy_panel.SetActive( true );
			SetStatsAndPrice();												//if not active show the price and car stats for current car
		}
							
	}

	//set the current car id for player
	private void SetCurrentCarId(int car_id) {
		PlayerPrefs.SetInt( "selected_car_id" , car_id );
	}

	//load the wheels for the game
	private void LoadWheels() {
		wheels = Resources.LoadAll("wheels" , typeof(GameObject));			//load all wheels
	}

	//set the price and stats of current active car
	private void SetStatsAndPrice() {
		CarPriceAndStats current_car_info = current_car.GetComponent<CarPriceAndStats>();		//this script contains all variables for price and stats

		car_price.text = current_car_info.GetPrice().ToString();								//get price
		car_max_speed.text = current_car_info.GetSpeed().ToString() + " km/h";					//get max speed
		car_whp.text = current_car_info.GetWhp().ToString() + " HP";							//get power
	}

	//set the tuning stagies - filters for the accelerating , braking etc.
	private void SetTuningStagies() {

	}



	//************************LOADING SCREEN INFO*************************
	public void load_scene(string sceneName) {
		if (Advertisements.Instance.IsInterstitialAvailable()) {
			scene_name = sceneName;
			Advertisements.Instance.ShowInterstitial( InterstitialClosed );
        } else {
			DPLoadScreen.Instance.LoadLevel(sceneName, false, "LoadScreen");
		}
	}

	public void InterstitialClosed() {
		DPLoadScreen.Instance.LoadLevel(scene_name, false, "LoadScreen");
	}
	//************************LOADING SCREEN INFO*************************

	
	//***************MONEY SYSTEM******************
	public void BuyCar() {
		int money_needed = current_car.GetComponent<CarPriceAndStats>().GetPrice();
		
		// The car is unlocked only if RemoveMoney reports success; otherwise nothing is changed.
		if( moneySystem.RemoveMoney( money_needed ) ) {
			PlayerPrefs.SetInt("bought_car_" + current_car_id , 0 );	//if successfuly remove money , unlock the car
			buy_panel.SetActive( false );					//and go ahead , set current car not as locked anymore
		}
	}

	public bool TryBuyWheels(int sum) {
		return moneySystem.RemoveMoney(sum);
	}

	public void SetStagesInfo() {
		
		int speed_stage = PlayerPrefs.GetInt("speed_stage_car_" + current_car_id );
		int acceleration_stage = PlayerPrefs.GetInt("acceleration_stage_car_" + current_car_id );
		int handling_stage = PlayerPrefs.GetInt("handling_stage_car_" + current_car_id );
		int braking_stage = PlayerPrefs.GetInt("braking_stage_car_" + current_car_id );
		int nitro_stage = PlayerPrefs.GetInt("nitro_stage_car_" + current_car_id );
		
        // Stage 3 is the top stage: the price is hidden and no further upgrade is offered.
        if( speed_stage == 3 ) {
			priceSpeed.text = string.Empty;
			speedIcon.SetActive( false );
		}
		else {
			// Price grows with the stage: stage 0 costs 5000, stage 1 costs 10000, stage 2 costs
			// 15000.
			priceSpeed.text = ( (speed_stage+1) * 5000 ).ToString();
			speedIcon.SetActive( true );
		}

		if( acceleration_stage == 3 ) {
			priceAcc.text = string.Empty;
			accIcon.SetActive( false );
		}
		else {
			priceAcc.text = ( (acceleration_stage+1) * 5000 ).ToString();
			accIcon.SetActive( true );
		}

		if( handling_stage == 3 ) {
			priceHandling.text = string.Empty;
			handlingIcon.SetActive( false );
		}
		else {
			priceHandling.text = ( (handling_stage+1) * 5000 ).ToString();
			handlingIcon.SetActive( true );
		}

		if( braking_stage == 3 ) {
			priceBraking.text = string.Empty;
			brakingIcon.SetActive( false );
		}
		else {
			priceBraking.text = ( (braking_stage+1) * 5000 ).ToString();
			brakingIcon.SetActive( true );
		}

		if( nitro_stage == 3 ) {
			priceNitro.text = string.Empty;
			nitroIcon.SetActive( false );
		}
		else {
			priceNitro.text = ( (nitro_stage+1) * 5000 ).ToString();
			nitroIcon.SetActive( true );
		}

		// 0.3333 per stage fills the bar to about 1.0 at stage 3.
		maxSpeedFilter.fillAmount = (0.3333f*speed_stage);
		accFilter.fillAmount = 0.3333f*acceleration_stage;
		handilingFilter.fillAmount = 0.3333f*handling_stage;
		brakingFilter.fillAmount = 0.3333f*braking_stage;
		nitroFilter.fillAmount = 0.3333f*nitro_stage;
		
	}

	public void UpgradeStages( string type ) {

		switch( type ) {
			case "speed":
				int speed_stage = PlayerPrefs.GetInt("speed_stage_car_" + current_car_id );
				// Returning at the top stage also skips the SetStagesInfo refresh at the end.
				if( speed_stage == 3 ) return;

				// The stage is raised and saved only after the money has been removed.
				if( moneySystem.RemoveMoney( (speed_stage+1) * 5000 ) ) {
					speed_stage++;
					PlayerPrefs.SetInt("speed_stage_car_" + current_car_id , speed_stage );
				}
			break;

			case "acc":
				int acceleration_stage = PlayerPrefs.GetInt("acceleration_stage_car_" + current_car_id );
				if( acceleration_stage == 3 ) return;

				if( moneySystem.RemoveMoney( (acceleration_stage+1) * 5000 ) ) {
					acceleration_stage++;
					PlayerPrefs.SetInt("acceleration_stage_car_" + current_car_id , acceleration_stage );
				}
			break;

			case "handling":
				int handling_stage = PlayerPrefs.GetInt("handling_stage_car_" + current_car_id );
				if( handling_stage == 3 ) return;

				if( moneySystem.RemoveMoney( (handling_stage+1) * 5000 ) ) {
					handling_stage++;
					PlayerPrefs.SetInt("handling_stage_car_" + current_car_id , handling_stage );
				}
			break;

			case "braking":
				int braking_stage = PlayerPrefs.GetInt("braking_stage_car_" + current_car_id );
				if( braking_stage == 3 ) return;

				if( moneySystem.RemoveMoney( (braking_stage+1) * 5000 ) ) {
					braking_stage++;
					PlayerPrefs.SetInt("braking_stage_car_" + current_car_id , braking_stage );
				}
			break;

			case "nitro":
				int nitro_stage = PlayerPrefs.GetInt("nitro_stage_car_" + current_car_id );
				if( nitro_stage == 3 ) return;

				if( moneySystem.RemoveMoney( (nitro_stage+1) * 5000 ) ) {
					nitro_stage++;
					PlayerPrefs.SetInt("nitro_stage_car_" + current_car_id , nitro_stage );
				}
			break;
		}

		// Refreshes the prices and bars after any attempt, successful or not.
		SetStagesInfo();
	}
	//***************MONEY SYSTEM******************

	//***************DAILY REWARDS*****************
	private void CheckDaily() {

		// The date was stored with DateTime.ToString, so it is parsed back with the current
		// culture settings.
		DateTime lastLoginTime = Convert.ToDateTime( PlayerPrefs.GetString("last_rewarded") );
		DateTime nowTime = DateTime.Now;
        lastLoginTime = lastLoginTime.AddDays(1);
 
		TimeSpan diffrence = lastLoginTime - nowTime;
 
		// The bonus shows once at least 24 hours have passed since the last reward.
		if (diffrence.TotalSeconds <= 0.0f) {
			dailyBonus.SetActive( true );
		}
	}
	//***************DAILY REWARDS*****************
	
	public void SetPlayerMode( string type ) {
		PlayerPrefs.SetString("player_mode" , type );
	}
}
