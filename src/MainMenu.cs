/*
 * Runs the main menu, switching among the main, exit, help and loading panels. Most switches play
 * a click sound and call the shared ad manager. Awake restores the saved sound setting. Start
 * shows only the main panel and requests ads two seconds later. Escape steps back from whichever
 * panel is open. Sound flips the saved setting between 1 and 0.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{

    public GameObject MainPanel;
    public GameObject ExitPanel;
    public GameObject loadingPanel;
    public GameObject HelpPanel;
    public GameObject soundOn;
    public GameObject soundOff;
    public AudioSource Button;
    // Use this for initialization
    void Start()
    {

        // Invoke looks the method up by its name string, so renaming AdCaller stops these ads
        // without any compile error.
        Invoke("AdCaller", 2f);

        MainPanel.SetActive(true);
        ExitPanel.SetActive(false);
        loadingPanel.SetActive(false);
        HelpPanel.SetActive(false);
        print("MainMenu");
        StartApp.StartAppWrapper.showSplash();
    }

    void AdCaller()
    {

        AdsManager.Instance.ShowUnityadd();
        AdsManager.Instance.ShowBannnerAtTop();
    }

    void Awake()
    {

        // Awake runs on every load of this scene, so sound always starts on whatever value was
        // saved (on, the first time), and the icons match that.
        int sound = PlayerPrefs.GetInt("sound", 1);
        // Writing the default back means Sound, which reads the key without a default, sees 1 on
        // the first run rather than 0.
        PlayerPrefs.SetInt("sound", sound);
        soundOff.SetActive(sound == 1);
        soundOn.SetActive(sound != 1);
        AudioListener.pause = sound != 1;
    }
    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            // Only the first active panel in this order is handled. The loading panel has no
            // branch, so Escape does nothing while loading.
            if (MainPanel.activeInHierarchy)
            {
                print("escape Quit");
                MainPanel.SetActive(false);
                ExitPanel.SetActive(true);
               
                AdsManager.Instance.ShowHeyzapp();

            }
            else if (ExitPanel.activeInHierarchy)
            {
                print("escape quit to main");
                MainPanel.SetActive(true);
                ExitPanel.SetActive(false);
               
                AdsManager.Instance.ShowStartApp();

            }
            else if (HelpPanel.activeInHierarchy)
            {
                print("escape help to main");
                MainPanel.SetActive(true);
               HelpPanel.SetActive(false);
               
                AdsManager.Instance.ShowStartApp();
            }
           
        }
    }

    public void PlayBtn()
    {


        Button.Play();
        print("PlayBtn");
        MainPanel.SetActive(false);
      
        loadingPanel.SetActive(true);
        // The loading panel is activated before the scene named "car" is requested, so it can be
        // visible during the switch.
        Application.LoadLevel("car");
        print("load game");
        AdsManager.Instance.ShowHeyzapp();


    }
    public void HelpBtn()
    {
        Button.Play();
        print("HelpBtn");

        AdsManager.Instance.ShowInterstitial();
        MainPanel.SetActive(false);
        HelpPanel.SetActive(true);
    }
    public void HelpNoBtn()
    {
        Button.Play();
        print("HelpNoBtn");
        MainPanel.SetActive(true);
 HelpPanel.SetActive(false);
        AdsManager.Instance.ShowStartApp();
    }

    public void ExitBtn()
    {

        Button.Play();
        print("ExitBtn");
        MainPanel.SetActive(false);
        ExitPanel.SetActive(true);
        AdsManager.Instance.ShowHeyzapp();

    }
    public void YesBtn()
    {

        // This quits without the click sound played by the other buttons.
        Application.Quit();
    }
    public void NoBtn()
    {
        Button.Play();
        print("No");
        MainPanel.SetActive(true);
        ExitPanel.SetActive(false);
        AdsManager.Instance.ShowStartApp();
    }
    public void Sound()
    {

        // A saved 1 means sound on. This branch pauses all audio, swaps the icons and stores 0
        // immediately with Save.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.pause = true;
            soundOff.SetActive(false);
            soundOn.SetActive(true);
            PlayerPrefs.SetInt("sound", 0);
            PlayerPrefs.Save();
            Button.Play();
        }

        else
        {
            AudioListener.pause = false;
            soundOff.SetActive(true);
            soundOn.SetActive(false);
            PlayerPrefs.SetInt("sound", 1);    //  true
            PlayerPrefs.Save();
        }


    }

    /// <summary>
    /// Only 1 and 2 open a store page. Any other value just plays the click.
    /// </summary>
    public void Link(int num)
    {

        Button.Play();
        if (num == 1)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.games.sniper");
        else if (num == 2)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.games.citywar");
    }


}
