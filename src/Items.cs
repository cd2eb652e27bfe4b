using UnityEngine;

public class Items
{
    // The no-ads purchase: nothing in this project buys it.
    public static bool IsNoAds
    {
        get { return PlayerPrefs.GetInt("NoAds", 0) == 1; }
    }

    public static int coinCountPlayerHas
    {
        get { return PlayerPrefs.GetInt("coinCountPlayerHas", 0); }
        set { PlayerPrefs.SetInt("coinCountPlayerHas", value); }
    }
}
