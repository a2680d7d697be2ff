using UnityEngine;

public class culti : MonoBehaviour {
	public CarControl gameoverr;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	
	void OnTriggerEnter(Collider other){
		// Only an object named exactly "_collider" ends the game; every entry shows another
		// interstitial.
		if (other.collider.gameObject.name == "_collider") {
			gameoverr.gameoveer =true;
			gameoverr.gameover.SetActive(true);
			print ("game is over due to collide");
			AdsManager.Instance.ShowInterstitial();

		}
	}
}
