/*
 * Button handlers that pause and resume the game. onclickpause stops time, shows the pause object
 * and sets the car's gameoveer flag, and rosem reverses all three.
 */
using UnityEngine;

public class pausee : MonoBehaviour {

	public CarControl fail;
	/// <summary>
	/// This static flag belongs to this class only, and nothing here changes gameManager.ispaused.
	/// </summary>
	public static bool ispaused = false;
	public bool ok = false;
	public GameObject pause;
	public CarControl pausehide;

	public void rosem(){
		Time.timeScale = 1;
		pause.SetActive (false);
		pausehide.gameoveer = false;
		ispaused = false;
	}

	
	public void onclickpause() {
		print("PauseBtn");
		Time.timeScale = 0;
		pause.SetActive (true);
		pausehide.gameoveer = true;
		ispaused = true;
	}

	void Start () {
		ok = false;
		ispaused = false;
	}

	// Update is called once per frame
	void Update () {
	}
}
