// Stand-in for the game's ad and store-link service: a rewarded ad that plays for 1 s of game time,
// then answers the flags that the game set on it, and store addresses built from a setting.
using System;
using UnityEngine;

public class ZalrefenSdk : MonoBehaviour
{
    static ZalrefenSdk _instance;
    /// <summary>Whether a rewarded ad is ready; the host's `ads on|off` sets it.</summary>
    public static bool adsReady = true;
    public bool rewardUser;
    public bool over;

    public static ZalrefenSdk Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = new GameObject("ZalrefenSdk").AddComponent<ZalrefenSdk>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    static string StoreAddress
    {
        get { return Environment.GetEnvironmentVariable("STORE_ADDRESS") ?? "store://apps/"; }
    }

    public bool isRewAvailable() { return adsReady; }

    public void showRewPriority()
    {
        Debug.Log("Ad: playing");
        Invoke("AdFinished", 1f);
    }

    void AdFinished()
    {
        Debug.Log("Ad: finished");
        if (rewardUser) Call("StartScreens", "RewardUser");
        if (over)
        {
            over = false;
            Call("WatchToContinue", "ContinueGame");
        }
    }

    /// <summary>Calls the scene's script of that type, as the service's callback does.</summary>
    static void Call(string type, string method)
    {
        foreach (var g in Engine.objects)
            foreach (var c in g.components)
                if (g.activeInHierarchy && c.GetType().Name == type) { Engine.Send(c, method); return; }
    }

    public string RateUsURL() { return StoreAddress + "rate-us"; }
    public string MoreFunURL() { return StoreAddress + "more-fun"; }
}
