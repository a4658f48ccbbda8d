/*
 * Tracks one achievement's progress and reward tier, saves both in PlayerPrefs under keys built
 * from the achievement type, and shows them on NGUI widgets. Load reads the saved state. AddLevel
 * and SetLevel change progress, and GetReward pays the current tier through
 * RewardedVideoController and moves on to the next tier. Every change saves first and then calls
 * UpdateUI, which shows either an in-progress view or a completed view.
 */
using UnityEngine;

public class Achieve : MonoBehaviour {

    public AchieveManager.TypeAchive type;
    public string achieveName;
    /// <summary>
    /// Progress thresholds, one per tier, matched by position with rewards; once rewardNum reaches
    /// levels.Length, every tier has been paid.
    /// </summary>
    public float[] levels;
    public int[] rewards;
    public GameObject btnGet;
    public GameObject btnGetParent;

    private float level;
    private int rewardNum;
    [Space(5)]
    public UI2DSprite icon;
    public UILabel label;
    public UILabel rewardAmount;
    public UI2DSprite statusFill;
    public GameObject[] dots;

    private bool isShow = true;

    void Start()
    {
        
    }

	void Awake ()
    {
        
	}
    public void Load()
    {
        level = 0;
        rewardNum = 0;
        // Keys use the enum name, so two components with the same type read and write the same
        // progress.
        level = PlayerPrefs.GetFloat("achieve_level_" + type.ToString(), 0);
        rewardNum = PlayerPrefs.GetInt("achieve_reward_" + type.ToString(), 0);
        UpdateUI();
    }
    void OnEnable()
    {
        UpdateUI();
    }

    void Save()
    {
        PlayerPrefs.SetFloat("achieve_level_" + type.ToString(), level);
        PlayerPrefs.SetInt("achieve_reward_" + type.ToString(), rewardNum);
    }

    public void AddLevel(float val)
    {
        level += val;
        Save();
        UpdateUI();
    }
    public void AddLevel(int val)
    {
        level += val;
        Save();
        UpdateUI();
    }

    public void SetLevel(int val)
    {
        level = val;
        Save();
        UpdateUI();
    }

    public void GetReward()
    {
        // rewardNum must still be below rewards.Length, and UpdateUI shows the button only once
        // level reaches levels[rewardNum]. No item index is passed, so no multiplier applies.
        RewardedVideoController.Instance.AddCurrency(rewards[rewardNum]);
        isShow = true;
        rewardNum++;
        Save();
        UpdateUI();
        AchieveManager.Instance.UpdateLastAchievement();
    }

    public string TimeParser(float val)
    {
        string res = string.Empty;
        // Splits whole seconds into h:mm:ss with no cap on hours; for example 3725.9 truncates to
        // 3725 and gives "1:02:05".
        int sec = ((int)val % 60);
        int min = (((int)val / 60) % 60);
        int hour = ((int)val / 3600);
        res = hour + ":" + min.ToString("00") + ":" + sec.ToString("00");
        return res;
    }

    public bool IsAchieveReceived()
    {
        return rewardNum >= levels.Length;
    }

    public void UpdateUI()
    {
        if (rewardNum < levels.Length)
        {
            rewardAmount.text = rewards[rewardNum] + string.Empty;
            if (level < levels[rewardNum])
            {
                btnGet.SetActive(false);
            }
            else
            {
                if (isShow)
                {
                    isShow = false;
                }
                btnGet.SetActive(true);
            }

            // Example: levels {10, 50}, rewardNum 1 and level 20 give a fill of 0.4, the label
            // "Name: 20/50", a hidden get button and only dots[0] on.
            statusFill.fillAmount = level / levels[rewardNum];
            label.text = achieveName + ": " + level.ToString("0") + "/" + levels[rewardNum].ToString("0");
            if (type == AchieveManager.TypeAchive.TimeInGame)
                label.text = achieveName + ": " + TimeParser(level) + "/" + TimeParser(levels[rewardNum]);
            for (int i = 0; i < dots.Length; i++)
            {
                dots[i].SetActive(rewardNum > i);
            }
        }
        else
        {
            // All tiers are paid, so the button and progress bar are hidden and the last threshold
            // is shown over itself.
            rewardAmount.text = string.Empty;
            btnGetParent.SetActive(false);
            statusFill.transform.parent.gameObject.SetActive(false);
            statusFill.fillAmount = 1;
            label.text = achieveName + ": " + levels[levels.Length-1].ToString("0") + "/" + levels[levels.Length - 1].ToString("0");
            for (int i = 0; i < dots.Length; i++)
            {
                dots[i].SetActive(true);
            }
        }
    }
}
