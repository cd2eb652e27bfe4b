/*
 * Subscribes in Start to the ad SDK's rewarded-video event and passes each reward to
 * adController.instance.onIncentivizedAdSuccess, so a reward fired before the first frame is not
 * passed on.
 */
using System;
using UnityEngine;

public class ShowRewardedVideoScript : MonoBehaviour
{
    public static ShowRewardedVideoScript instance;

    public Action rewardedCallback;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
    }

    void RewardedVideoAdRewardedEvent()
    {
        adController.instance.onIncentivizedAdSuccess();
    }
}
