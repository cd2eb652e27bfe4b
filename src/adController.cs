/*
 * Decides when interstitial and rewarded video ads may run, using IronSource.Agent. A timer flag
 * (timeCheck) blocks interstitials until a delay passes, and it is restarted after each
 * interstitial and after each completed rewarded video. Each rewarded request stores a reward
 * delegate in ShowRewardedVideoScript.instance.rewardedCallback and then asks for a video.
 * onIncentivizedAdSuccess runs that delegate once and clears it. PlayerPrefs keys "ShowVideo" and
 * "alertVideoCount" decide when a confirmation panel is shown before a free-gold video.
 */
using UnityEngine;

public class adController : MonoBehaviour
{    
    public static adController instance;

    public GameObject getFreeGoldPanel;
    public GameObject wantMoreVideoPanel;
    public GameObject watchVideoPanel;
    public GameObject videoButton;

    bool videoFromAlert;

    /// <summary>
    /// Delays are in seconds, because timeCheckStart passes them to Invoke.
    /// </summary>
    int startGameDelayTime = 60;//First FullScreen Delay time..!
    int ad2adDelayTime = 75;//Between fullscreen...!
    int afterIncentivizedDelay = 60;//Incentivized after delay..!
    int afterIncentivizedDelayForIncentivized;

    int gameStartCounter;

    [HideInInspector]
    public bool timeCheck;
    [HideInInspector]
    public bool timeCheckForIncentivized = true;

    [HideInInspector] public bool showAds = true;

    /// <summary>
    /// CancelInvoke drops any pending timer, so only the most recent delay decides when timeCheck
    /// becomes true again.
    /// </summary>
    public void timeCheckStart(int delayTime)
    {
        timeCheck = false;
        CancelInvoke("timeCheckActivate");
        Invoke("timeCheckActivate", delayTime);
    }

