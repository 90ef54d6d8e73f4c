using UnityEngine;

public class CheckPointScript : MonoBehaviour {
	
	public int id;
	private bool hit = false;
	private RaceManager rm;

	// Use this for initialization
	void Start () {
		rm = GameObject.Find("RaceManager").GetComponent<RaceManager>();
	}

	void OnTriggerEnter( Collider collider ) {
		// The AI car reports every checkpoint it passes , the player each checkpoint once per lap.
		if ( collider.gameObject.name == "ColliderAI" ) {
			rm.AIHit(id);
		}
		else if ( !hit ) {
			hit = true;
			rm.HitCheckPoint(id);
		}
	}

	public void SetHitFalse () {
		hit = false;
	}
}
