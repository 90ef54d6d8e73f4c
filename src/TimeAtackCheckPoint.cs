/*
 * A trigger that passes its id once to the TimeAtackRacemanager on the "RaceManager" object,
 * ignoring "ColliderAI", until SetHitFalse re-arms it.
 */
using UnityEngine;

public class TimeAtackCheckPoint : MonoBehaviour {
	
	public int id;
	private bool hit = false;
	private TimeAtackRacemanager rm;

	// Use this for initialization
	void Start () {
		rm = GameObject.Find("RaceManager").GetComponent<TimeAtackRacemanager>();
	}

	void OnTriggerEnter( Collider collider ) {
		if ( collider.gameObject.name != "ColliderAI" ) {
			if ( !hit ) {
				hit = true;
				rm.HitCheckPoint(id);
			}
		}
	}

	public void SetHitFalse () {
		hit = false;
	}

	public bool GetHit () {
		return hit;
	}
}
