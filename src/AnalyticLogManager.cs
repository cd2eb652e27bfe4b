/*
 * Static helpers that each send one Unity Analytics custom event with no parameters, named exactly
 * as the method, so each video request or reward is logged with one call.
 */
using UnityEngine.Analytics;

public class AnalyticLogManager
{
    public static void VideoRequestTotal()
    {
        Analytics.CustomEvent("VideoRequestTotal");
    }

    public static void VideoForCoin()
    {
        Analytics.CustomEvent("VideoForCoin");
    }

    public static void VideoForMassBosster()
    {
        Analytics.CustomEvent("VideoForMassBosster");
    }

    public static void VideoForXPbooster()
    {
        Analytics.CustomEvent("VideoForXPbooster");
    }
}
