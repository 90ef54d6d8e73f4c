using UnityEngine;

//money system of the garage , player money is saved in player profile
public class MoneySystemGarage : MonoBehaviour {

	//remove money if player has enough , returns false and changes nothing if not
	public bool RemoveMoney( int sum ) {
		int money = PlayerPrefs.GetInt("money");
		if( money < sum ) {
			return false;
		}

		PlayerPrefs.SetInt("money" , money - sum );
		return true;
	}
}
