/*
 * Central controller for rewarded videos, lock items and a soft currency, reached through the
 * static Instance set in Awake. Awake connects AdMob's shown and not-shown events to sounds and
 * dialog closing. It then gives each lock item an index and, if asked, a shop price, and loads the
 * currency from PlayerPrefs. At most one LockItem and one TimeBasedItem are current at a time.
 * Setting either one subscribes its reward handler to AdMob, so the next shown video unlocks or
 * rewards it, and clearing it unsubscribes. Currency is saved as soon as it changes, while the
 * label catches up frame by frame in Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ListOfList
{
    public string name;
    public List<ListItem> listItems = new List<ListItem>();
}

[Serializable]
public class ListItem
{
    public LockItem lockItem;
    public float multiplier = 0;
    public int price = 0;
    public bool useMultiplier = true;
}

public class RewardedVideoController : MonoBehaviour
{
    public delegate void RVLoadedEvent();
    public static event RVLoadedEvent OnRewardedVideoControllerLoad;

    public static RewardedVideoController Instance;

    [Header("Clear All Player Prefs")]
    public bool clearPrefsOnStart;
    public bool debug;

    [Header("LockItem Settings")]
    public bool noLockItems;
    public List<ListOfList> lockItems = new List<ListOfList>();
    public LockItem currentLockItem;
    /// <summary>
    /// Multipliers by position within a category; a category shorter than this array uses only its
    /// first entries.
    /// </summary>
    public float[] itemsRewardMultiplier = new float[7] { 1f, 1.25f, 1.25f, 2f, 3f, 4f, 5f };

    [Header("Shop Settings")]
    public bool autogenerateShopPrices;
    public bool useCustomCurrency;
    /// <summary>
    /// Shop-locked items collected in InitLockItems; each one that is unlocked raises the video
    /// reward.
    /// </summary>
    List<LockItem> shopItems = new List<LockItem>();
    public int currency;
    public bool dontUseMultipliers;
    public UILabel multiplierLabel;
    public UILabel currencyLabel;
    public UILabel currentLockItemPriceLabel;
    public UILabel buyPriceLabel;

    [Header("Simple Lock UI")]
    public GameObject simpleLockUI;
    public GameObject simpleLockDialogUI;

    [Header("Shop Lock UI")]
    public GameObject shopLockUI;
    public GameObject shopLockDialogUI;

    [Header("Reward Settings")]
    public GameObject rewardDialogUI;
    public UILabel rewardAmountLabel;
    public int videoRewardAmount = 2000;

    public GameObject rewardDialogUIFree;
    public UILabel rewardAmountLabelFree;
    public int freeRewardAmount = 500;

    TimeBasedItem currentTimeBasedItem;

    [Header("Audio Settings")]
    public AudioClip successSound;
    public AudioClip denySound;
    AudioSource aSource;

    /// <summary>
    /// The video reward as set in the inspector, kept before CheckForVideoRewardIncrease adds
    /// bonuses to videoRewardAmount.
    /// </summary>
    int startVideoRewardAmount;
    TypeOfReward currentRewardType;

    /// <summary>
    /// Speed of the label animation, reset by each AddCurrency call.
    /// </summary>
    public float currencyUpdateSpeed = 100f;
    int startCurrency;
    float showedCurrencyValue;

    public void FreeReward()
    {
        AddCurrency(freeRewardAmount);
    }
    public void VideoReward()
    {
        AddCurrency(videoRewardAmount);
    }

    void OnDisable()
    {
        AdMob.OnRewardedVideoShown -= PlaySuccess;
        AdMob.OnRewardedVideoShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown -= CloseShopLockDialog;
        AdMob.OnRewardedVideoNotShown -= PlayDeny;
        AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;
    }
    void Awake()
    {
        Instance = this;
        AdMob.OnRewardedVideoShown += PlaySuccess;
        AdMob.OnRewardedVideoShown += CloseRewardDialog;
        AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown += CloseShopLockDialog;
        AdMob.OnRewardedVideoNotShown += PlayDeny;
        AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;

        // Taken before any bonus is added, so recalculating the reward never compounds.
        startVideoRewardAmount = videoRewardAmount;
        UpdateRewardLabel();
        UpdateRewardLabelFree();

        // Deactivating the object runs OnDisable, which removes the handlers added above.
        CheckForVideoAds();
        InitAudioSource();

        // Multipliers must be assigned before InitLockItems reads them to compute prices.
        InitListItems();
        InitLockItems();

        // The inspector value becomes a starting grant, paid only on a run with useCustomCurrency
        // and no saved key yet.
        startCurrency = currency;
        currency = PlayerPrefs.GetInt("shopcurrency", 0);
        // In debug mode, an empty balance is topped up with 100000.
        if (debug && currency == 0)
            AddCurrency(100000);
        if (useCustomCurrency && !PlayerPrefs.HasKey("shopcurrency"))
            AddCurrency(startCurrency);
        showedCurrencyValue = currency;
        currencyLabel.text = showedCurrencyValue + string.Empty;
        if (dontUseMultipliers && multiplierLabel)
            multiplierLabel.transform.parent.gameObject.SetActive(false);
    }
    void Start()
    {
        // Raised in Start, after the Awake calls, so listeners can use Instance.
        if (OnRewardedVideoControllerLoad != null)
            OnRewardedVideoControllerLoad();
    }
    void Update()
    {
        UpdateCurrencyUI();
    }

    void CheckForVideoAds()
    {
        if (AdMob.Instance != null && !AdMob.Instance.useRewardBasedVideo)
        {
            gameObject.SetActive(false);
        }
    }

    public string GetLockItemCategoryName(LockItem lItem)
    {
        // Returns the last category that contains the item, because break leaves only the inner
        // loop; returns "NoNameCategory" when no category contains it.
        string res = "NoNameCategory";
        for(int i=0;i<lockItems.Count;i++)
        {
            for (int j = 0; j < lockItems[i].listItems.Count; j++)
            {
                if(lockItems[i].listItems[j].lockItem == lItem)
                {
                    res = lockItems[i].name;
                    break;
                }
            }
        }
        return res;
    }

    void InitListItems()
    {
        for(int i=0;i<lockItems.Count;i++)
        {
            int mul = 0;
            for(int j = 0; j < lockItems[i].listItems.Count; j++)
            {
                lockItems[i].listItems[j].useMultiplier = !dontUseMultipliers;
                // Entries beyond the multiplier array keep whatever multiplier they already had
                // and log an error.
                if(mul < itemsRewardMultiplier.Length)
                {
                    lockItems[i].listItems[j].multiplier = itemsRewardMultiplier[mul];
                    mul++;
                }
                else
                {
                    Debug.LogError("LockItems array length more than ItemsRewardMultiplier array length!! LockItems array #" + i);
                }
            }
        }
    }

    void InitLockItems()
    {
        if(!noLockItems)
        {
            if (lockItems.Count == 0)
            {
                Debug.LogError("Lock items array is empty!");
            }
            else
            {
                for (int i = 0; i < lockItems.Count; i++)
                {
                    int shopLevel = 1;
                    // Categories get index blocks starting at 1, 101, 201 and so on, which also
                    // keeps their PlayerPrefs keys apart. A category shorter than the multiplier
                    // array starts one higher, at 2, 102 and so on, and its first shop item is
                    // priced at level 2.
                    int itemIndex = 1+(i*100);
                    if (lockItems[i].listItems.Count < itemsRewardMultiplier.Length)
                    {
                        shopLevel++;
                        itemIndex++;
                    }
                    for(int j=0;j<lockItems[i].listItems.Count;j++)
                    {
                        LockItem lItem = lockItems[i].listItems[j].lockItem;
                        lItem.itemIndex = itemIndex;
                        lItem.InitLockItem();
                        if(lItem.typeLock == TypeOfLock.Shop)
                        {
                            if(autogenerateShopPrices)
                            {
                                float localMultiplier = 1F;
                                if(lockItems[i].listItems[j].useMultiplier)
                                    localMultiplier = lockItems[i].listItems[j].multiplier;
                                // With the defaults 500 and 2000: shopLevel 1 with multiplier 1
                                // gives 0 + 1000*1 = 1000, and shopLevel 2 with multiplier 1.25
                                // gives 500 + 1000*2.5 = 3000. The multiplier follows the item's
                                // list position, while shopLevel counts only shop items. Halving
                                // the video reward uses integer division.
                                lockItems[i].listItems[j].price = lItem.price = freeRewardAmount * (shopLevel - 1)
                                    + (int)((startVideoRewardAmount / 2) * (shopLevel * localMultiplier));
                            }
                            shopItems.Add(lItem);
                            shopLevel++;
                        }
                        itemIndex++;
                    }
                }
            }
            CheckForVideoRewardIncrease();
        }
    }

    void InitAudioSource()
    {
        aSource = gameObject.AddComponent<AudioSource>();
        aSource.spatialBlend = 0;
    }

    public void SetLockItem(LockItem item)
    {
        // When a global-lock item is already current, this call only clears it and does not store
        // the new item. A simple lock subscribes its Unlock to AdMob so the next shown video opens
        // it; a shop lock fills in the price labels.
        if (currentLockItem != null && currentLockItem.useGlobalLock)
        {
            ClearLockItem();
        }
        else
        {
            currentLockItem = item;
            if (currentLockItem.typeLock == TypeOfLock.Simple)
            {
                AdMob.OnRewardedVideoShown += currentLockItem.Unlock;
            }
            else if (currentLockItem.typeLock == TypeOfLock.Shop)
            {
                currentLockItemPriceLabel.text = currentLockItem.price.ToString();
                buyPriceLabel.text = "-" + currentLockItem.price.ToString();
            }
            if (!dontUseMultipliers)
            {
                // Shown only for indexes 2 up to the array length, which fall inside the first
                // category's block; for example index 3 shows "1.25".
                if (item.itemIndex != 1 && multiplierLabel && item.itemIndex-1 > 0 && item.itemIndex - 1 < itemsRewardMultiplier.Length)
                {
                    multiplierLabel.text = itemsRewardMultiplier[item.itemIndex - 1].ToString();
                    multiplierLabel.transform.parent.gameObject.SetActive(true);
                }
            }
        }
    }
    public void ClearLockItem()
    {
        if (currentLockItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;
            currentLockItem = null;
        }
    }

    public void SetTimeBasedItem(TimeBasedItem item)
    {
        currentTimeBasedItem = item;
        // The subscription is removed by ClearTimeBasedItem or by the item's own OnVideoShown.
        AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown;
    }
    void ClearTimeBasedItem()
    {
        if(currentTimeBasedItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
            currentTimeBasedItem = null;
        }
    }

    public void ShowVideoBanner()
    {
        if (AdMob.Instance)
            AdMob.Instance.ShowVideoBanner();
        else
            Debug.Log("Video Show");
    }

    void CheckForVideoRewardIncrease()
    {
        // Adds 50 per unlocked shop item to the base reward; for example 2000 with three unlocked
        // items gives 2150. Both labels are then refreshed.
        int num = 0;
        int inc = 100;
        if (startVideoRewardAmount < inc)
            inc /= 10;

        foreach (LockItem item in shopItems)
        {
            if (item.available)
            {
                num += 50;
            }
        }
        videoRewardAmount = startVideoRewardAmount + num;
        UpdateRewardLabel();
        UpdateRewardLabelFree();
    }

    void UpdateRewardLabel(int value = -1)
    {
        // The default of -1 means the current videoRewardAmount is shown.
        if (value == -1)
            rewardAmountLabel.text = "+" + videoRewardAmount;
        else
            rewardAmountLabel.text = "+" + value;
    }

    void UpdateRewardLabelFree(int value = -1)
    {
        if (value == -1)
            rewardAmountLabelFree.text = "+" + freeRewardAmount;
        else
            rewardAmountLabelFree.text = "+" + value;
    }

    public void UpdateLockUI(TypeOfLock typeLock, bool flag)
    {
        if (typeLock == TypeOfLock.Simple)
        {
            simpleLockUI.SetActive(!flag);
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            shopLockUI.SetActive(!flag);
        }
    }
    public void CloseLockUI(TypeOfLock typeLock)
    {
        if (typeLock == TypeOfLock.Simple)
        {
            simpleLockUI.SetActive(false);
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            shopLockUI.SetActive(false);
        }
        if (multiplierLabel)
            multiplierLabel.transform.parent.gameObject.SetActive(false);
    }

    public void ShowSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(true);
    }
    public void CloseSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(false);
        // Local-lock items are released when the dialog closes; global-lock items stay current.
        if(currentLockItem != null && !currentLockItem.useGlobalLock)
        {
            ClearLockItem();
        }
    }
    public void SimpleLockDialogYes()
    {
        // Clears any time-based item first, so the video rewards only the lock item.
        ClearTimeBasedItem();
        ShowVideoBanner();
    }

    public void ShowShopLockDialog()
    {
        shopLockDialogUI.SetActive(true);
    }
    public void CloseShopLockDialog()
    {
        shopLockDialogUI.SetActive(false);
    }
    public void ShopLockDialogYes()
    {
        // Buy checks the price again. On success the video reward is recalculated, because one
        // more shop item is now unlocked.
        if (CanBuy(currentLockItem.price))
        {
            CloseShopLockDialog();
            currentLockItem.Buy();
            CheckForVideoRewardIncrease();
            PlaySound(successSound);
        }
        else
        {
            PlaySound(denySound);
        }
    }
    public void ShowRewardDialog(TypeOfReward rewardType, bool changeRewardTypeOnly = false)
    {
        currentRewardType = rewardType;
        // With changeRewardTypeOnly, only the reward type is stored and no dialog opens.
        if (!changeRewardTypeOnly)
        {
            if (rewardType == TypeOfReward.Free)
            {
                UpdateRewardLabelFree(freeRewardAmount);
                rewardDialogUIFree.SetActive(true);
            }
            else if (rewardType == TypeOfReward.Video)
            {
                UpdateRewardLabel(videoRewardAmount);
                rewardDialogUI.SetActive(true);
            }
        }
    }
    public void CloseRewardDialog()
    {
        ClearTimeBasedItem();
        rewardDialogUI.SetActive(false);
        rewardDialogUIFree.SetActive(false);
    }
    public void RewardDialogYes()
    {
        // The lock item is cleared so a reward video does not also unlock it. The free path
        // rewards at once and then restores the lock item, while the video path leaves it cleared.
        // Free mode requires currentTimeBasedItem to be set.
        LockItem savedLockItem = currentLockItem;
        ClearLockItem();
        if (currentRewardType == TypeOfReward.Video)
        {
            ShowVideoBanner();
        }
        else if (currentRewardType == TypeOfReward.Free)
        {
            if (currentTimeBasedItem.useAnalitycs)
            {

            }
            currentTimeBasedItem.OnVideoShown();
            CloseRewardDialog();
            PlaySuccess();
            currentLockItem = savedLockItem;
        }
    }

    public void PlaySound(AudioClip clip)
    {
        aSource.PlayOneShot(clip);
    }
    void PlayDeny()
    {
        PlaySound(denySound);
    }
    void PlaySuccess()
    {
        PlaySound(successSound);
    }

    static string result = string.Empty;
    static float microsecs;
    static int secs, mins, hours;
    public static string SecondsToTime(float seconds)
    {
        // Times above an hour show hours and minutes, so 3725 gives "1h:02m". Shorter times show
        // minutes and seconds, so 125 gives "2m:05s" and exactly 3600 gives "60m:00s". Results are
        // built in shared static fields.
        microsecs = seconds - (int)seconds;

        if (seconds > 3600)
        {
            hours = (int)seconds / 3600;
            mins = ((int)seconds / 60) - (hours * 60);
            result = string.Format("{0:0}h:{1:00}m", hours, mins);
        }
        else
        {
            secs = (int)seconds % 60;
            mins = (int)seconds / 60;
            result = string.Format("{0:0}m:{1:00}s", mins, secs);
        }
        return result;
    }
    public int AddCurrency(int value, int itemIndex = -1)
    {
        float multiplier = 1f;
        // The multiplier applies only when multipliers are on and itemIndex falls within
        // itemsRewardMultiplier. The return value is multiplied only when an index was passed, and
        // achievement progress receives the unmultiplied value, and only when it is positive.
        if (!dontUseMultipliers && itemIndex != -1 && itemIndex < itemsRewardMultiplier.Length)
        {
            multiplier = itemsRewardMultiplier[itemIndex];
        }
        // The label catches up with the base amount in about one second, and never moves slower
        // than 100 per second.
        currencyUpdateSpeed = Mathf.Max(100, Mathf.Abs(value));
        currency += (int)(value * multiplier);
        SaveCurrency();
        if (value > 0 && AchieveManager.Instance != null)
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.CollectMoney, value);
        if(itemIndex != -1)
        {
            return (int)(value * multiplier);
        }
        return value;
    }
    public int GetItemRewardMultiplierByIndex(int itemIndex)
    {
        // Truncates the multiplier, so 1.25 gives 1.
        return (int)itemsRewardMultiplier[itemIndex];
    }
    public bool CanBuy(int price)
    {
        // A balance equal to the price counts as enough.
        if (currency >= price)
            return true;

        return false;
    }

    void UpdateCurrencyUI()
    {
        if (showedCurrencyValue != currency)
        {
            // Each frame the shown value moves by at most the speed times the frame's real time;
            // going from 1000 to 3000 at speed 2000 takes about one second.
            showedCurrencyValue = Mathf.MoveTowards(showedCurrencyValue, currency, RealTime.deltaTime * currencyUpdateSpeed);
            currencyLabel.text = ((int)showedCurrencyValue).ToString();
        }
    }

    public void SaveCurrency()
    {
        PlayerPrefs.SetInt("shopcurrency", currency);
    }
}
