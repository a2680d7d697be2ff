/*
 * Runs the in-level menus. Escape pauses or resumes the game through Pause and Resume, which stop
 * or restore time, show or hide the pause panel, and set the car's gameoveer flag. The ok field
 * records whether this manager has paused the game, and the static ispaused flag mirrors it. Home,
 * Replay and Next show the loading panel before they load a scene.
 */
using UnityEngine;

public class gameManager : MonoBehaviour {

    public GameObject PausePanel, LosePanel, WinPanel;
    public GameObject loadingPanel;

    public static  bool ispaused = false;
    public bool ok = false;
    public CarControl pausehide;

	// Use this for initialization
	void Start () {
        ok = false;
        ispaused = false;
        
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape cannot pause while the win or lose panel is showing, so it does nothing once
            // the game has ended.
            if (ok == false && WinPanel.activeSelf == false &&LosePanel.activeSelf==false)
            {
                Pause();

            }

            else if (ok == true)
            {
                Resume();
            }
        }
	}

    public void Pause()
    {
        print("PauseBtn Escape");
        Time.timeScale = 0;
        PausePanel.SetActive(true);
        pausehide.gameoveer = true;
        ispaused = true;
        ok = true;
        AdsManager.Instance.ShowInterstitial();
    }

    public void Resume()
    {
        Time.timeScale = 1;
        PausePanel.SetActive(false);
        pausehide.gameoveer = false;
        ispaused = false;
        ok = false;
        print("Resume");
    }
    public void Home()
    {
        loadingPanel.SetActive(true);
        Application.LoadLevel("MainMenu");
        print("go to mainMenu");
        AdsManager.Instance.ShowInterstitial();
	}
    public void Replay()
    {
        loadingPanel.SetActive(true);
        // Reloads the current scene by its index.
        Application.LoadLevel(Application.loadedLevel);
        print("Replay Level");
         

    }
    public void Next()
    {
        loadingPanel.SetActive(true);
        print("Next");
        Application.LoadLevel("level2");

    }
}
