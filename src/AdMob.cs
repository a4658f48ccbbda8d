/*
 * Wraps the shared Google Mobile Ads rewarded video. isRewarded is cleared when a video starts and
 * set by the reward callback; when the video closes, that flag decides which of the two static
 * events fires, and a new video is requested. If nothing is loaded, ShowVideoBanner raises
 * OnRewardedVideoNotShown at once. OnDestroy removes the handlers Awake added. The events are
 * static, so subscribers need no instance but stay attached until they unsubscribe.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Rewarded video through Google Mobile Ads. A video is requested at start and again after each
/// one; the static events tell whether the viewer earned the reward.
/// </summary>
public class AdMob : MonoBehaviour
{
    public delegate void RewardedVideoEvent();
    public static event RewardedVideoEvent OnRewardedVideoShown;
    public static event RewardedVideoEvent OnRewardedVideoNotShown;

    public static AdMob Instance;

    public bool useRewardBasedVideo = true;
    public string rewardBasedVideoUnitId;

    /// <summary>
    /// Taken from RewardBasedVideoAd.Instance, the single shared ad object, so only one video is
    /// loaded at a time.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;
    private bool isRewarded;

    void Awake()
    {
        Instance = this;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
    }

    void OnDestroy()
    {
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
    }

    void Start()
    {
        if (useRewardBasedVideo)
            RequestRewardBasedVideo();
    }

    void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardBasedVideoUnitId);
    }

    public void ShowVideoBanner()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            isRewarded = false;
            rewardBasedVideo.Show();
        }
        else if (OnRewardedVideoNotShown != null)
        {
            OnRewardedVideoNotShown();
        }
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        isRewarded = true;
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // A video closed before the reward callback counts as not shown.
        if (isRewarded)
        {
            if (OnRewardedVideoShown != null)
                OnRewardedVideoShown();
        }
        else if (OnRewardedVideoNotShown != null)
        {
            OnRewardedVideoNotShown();
        }
        if (useRewardBasedVideo)
            RequestRewardBasedVideo();
    }

    void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A load failure only logs and raises no event; a later ShowVideoBanner then finds nothing
        // loaded and reports not shown.
        Debug.LogWarning("Rewarded video failed to load: " + args.Message);
    }
}
