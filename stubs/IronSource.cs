// A plain stand-in for the ironSource ads SDK: no ad network runs here. IRONSOURCE_VIDEOS sets how many
// rewarded videos are ready (no limit when unset); a video shown counts as watched to the end.
using System;

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    int videos = int.TryParse(Environment.GetEnvironmentVariable("IRONSOURCE_VIDEOS"), out int ready) ? ready : int.MaxValue;

    public void showInterstitial()
    {
        Console.WriteLine("IronSource interstitial");
    }

    public bool isRewardedVideoAvailable()
    {
        return videos > 0;
    }

    public void showRewardedVideo()
    {
        Console.WriteLine("IronSource rewarded video");
        videos--;
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke();
    }
}

public static class IronSourceEvents
{
    public static Action onRewardedVideoAdRewardedEvent;
}
