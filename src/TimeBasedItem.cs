using System;
using UnityEngine;

/// <summary>
/// Reward that waits waitSeconds after each use. A plain item is the timed coin gift: while
/// available it offers the free reward, otherwise the video reward. The time of use is kept in
/// PlayerPrefs, so the wait goes on across a restart.
/// </summary>
public class TimeBasedItem : MonoBehaviour
{
    public int itemIndex;
    public TypeOfReward rewardType;
    public bool available = true;
    public UILabel timerLabel;
    public bool useAnalitycs;
    public float waitSeconds = 3600f;

    string LastTimeKey { get { return "timebaseditem_" + itemIndex + "_last_time"; } }

    void Start()
    {
        available = RemainingSeconds() <= 0;
        UpdateEffect();
    }

    void Update()
    {
        if (available)
        {
            return;
        }
        float remaining = RemainingSeconds();
        if (remaining > 0)
        {
            if (timerLabel != null)
                timerLabel.text = RewardedVideoController.SecondsToTime(remaining);
        }
        else
        {
            available = true;
            UpdateEffect();
        }
    }

    public float RemainingSeconds()
    {
        // With no saved time the item was never used, and the wait has long passed.
        DateTime lastTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(LastTimeKey, "0")));
        return waitSeconds - (float)DateTime.Now.Subtract(lastTime).TotalSeconds;
    }

    public void UpdateLastTime()
    {
        PlayerPrefs.SetString(LastTimeKey, DateTime.Now.ToBinary().ToString());
        available = false;
        UpdateEffect();
    }

    public virtual void OnVideoShown()
    {
        if (rewardType == TypeOfReward.Free)
        {
            RewardedVideoController.Instance.FreeReward();
            UpdateLastTime();
        }
        else if (rewardType == TypeOfReward.Video)
        {
            RewardedVideoController.Instance.VideoReward();
        }
        AdMob.OnRewardedVideoShown -= OnVideoShown;
    }

    public virtual void UpdateEffect()
    {
        rewardType = available ? TypeOfReward.Free : TypeOfReward.Video;
        if (timerLabel != null)
            timerLabel.gameObject.SetActive(!available);
    }

    public virtual void CreateAnalitycsEvent()
    {

    }

    void OnClick()
    {
        if (RewardedVideoController.Instance)
        {
            RewardedVideoController.Instance.SetTimeBasedItem(this);
            RewardedVideoController.Instance.ShowRewardDialog(rewardType);
        }
    }
}
