using UnityEngine;

//holds the time of the finished run
public class Leaderboard : MonoBehaviour {

	public long time;											//time in miliseconds
}
