// Stand-ins for the ad services: the game's AdsManager and the StartApp SDK. They show no ad; each
// prints which ad was asked for and adds it to requests, for the example and tests to read.
using System;
using System.Collections.Generic;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    public static List<string> requests = new List<string>();

    internal static void Ask(string ad)
    {
        requests.Add(ad);
        Console.WriteLine("ad: " + ad);
    }

    public void ShowInterstitial() { Ask("Interstitial"); }
    public void ShowUnityadd() { Ask("Unityadd"); }
    public void ShowBannnerAtTop() { Ask("BannnerAtTop"); }
    public void ShowHeyzapp() { Ask("Heyzapp"); }
    public void ShowStartApp() { Ask("StartApp"); }
}

namespace StartApp
{
    public class StartAppWrapper
    {
        public static void showSplash() { AdsManager.Ask("StartApp splash"); }
    }
}
