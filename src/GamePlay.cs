/*
 * Runs a level's on-screen HUD and its pause and game-over flow through static fields that other
 * scripts can read and set. Update drains the static playerHealth on every frame while not paused,
 * and any key press sets time running again. On each OnGUI pass, isPause and playerHealth pick the
 * screen: the running HUD with a health bar, the pause dialog, or, once health is gone, the
 * game-over panel that saves a new best score and freezes time. Buttons on those panels resume
 * play, reload the current scene or load scene 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CnControls;
public class GamePlay : MonoBehaviour {
	bool missionTex=false;
	public Texture missionTexture;
	static public int score;
	/// <summary>
	/// Shared health value on a 0 to 1000 scale. Start resets it, Update drains it, and OnGUI reads
	/// it to choose the screen and size the bar.
	/// </summary>
	static public float playerHealth=1000f;
	
	public Texture scoreText;
	public Texture BestscoreText;
	public Texture Kills;
	/// <summary>
	/// The screen size is read once, when the component is created, and every Rect below scales
	/// from these two values.
	/// </summary>
	float SW = Screen.width;
	float SH=Screen.height;
	int bestScore;
	static public bool isGameOver=true;
	static public bool isPause;
	static public bool isHideCrossOver=false;
	
	public GUISkin guiSkin;
	public GUISkin guiSkinFailed;
	
	public Texture texPause;
	
	public Texture clockBG;
	Texture texScore;
	Texture texBest;
	public Texture clockFG;
	public Texture gameOver;
	public Texture gamePause;
	public Texture texLevel1;
	public Texture levelCleared;
	
	public static bool isSnipper;
	
	int timeReload;
	
	public static bool isReadarShow;
	public static bool isTextureFireZoom;
	float clockFGMaxWidth;
	float currentHealth;

	float btnHealthX;
	float btnHealthY;
	float btnHealthWidth;
	float btnHealthHeight;
	
	float newBarWidth;
	
	float fuel;
	public static bool levelClearEscPressed;
	public GameObject steer;
	public GameObject st;
	public static bool isRedarShowing = false;
	public bool isDeathAds = true;

	public AudioClip buttonClick;
	public bool checkAdd = true;
	bool checkAd = true;
	void Update() {
		// Any key press also unfreezes time during pause or game over. OnGUI sets the time scale
		// back to 0 on its next pass while either screen is showing.
		if(Input.anyKeyDown){
			missionTex=true;
			Time.timeScale=1;
		}
		
		// Update still runs while Time.timeScale is 0, so the drain stops only through isPause.
		// From 1000 it reaches zero after about 1112 unpaused frames (1000 / 0.9).
		if(!isPause)
			playerHealth= playerHealth- 0.9f;
		
	}
	
	// Use this for initialization
	void Start () {
		checkAd = true;
		steer.SetActive(true);
		st.SetActive(true);
		StartCoroutine(wait());
		score=0;
		loadResources();
		
		playerHealth=1000;
		
		loadResources();
		
		// The bar's frame depends only on screen height. At SH = 720 it is about 239 wide and 28.8
		// high, placed at x 86.4 and y 34.56.
		btnHealthWidth= SH * 0.332f;
		btnHealthHeight= SH * 0.04f;
		btnHealthX =SH * 0.12f;
		btnHealthY= SH * .048f;

		
		// Any stored value other than "False" is rewritten as "True", which the click sounds below
		// check for.
		if (PlayerPrefs.GetString ("SoundOn") == "False") {
			AudioListener.volume = 0;
		} else {
			PlayerPrefs.SetString ("SoundOn", "True");
			
			AudioListener.volume = 1;
		}

		// Static fields outlive a scene reload, so the pause flag is cleared for the new scene.
		isPause=false;
	}
	
	private void loadResources(){
	}

	void ShowAdds()
	{
	}
	void OnGUI()
	{
		
		// The radar flags are cleared on each pass, and only the pause or game-over branches set
		// them again.
		isRedarShowing = false;
		isReadarShow = false;
		GUI.skin=guiSkin;
		guiSkin.customStyles[2].fontSize = 80;
		guiSkin.customStyles[3].fontSize = 80;
		
		if(!GamePlay.isPause && GamePlay.playerHealth >0 ){
			GUI.depth=0;
			
			DrawGamePlayGUI();
		}
		
		// This branch cannot run in the same pass as the one above, since both require health
		// above zero and they differ on isPause.
		if(GamePlay.isPause && GamePlay.playerHealth >0 )
		{
			isRedarShowing=true;
			DrawPauseDialog();
		}
		
		// The score shows in every state; the game-over part below runs once health is gone.
		guiSkin.customStyles[1].fontSize = 30;
		
		GUI.DrawTexture(new Rect(SW *0.027f,SH * 0.16f,SW * 0.15f,SH * 0.1f),scoreText);
		
		GUI.Label(new Rect(SH*0.25f,SH * 0.18f,SW *0.1f, SH *0.1f),""+GamePlay.score,guiSkin.customStyles[1]);
		
		if(GamePlay.playerHealth >0){
			if(GamePlay.playerHealth == 1000){
				newBarWidth = (currentHealth/100 * btnHealthWidth)/1.23f;
			}else{
				// Example: health 500 with a frame 239 wide gives 500 / 1000 * 239 / 1.23, about
				// 97 pixels of fill.
				currentHealth = GamePlay.playerHealth;
				newBarWidth = (currentHealth/1000 * btnHealthWidth)/1.23f;
			}
		}
		
		// This block runs on every OnGUI pass while health stays at or below zero. The best score
		// is written only when the current score beats the stored one.
		if(GamePlay.playerHealth <= 0){
		steer.SetActive (false);
		
		checkAdd = false;
		isHideCrossOver = false;
		isRedarShowing=true;
		Invoke("ShowAdds",1f);
		if (score > PlayerPrefs.GetInt("bestScore"))
		{
			bestScore = score;
			PlayerPrefs.SetInt("bestScore", bestScore);
			PlayerPrefs.Save();
			
		} 
		
		GUI.DrawTexture (new Rect (SW*0, SH* 0, SW* 1f, SH * 1f),missionTexture);
		GUI.DrawTexture(new Rect(SW *0.7f,SH * 0.3f,SW *0.3f,SH * 0.7f),gameOver);
		if(checkAd)
		{
			checkAd=false;
		}
		Time.timeScale =0;
		if(GUI.Button(new Rect(SW * 0.88f,SH * 0.75f,SW * 0.1f,SH * 0.18f), "",guiSkinFailed.customStyles[5]))
		{
			
			if (PlayerPrefs.GetString ("SoundOn") == "True") {
				audio.PlayOneShot(buttonClick,2);
			}
			Time.timeScale=1f;
			// Reloading runs Start again, which resets score and health.
			Application.LoadLevel(Application.loadedLevel);
			isPause=false;
			isHideCrossOver=false;
		}
		if (GUI.Button (new Rect (SW * 0.72f, SH * 0.75f, SW * 0.1f, SH * 0.18f), "", guiSkinFailed.customStyles[6])) {
			if (PlayerPrefs.GetString ("SoundOn") == "True") {
				audio.PlayOneShot(buttonClick,2);
			}
			Application.LoadLevel (0);
		}
		}
	}
	
	void DrawHealthBar()
	{
		
		if(isPause ||GamePlay.playerHealth <= 0)
		{
			return;
		}
		
		GUI.DrawTexture(new Rect((SH*0.162f), (SH * 0.065f)+((SH * 0.065f)*0.3f), newBarWidth, (btnHealthHeight) - ((btnHealthHeight) * (1.6f))),clockFG);
		
		GUI.DrawTexture(new Rect( btnHealthX , btnHealthY, btnHealthWidth, btnHealthHeight), clockBG);
	}
	
	void DrawPauseDialog()
	{
		// Holds the pause state on each pass, so the dialog stays up until Resume clears it.
		isPause=true;
		isHideCrossOver = false;
		isReadarShow=true;
		guiSkin.horizontalSlider.fixedWidth=btnHealthWidth;
		
		guiSkin.horizontalSlider.fixedHeight=btnHealthHeight;
		
		guiSkin.horizontalSliderThumb.fixedWidth=btnHealthWidth*0.1f;
		
		guiSkin.horizontalSliderThumb.fixedHeight=btnHealthHeight;
		
		GUI.DrawTexture (new Rect (SW*0, SH* 0, SW* 1f, SH * 1f),missionTexture);
		GUI.DrawTexture(new Rect(SW *0.7f,SH * 0.3f,SW *0.3f,SH * 0.7f),gamePause);
		
		if(checkAd)
		{
			
			checkAd=false;
		}
		steer.SetActive (false);
		st.SetActive (false);

		if(isPause)
			Time.timeScale =0;
		
		if (GUI.Button (new Rect (SW * 0.88f, SH * 0.75f, SW * 0.1f, SH * 0.18f), "",guiSkin.customStyles[4])) {
			
			steer.SetActive (true);
			st.SetActive (true);
			
			if (PlayerPrefs.GetString ("SoundOn") == "True") {
				audio.PlayOneShot(buttonClick,2);
			}
			isPause = false;
			Time.timeScale =1;
			isHideCrossOver = false;
		}
		if (GUI.Button (new Rect (SW * 0.72f, SH * 0.75f, SW * 0.1f, SH * 0.18f), "",guiSkin.customStyles[5])) {
			if (PlayerPrefs.GetString ("SoundOn") == "True") {
				audio.PlayOneShot(buttonClick,2);
			}
			Time.timeScale = 1f;
			
			// Load runs up to its first yield at once, so the activity indicator starts before the
			// scene load is requested.
			StartCoroutine(Load ());

			isPause = false;
			print ("Restart");
			isHideCrossOver = false;
			Application.LoadLevel (Application.loadedLevel);
			
		}
		if (GUI.Button (new Rect (SW * 0.8f, SH * 0.5f, SW * 0.1f, SH * 0.18f), "",guiSkin.customStyles[6])) {
			if (PlayerPrefs.GetString ("SoundOn") == "True") {
				audio.PlayOneShot(buttonClick,2);
			}
			Time.timeScale =1;
			
			StartCoroutine(Load ());
			isHideCrossOver = false;
			Application.LoadLevel (0);			
		}
	}
	
	void DrawGamePlayGUI()
	{
		// The fill height works out to -0.6 times btnHealthHeight, for example -17.28 at SH = 720.
		GUI.DrawTexture(new Rect((SH*0.162f),  (SH* 0.065f)+((SH*0.065f)*0.3f), newBarWidth, (btnHealthHeight) - ((btnHealthHeight) * (1.6f))),clockFG);
		
		GUI.DrawTexture(new Rect( btnHealthX , btnHealthY, btnHealthWidth, btnHealthHeight), clockBG);
		
		GUI.DrawTexture(new Rect( Screen.width*0.4f, Screen.height*0.017f, Screen.width * 0.25f, Screen.height*0.12f),texLevel1);
		

		// The Escape key pauses the game the same way the on-screen button does.
		if(GUI.Button(new Rect(SW *0,SH *0.02f,SW *0.07f,SH *0.11f), "",guiSkin.customStyles[2]) || Input.GetKeyDown(KeyCode.Escape))
		{
			if(PlayerPrefs.GetString("SoundOn")=="True"){
				audio.PlayOneShot(buttonClick,2);
			}
			isPause=true;
			isHideCrossOver = true;
			
			return;
		}
	}

	IEnumerator wait()
	{
		yield return new WaitForSeconds(1);
	}

	IEnumerator Load()
	{
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
	}
}
