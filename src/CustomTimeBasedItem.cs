/*
 * Runs a roulette whose spins come either from a timed free reward or from a rewarded video. It
 * stores the roulette's coin count under "timebaseditem_<itemIndex>_video_shown" so the count
 * survives restarts. UpdateEffect runs whenever the roulette stops while this component is
 * enabled, and it switches between free and video mode based on available. A click hands this item
 * to RewardedVideoController, which plays a video, or in free mode calls OnVideoShown at once.
 */
using UnityEngine;

public class CustomTimeBasedItem : TimeBasedItem
{
    public Roulette rouletteScript;
    public GameObject freeButton;
    public GameObject videoButton;
    public int rouletteVideoShown;

    void OnEnable()
    {
        Roulette.OnRouletteStopped += UpdateEffect;
    }
    void OnDisable()
    {
        Roulette.OnRouletteStopped -= UpdateEffect;
    }

    void Awake()
    {
        
    }

    /// <summary>
    /// Runs once per reward: SetTimeBasedItem subscribes it and it unsubscribes itself at the end.
    /// Only the free path uses up the timer, by clearing available and recording the time.
    /// </summary>
    public override void OnVideoShown()
    {
        if(rewardType == TypeOfReward.Video)
        {
            rouletteScript.ApplyRotation();
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
        }
        else if (rewardType == TypeOfReward.Free)
        {
            rouletteScript.ApplyRotation();
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
            available = false;
            UpdateLastTime();
        }
        AdMob.OnRewardedVideoShown -= OnVideoShown;
    }

    public override void UpdateEffect()
    {
        // Falls back to maxCoins when nothing is stored yet.
        rouletteVideoShown = PlayerPrefs.GetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.maxCoins);
        if (available)
        {
            rewardType = TypeOfReward.Free;
            timerLabel.gameObject.SetActive(false);
            rouletteScript.coins = rouletteScript.maxCoins;
            freeButton.SetActive(true);
            videoButton.SetActive(false);
            rouletteScript.theButton.enabled = true;
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
        }
        else if (!available)
        {
            rewardType = TypeOfReward.Video;
            timerLabel.gameObject.SetActive(true);
            freeButton.SetActive(false);
            rouletteScript.coins = rouletteVideoShown;
            // A video spin is offered only while the stored count is strictly between 0 and
            // maxCoins; a count of 0, or a full count, disables the roulette button.
            if(rouletteVideoShown > 0 && rouletteVideoShown < rouletteScript.maxCoins)
            {
                videoButton.SetActive(true);
                rouletteScript.theButton.enabled = true;
            }
            else
            {
                videoButton.SetActive(false);
                rouletteScript.theButton.enabled = false;
            }
        }
    }
    public override void CreateAnalitycsEvent()
    {

    }

    void OnClick()
    {
        if(RewardedVideoController.Instance)
        {
            RewardedVideoController.Instance.SetTimeBasedItem(this);
            // Passing true only sets the reward type and opens no dialog, so RewardDialogYes acts
            // on it right away.
            RewardedVideoController.Instance.ShowRewardDialog(rewardType, true);
            RewardedVideoController.Instance.RewardDialogYes();
        }
    }

}
