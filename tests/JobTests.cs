// One test a job of the game, through the example's scenes and commands. The engine's state is
// static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Start clears prefs, ad requests and time scale and reloads MainMenu, so each test begins
    /// from the same state; the statuses are discarded.
    /// </summary>
    static void Play(params string[] commands)
    {
        Program.Start();
        foreach (string command in commands) Program.Run(command);
    }

    /// <summary>
    /// click PlayBtn loads car, and as Frames runs a loaded scene's first frame, the commands start
    /// with the car already started; Level2 then clicks Next in that scene.
    /// </summary>
    static void Drive(params string[] commands) { Play(new[] { "click PlayBtn" }.Concat(commands).ToArray()); }
    static void Level2(params string[] commands) { Drive(new[] { "click Next" }.Concat(commands).ToArray()); }

    static GameObject Find(string name) { return GameObject.Find(name); }
    /// <summary>
    /// Looked up on each use, since every level load replaces the objects and a kept script would
    /// belong to the old scene.
    /// </summary>
    static CarControl Car { get { return Find("car").GetComponent<CarControl>(); } }
    static float Petrol { get { return Find("petrol").GetComponent<Slider>().value; } }
    /// <summary>
    /// The newest ad request; throws if there is none.
    /// </summary>
    static string LastAd { get { return AdsManager.requests.Last(); } }

    static void AssertShowing(string shown, string hidden)
    {
        Assert.True(Find(shown).activeSelf);
        Assert.False(Find(hidden).activeSelf);
    }

    // Main menu

    [Fact]
    public void OpeningTurnsSoundOnShowsTheMainPanelAndAsksForAds()
    {
        // Set beforehand to show that opening the menu clears it.
        AudioListener.pause = true;
        Play();
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        AssertShowing("soundOff", "soundOn");
        Assert.False(AudioListener.pause);
        Assert.Equal(new[] { "MainPanel" }, new[] { "MainPanel", "ExitPanel", "loadingPanel", "HelpPanel" }.Where(p => Find(p).activeSelf));
        // The two waits bracket the later ads: still only the splash after 99 more frames, and
        // both ads after 101.
        Program.Run("wait 99");
        Assert.Equal(new[] { "StartApp splash" }, AdsManager.requests);
        Program.Run("wait 2");
        Assert.Equal(new[] { "StartApp splash", "Unityadd", "BannnerAtTop" }, AdsManager.requests);
    }

    [Fact]
    public void HelpOpensAndClosesByButtonOrEscape()
    {
        // Each pass replays from a fresh start, leaving once by the No button and once by Escape.
        foreach (string back in new[] { "click HelpNoBtn", "key Escape" })
        {
            Play("click HelpBtn");
            AssertShowing("HelpPanel", "MainPanel");
            Assert.Equal("Interstitial", LastAd);
            Program.Run(back);
            AssertShowing("MainPanel", "HelpPanel");
            Assert.Equal("StartApp", LastAd);
        }
    }

    [Fact]
    public void ExitOpensAndClosesByButtonOrEscapeAndYesQuits()
    {
        // All four pairs of opening and closing, each from a fresh start.
        foreach (string open in new[] { "click ExitBtn", "key Escape" })
            foreach (string back in new[] { "click NoBtn", "key Escape" })
            {
                Play(open);
                AssertShowing("ExitPanel", "MainPanel");
                Assert.Equal("Heyzapp", LastAd);
                Program.Run(back);
                AssertShowing("MainPanel", "ExitPanel");
                Assert.Equal("StartApp", LastAd);
            }
        Play("click ExitBtn", "click YesBtn");
        Assert.True(Application.quitAsked);
    }

    [Fact]
    public void SoundMutesAndUnmutesAndSavesTheChoice()
    {
        Play("click Sound");
        Assert.True(AudioListener.pause);
        AssertShowing("soundOn", "soundOff");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Program.Run("click Sound");
        Assert.False(AudioListener.pause);
        AssertShowing("soundOff", "soundOn");
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
    }

    [Fact]
    public void LinksOpenTheTwoStorePagesAndOtherNumbersOnlyClick()
    {
        StringWriter output = new StringWriter();
        // Console output is captured so the OpenURL lines can be read.
        Console.SetOut(output);
        // Link(3) opens nothing but still plays the menu's click sound.
        Play("click Link 3");
        Assert.DoesNotContain("OpenURL", output.ToString());
        Assert.True(Find("Menu").GetComponent<AudioSource>().isPlaying);
        Program.Run("click Link 1");
        Program.Run("click Link 2");
        Assert.Equal(new[] { "com.example.games.sniper", "com.example.games.citywar" },
            output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL")).Select(l => l.Trim().Split('=').Last()));
    }

    [Fact]
    public void PlayShowsLoadingAsksForHeyzapAndLoadsTheCar()
    {
        Play();
        // Taken before the click, as the load replaces the objects; the old panel keeps the state
        // it was left in.
        GameObject loading = Find("loadingPanel");
        Program.Run("click PlayBtn");
        Assert.True(loading.activeSelf);
        Assert.Equal("Heyzapp", LastAd);
        Assert.Equal(1, Application.loadedLevel);
    }

    // Level

    static void AssertDriving(float velocity, float torque, float particles)
    {
        // Both wheels carry the same free-spinning motor with force 30, and the car's sound stays
        // at full volume while driving.
        foreach (string wheel in new[] { "LeftWheel", "RightWheel" })
        {
            JointMotor motor = Find(wheel).hingeJoint.motor;
            Assert.True(Find(wheel).hingeJoint.useMotor && motor.freeSpin);
            Assert.Equal(velocity, motor.targetVelocity);
            Assert.Equal(30, motor.force);
        }
        Assert.Equal(torque, Car.rigidbody.relativeTorque.z);
        Assert.Equal(particles, Car.PE.maxSize);
        Assert.Equal(1, Car.soud.volume);
    }

    [Fact]
    public void GasAndBrakeDriveTheWheelsAndLettingGoStopsThem()
    {
        Drive();
        // By now the car's scripts have set the centre of mass to y -1.
        Assert.Equal(-1, Car.rigidbody.centerOfMass.y);
        // The buttons are read in OnGUI, after the frame's physics step, so hold them two frames.
        Program.Run("touch 0.85 0.9 2");
        // touch 0.85 0.9 is (1088, 648), the gas; 0.1 0.9 is (128, 648), the brake, with opposite
        // velocity and torque and smaller particles.
        AssertDriving(-4000, -3000, 7);
        Program.Run("touch 0.1 0.9 2");
        AssertDriving(4000, 3000, 2.4f);
        // With no finger down the following frames stop both motors and silence the car.
        Program.Run("wait 2");
        Assert.False(Find("LeftWheel").hingeJoint.useMotor || Find("RightWheel").hingeJoint.useMotor);
        Assert.Equal(0, Car.soud.volume);
        Assert.Equal(1, Car.PE.maxSize);
    }

    [Fact]
    public void Fire2RightsTheCarOnlyWhenTiltedMoreThanTenDegrees()
    {
        // tilt runs no frame, so Fire2's frame sees 20 degrees; at exactly 10 no torque is added,
        // and the engine clears torque each physics step, so the earlier value is gone.
        Drive("tilt 20", "key Fire2");
        Assert.Equal(-8000, Car.rigidbody.torque.z);
        Program.Run("tilt 10");
        Program.Run("key Fire2");
        Assert.Equal(0, Car.rigidbody.torque.z);
    }

    [Fact]
    public void PetrolDrainsEachFrameAndRunningOutEndsTheGameWithOneAd()
    {
        Drive("wait 9");
        // After Drive's frames and nine waits, petrol is 0.99 to four places.
        Assert.Equal(0.99, Petrol, 4);
        // Enough frames to empty the tank; counting Interstitial requests shows the end asked for
        // it once.
        Program.Run("wait 1000");
        Assert.True(Find("gameover").activeSelf);
        Assert.Equal(1, AdsManager.requests.Count(ad => ad == "Interstitial"));
        // Gas does nothing once the game is over: the particles stay at 1.
        Program.Run("touch 0.85 0.9 2");
        Assert.Equal(1, Car.PE.maxSize);
    }

    [Fact]
    public void OnlyTheCarCollectsACoin()
    {
        // The car's hit counts coin1 and removes it by the end of that frame; a hit from the bare
        // _collider leaves coin2 and the static counter at 1.
        Drive("hit coin1 car");
        Assert.Equal(" 1", Find("coin").GetComponent<Text>().text);
        Assert.Null(Find("coin1"));
        Program.Run("hit coin2 _collider");
        Assert.Equal(1, CarControl.CoinsCounter);
        Assert.NotNull(Find("coin2"));
    }

    [Fact]
    public void FuelFillsTheBarAndTheCanGoesAfterAWhile()
    {
        // wait 100 drains petrol first so the refill shows; the can is still there 14 frames after
        // the hit, counting the hit's own, and gone by 16.
        Drive("wait 100", "hit fuel car");
        Assert.Equal(0.999, Petrol, 4);
        Program.Run("wait 13");
        Assert.NotNull(Find("fuel"));
        Program.Run("wait 2");
        Assert.Null(Find("fuel"));
    }

    [Fact]
    public void OnlyTheGroundHittingTheRoofEndsTheGame()
    {
        // coin1 touching the roof changes nothing, and the last ad is still PlayBtn's Heyzapp.
        Drive("hit roof coin1");
        Assert.False(Find("gameover").activeSelf);
        Assert.Equal("Heyzapp", LastAd);
        Program.Run("hit roof _collider");
        Assert.True(Find("gameover").activeSelf);
        Assert.Equal("Interstitial", LastAd);
    }

    [Fact]
    public void TheCarReachingTheFinishWins()
    {
        Drive("hit finish _collider");
        Assert.False(Find("gamewin").activeSelf);
        Program.Run("hit finish car");
        Assert.True(Find("gamewin").activeSelf);
        Assert.Equal("Interstitial", LastAd);
    }

    [Fact]
    public void EscapePausesAndResumesButNotOnceTheLevelIsWon()
    {
        // Paused, time stops and the car's gameoveer flag is set; a second Escape undoes both, and
        // after the finish is reached Escape no longer pauses.
        Drive("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PausePanel").activeSelf && Car.gameoveer);
        Assert.Equal("Interstitial", LastAd);
        Program.Run("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("PausePanel").activeSelf || Car.gameoveer);
        Program.Run("hit finish car");
        Program.Run("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("PausePanel").activeSelf);
    }

    [Fact]
    public void PauseButtonStopsTimeAndPetrolAndRosemUndoesIt()
    {
        Drive("click onclickpause");
        float petrol = Petrol;
        // At time scale 0 the clock stands still and no FixedUpdate runs, so five frames leave
        // petrol as it was.
        Program.Run("wait 5");
        Assert.Equal(petrol, Petrol);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PausePanel").activeSelf && Car.gameoveer);
        Program.Run("click rosem");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("PausePanel").activeSelf || Car.gameoveer);
        Assert.True(Petrol < petrol);
    }

    [Fact]
    public void HomeReplayAndNextShowLoadingAndLoadTheirScenes()
    {
        // Each command with the level it loads; Drive starts each pass with no requests, and only
        // Home asks for an interstitial.
        foreach (var (command, level) in new[] { ("Home", 0), ("Replay", 1), ("Next", 2) })
        {
            Drive("hit coin1 car", "wait 50");
            GameObject loading = Find("loadingPanel");
            Program.Run("click " + command);
            Assert.True(loading.activeSelf);
            Assert.Equal(level, Application.loadedLevel);
            Assert.Equal(command == "Home", AdsManager.requests.Contains("Interstitial"));
        }
        // Replay starts the level over: no coins, and the bar full again apart from the fresh
        // scene's first frame.
        Drive("hit coin1 car", "wait 50", "click Replay");
        Assert.Equal(" 0", Find("coin").GetComponent<Text>().text);
        Assert.Equal(0.999, Petrol, 4);
    }

    // GamePlay, in level2

    [Fact]
    public void Level2StartsFreshAndTurnsSoundOnUnlessMuted()
    {
        // Set first to show that entering level2 resets the static score.
        GamePlay.score = 3;
        Level2();
        Assert.True(Find("st").activeSelf && Find("steer").activeSelf);
        Assert.Equal(0, GamePlay.score);
        // 999.1 is the health after level2's first frame; it falls 0.9 a frame.
        Assert.Equal(999.1, GamePlay.playerHealth, 3);
        Assert.Equal("True", PlayerPrefs.GetString("SoundOn"));
        Assert.Equal(1, AudioListener.volume);
        // With sound saved as off, Escape opens the pause dialog and the touch at (985.6, 576)
        // restarts the level, which then leaves the volume at 0.
        PlayerPrefs.SetString("SoundOn", "False");
        Program.Run("key Escape");
        Program.Run("touch 0.77 0.8");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("False", PlayerPrefs.GetString("SoundOn"));
    }

    /// <summary>
    /// The width of the health bar texture, drawn under its field name clockFG.
    /// </summary>
    static float BarWidth() { return GUI.drawn.First(d => d.Item1 == "clockFG").Item2.width; }

    [Fact]
    public void HealthFallsEachFrameWithTheBarAndABetterScoreIsSaved()
    {
        Level2("wait 1");
        float health = GamePlay.playerHealth, width = BarWidth();
        GamePlay.score = 7;
        Program.Run("wait 1");
        Assert.Equal(health - 0.9, GamePlay.playerHealth, 3);
        Assert.True(BarWidth() < width);
        Assert.Equal(0, PlayerPrefs.GetInt("bestScore"));
        // Enough frames for health to run out, when a score above the saved best is stored; the
        // lower 4 afterwards is not.
        Program.Run("wait 1110");
        Assert.Equal(7, PlayerPrefs.GetInt("bestScore"));
        GamePlay.score = 4;
        Program.Run("wait 1");
        Assert.Equal(7, PlayerPrefs.GetInt("bestScore"));
    }

    [Fact]
    public void PauseDialogOpensByButtonOrEscapeAndResumesRestartsOrGoesHome()
    {
        // touch 0.03 0.05 is (38.4, 36), the pause button; while paused, health holds and the
        // dialog stays drawn through 1200 frames.
        Level2("wait 20", "touch 0.03 0.05");
        Assert.True(GamePlay.isPause);
        Assert.Contains(GUI.drawn, d => d.Item1 == "gamePause");
        float health = GamePlay.playerHealth;
        Program.Run("wait 1200");
        Assert.Contains(GUI.drawn, d => d.Item1 == "gamePause");
        // (1190.4, 576) resumes, (985.6, 576) restarts with full health, and (1088, 396) goes
        // home.
        Program.Run("touch 0.93 0.8");
        Assert.False(GamePlay.isPause);
        Assert.Equal(health, GamePlay.playerHealth);
        Program.Run("key Escape");
        Assert.True(GamePlay.isPause);
        Program.Run("touch 0.77 0.8");
        Assert.Equal(999.1, GamePlay.playerHealth, 3);
        Program.Run("key Escape");
        Program.Run("touch 0.85 0.55");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void GameOverComesWhenHealthIsGoneAndItsButtonsRestartLevel2OrGoHome()
    {
        // The spot that resumes from the pause dialog does nothing while playing.
        Level2("wait 20", "touch 0.93 0.8");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain(GUI.drawn, d => d.Item1 == "gameOver");
        Assert.True(GamePlay.playerHealth < 990);
        Program.Run("wait 1100");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains(GUI.drawn, d => d.Item1 == "gameOver");
        // On the game-over screen that spot restarts level2, and (985.6, 576) goes home.
        Program.Run("touch 0.93 0.8");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(999.1, GamePlay.playerHealth, 3);
        Program.Run("wait 1111");
        Program.Run("touch 0.77 0.8");
        Assert.Equal(0, Application.loadedLevel);
    }
}
