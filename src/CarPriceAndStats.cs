using UnityEngine;

//price and stats of a car , sits on each car prefab and is shown in the garage buy panel
public class CarPriceAndStats : MonoBehaviour {

	public int price;											//price of the car
	public int speed;											//max speed in km/h
	public int whp;												//power of the car

	public int GetPrice() {
		return price;
	}

	public int GetSpeed() {
		return speed;
	}

	public int GetWhp() {
		return whp;
	}
}
