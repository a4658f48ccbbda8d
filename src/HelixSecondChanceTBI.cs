/*
 * Grants a second chance in HelixGame after a rewarded video, using the same click flow as the
 * other time-based items.
 */
using UnityEngine;

public class HelixSecondChanceTBI : TimeBasedItem
{
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    void Awake()
    {

    }

    public override void OnVideoShown()
    {        
        // Runs once per video and unsubscribes itself; the timer is used up even when no HelixGame
        // instance exists.
        if(HelixGame.Instance != null)
        {
            HelixGame.Instance.ActivateSecondChance();
        }

        available = false;
        UpdateLastTime();
        AdMob.OnRewardedVideoShown -= OnVideoShown;
    }

    public override void UpdateEffect()
    {

    }

    public override void CreateAnalitycsEvent()
    {

    }

    void OnClick()
    {
        if (RewardedVideoController.Instance)
        {
            RewardedVideoController.Instance.SetTimeBasedItem(this);
            RewardedVideoController.Instance.ShowRewardDialog(rewardType, true);
            RewardedVideoController.Instance.RewardDialogYes();
        }
    }
}