    void timeCheckActivate()
    {
        timeCheck = true;
    }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        timeCheckStart(startGameDelayTime);
        timeCheckForIncentivized = true;
    }

    public void ShowAd()
    {
        // An interstitial plays only after the delay has elapsed and when Items.IsNoAds is false.
        // The delay then restarts at 75 seconds.
        if (timeCheck && !Items.IsNoAds)
        {
            Debug.Log("show ad");
            IronSource.Agent.showInterstitial();
            timeCheckStart(ad2adDelayTime);
        }
        else
        {
            Debug.Log(timeCheck + " --- " + Items.IsNoAds);
        }

    }
    public void fetchIncentivizedAd()
    {
    }

    public bool isIncentivizedAvailable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    private void ShowIncentivizedAd()
    {
        // The request is counted in analytics even when no video is available and nothing is
        // shown.
        AnalyticLogManager.VideoRequestTotal();
        if (isIncentivizedAvailable())
            IronSource.Agent.showRewardedVideo();
    }

    /// <summary>
    /// Meant to run after a rewarded video completes. It holds back interstitials for 60 seconds
    /// and delivers the pending reward.
    /// </summary>
    public void onIncentivizedAdSuccess()
    {
        watchVideoPanel.SetActive(false);

        timeCheckStart(afterIncentivizedDelay);

        afterIncentivizedDelayForIncentivized = afterIncentivizedDelayForIncentivized * 2;

        // The callback is cleared after running so the same reward cannot be granted twice.
        if (ShowRewardedVideoScript.instance.rewardedCallback != null)
        {
            ShowRewardedVideoScript.instance.rewardedCallback();
            ShowRewardedVideoScript.instance.rewardedCallback = null;
        }

        if (isIncentivizedAvailable())
        {
            videoButton.SetActive(true);
        }
        else
        {
            videoButton.SetActive(false);
        }
    }
    
    public void FreeVideoButtonClick()
    {
        // Until the player has agreed once (ShowVideo is 0), the button opens the confirmation
        // panel instead of playing the video.
        if (PlayerPrefs.GetInt("ShowVideo", 0) == 0)
        {
            videoFromAlert = false;
            watchVideoPanel.SetActive(true);
        }
        else
        {
            ShowIncentivizedAdForGold();
        }
    }

    public void CheckAnyWatchedVideoForGold()
    {
        // Prompts the player at most twice. The first call only moves the count from 0 to 1. Calls
        // at counts 1 and 2 open the panel and raise the count to 2 and 3. At 3 the check fails.
        if(PlayerPrefs.GetInt("ShowVideo", 0) == 0 && isIncentivizedAvailable() && PlayerPrefs.GetInt("alertVideoCount", 0) < 3)
        {            
            if(PlayerPrefs.GetInt("alertVideoCount", 0) == 0)
            {
                PlayerPrefs.SetInt("alertVideoCount", 1);
            }
            else
            {
                watchVideoPanel.SetActive(true);
                videoFromAlert = true;
                PlayerPrefs.SetInt("alertVideoCount", PlayerPrefs.GetInt("alertVideoCount", 0)+1);
            }            
        }
    }

    public void AnsweredYes()
    {
        watchVideoPanel.SetActive(false);
        // Agreement is remembered only for button-initiated prompts, so alert prompts never skip
        // the panel later on.
        if (!videoFromAlert)
        {
            PlayerPrefs.SetInt("ShowVideo", 1);
        }
        ShowIncentivizedAdForGold();
    }

    public void ShowIncentivizedAdForGold()
    {
        // Each ShowIncentivizedAdFor method overwrites any earlier pending reward. This one adds
        // 15 coins, then offers another video if one is available or shows the free-gold panel.
        ShowRewardedVideoScript.instance.rewardedCallback = delegate ()
        {
            Debug.Log("gold ekle");

            Items.coinCountPlayerHas += 15;

            if (isIncentivizedAvailable())
            {
                wantMoreVideoPanel.SetActive(true);
            }
            else
            {
                getFreeGoldPanel.SetActive(true);
            }
            AnalyticLogManager.VideoForCoin();
        };

        ShowIncentivizedAd();
    }

    public void ShowIncentivizedAdForDoubleMass()
    {
        ShowRewardedVideoScript.instance.rewardedCallback = delegate ()
        {
            Debug.Log("double mass ekle");
            BoostControl.instance.SetMassOneShot(false);

            AnalyticLogManager.VideoForMassBosster();
        };

        ShowIncentivizedAd();
    }

    public void ShowIncentivizedAdForDoubleExperience()
    {
        ShowRewardedVideoScript.instance.rewardedCallback = delegate ()
        {
            Debug.Log("double experience ekle");
            BoostControl.instance.SetXpOneShot(false);

            AnalyticLogManager.VideoForXPbooster();
        };

        ShowIncentivizedAd();
    }

    public void ShowIncentivizedAdForDoubleMassOnStart()
    {
        // The boost timer is closed before the video. StartGame runs only inside the reward
        // callback, so the game starts after a completed video.
        GameManager.instance.CloseClassicModeBoostTimer();

        ShowRewardedVideoScript.instance.rewardedCallback = delegate ()
        {
            Debug.Log("double mass ekle");
            BoostControl.instance.SetMassOneShot(false);
            AnalyticLogManager.VideoForMassBosster();
            GameManager.instance.StartGame();
        };

        ShowIncentivizedAd();
    }

    public void ShowIncentivizedAdForDoubleExperienceOnStart()
    {
        GameManager.instance.CloseClassicModeBoostTimer();

        ShowRewardedVideoScript.instance.rewardedCallback = delegate ()
        {
            Debug.Log("double experience ekle");
            BoostControl.instance.SetXpOneShot(false);
            AnalyticLogManager.VideoForXPbooster();
            GameManager.instance.StartGame();
        };

        ShowIncentivizedAd();
    }
}
