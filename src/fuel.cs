/*
 * Acts as a fuel pickup: a trigger entry by an object tagged Collider refills the car's petrol bar
 * to 1000.
 */
using UnityEngine;

public class fuel : MonoBehaviour
{
	private Vector3 origPos;
	public int CoinsCounter;
	public CarControl fueel;
	void Start ()
    {

    }

	public void coinCollected(Transform player){
		detachTextGO (player);
	}

	private void detachTextGO(Transform player){
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.collider.tag == "Collider")
        {
            fueel.petrolBar.value = 1000;
            // Removal waits 0.3 seconds instead of happening this frame.
            Destroy(gameObject,0.3f);
        }
    }
}
