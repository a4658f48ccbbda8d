using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pays roulette and daily rewards, and hands its prize list to the roulette.
/// </summary>
public class RewardManager : MonoBehaviour
{
    public static RewardManager Instance;

    public Roulette roulette;
    public List<RoulettePrize> roulettePrizes = new List<RoulettePrize>();

    void Awake()
    {
        Instance = this;
        roulette.roulettePrizes = roulettePrizes;
    }

    public void AddCurrency(Pet.DailyRewardType type, int num)
    {
        if (type == Pet.DailyRewardType.Money)
        {
            RewardedVideoController.Instance.AddCurrency(num);
        }
        else
        {
            // The game has one currency, so other reward kinds are not paid.
            Debug.LogWarning("Reward type " + type + " is not supported");
        }
    }
}
