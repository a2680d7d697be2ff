using UnityEngine;

public class gamewin : MonoBehaviour
{
    public CarControl gamewinn;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.collider.tag == "Collider")
        {
            print("game is winner");
            // The level ends through the car's gameoveer flag and win panel; time keeps running.
            gamewinn.gameoveer = true;
            gamewinn.gamewin.SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
    }
}
