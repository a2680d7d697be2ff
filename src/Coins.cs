using UnityEngine;
using CnControls;
using UnityEngine.UI;

public class Coins : MonoBehaviour {
  
	
	Vector3 origPos;
	public int CoinsCounter;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void coinCollected(Transform player){
	}

	void detachTextGO(Transform player){
	}
	void OnTriggerEnter(Collider other) {
		// Only a collider tagged "Collider" counts, and the tally goes to CarControl's static
		// counter rather than CoinsCounter.
		if(other.collider.tag == "Collider"){
			CarControl.CoinsCounter++;
			Destroy(this.gameObject,0.01f);
		  }
		}
	}
