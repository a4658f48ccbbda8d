/*
 * Locks or unlocks an item and saves the state as 1 or 0 under "lockitem_<itemIndex>" in
 * PlayerPrefs. A simple lock opens after a rewarded video, because RewardedVideoController
 * subscribes Unlock to the video event. A shop lock opens when Buy spends its price. With
 * useGlobalLock the item drives the controller's shared lock panel and dialogs; otherwise it
 * toggles its own localLockUI. Every unlock raises the static OnLockItemUnlock event.
 */
using UnityEngine;

public class LockItem : MonoBehaviour
{
    public delegate void LockItemUnlock();
    public static event LockItemUnlock OnLockItemUnlock;

    public TypeOfLock typeLock = TypeOfLock.Simple;
    public bool lockOnStart = false;
    public bool useGlobalLock = true;
    public bool available = false;

    public int itemIndex = 0;
    public int price = 100;
    public GameObject localLockUI;

    public RewardedVideoController RVC;

    [HideInInspector]
    public bool isInitialized = false;

    public UILabel priceLabel;

    [Header("Sprites")]
    public UI2DSprite ui2dSpriteIcon;
    public Sprite simpleIcon, shopIcon;

    void OnEnable()
    {
        InitLockItem();
        // While the item is enabled and uses the global lock, any rewarded video makes it reread
        // its saved state.
        if(useGlobalLock)
            AdMob.OnRewardedVideoShown += InitLockItem;
    }

    void OnDisable()
    {
        RVC.CloseLockUI(typeLock);
        // This clears the controller's current item even when a different item holds it.
        RVC.ClearLockItem();
        if (useGlobalLock)
            AdMob.OnRewardedVideoShown -= InitLockItem;
    }

    /// <summary>
    /// The first call only sets isInitialized. Lock state, registration and icons are applied from
    /// the second call on, such as the call RewardedVideoController makes after assigning
    /// itemIndex.
    /// </summary>
    public void InitLockItem()
    {
        RVC = RewardedVideoController.Instance;
        available = PlayerPrefs.GetInt("lockitem_" + itemIndex, 0) == 1 ? true : false;
        CreateAnalitycsEvent();
        if (isInitialized)
        {
            if(useGlobalLock)
                RVC.SetLockItem(this);
            // Without lockOnStart the item is unlocked here, which saves 1 and raises
            // OnLockItemUnlock on every init.
            if (lockOnStart && !available)
                Lock();
            else
                Unlock();

            if (typeLock == TypeOfLock.Simple)
            {
                if(ui2dSpriteIcon != null)
                    ui2dSpriteIcon.sprite2D = simpleIcon;
                priceLabel.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                if (ui2dSpriteIcon != null)
                    ui2dSpriteIcon.sprite2D = shopIcon;
                priceLabel.transform.parent.gameObject.SetActive(true);
                priceLabel.text = price + string.Empty;
            }
        }
        else
        {
            isInitialized = true;
        }
    }

    void CreateAnalitycsEvent()
    {

    }

    /// <summary>
    /// flag true means unlocked, so the lock panel is hidden.
    /// </summary>
    void UpdateLockUI(bool flag)
    {
        if (useGlobalLock)
        {
            if (RVC != null)
                RVC.UpdateLockUI(typeLock, flag);
        }
        else
        {
            if (localLockUI != null)
                localLockUI.SetActive(!flag);
            else
                Debug.LogWarning("Item's local LockUI not found!");
        }
        HelixSelectBall selectBall = GetComponent<HelixSelectBall>();
        if (selectBall != null)
            selectBall.Check();
    }

    public void ShowLockDialog()
    {
        if (RVC != null)
        {
            RVC.SetLockItem(this);
            if (typeLock == TypeOfLock.Simple)
                RVC.ShowSimpleLockDialog();
            else if (typeLock == TypeOfLock.Shop)
                RVC.ShowShopLockDialog();
        }
    }

    public void Unlock()
    {
        available = true;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 1);
        UpdateLockUI(available);
        // Removes the subscription that SetLockItem adds for simple locks, so one video unlocks
        // the item only once.
        AdMob.OnRewardedVideoShown -= Unlock;
        if (OnLockItemUnlock != null)
            OnLockItemUnlock();
    }

    public void Lock()
    {
        available = false;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 0);
        UpdateLockUI(available);
    }

    public virtual void Buy()
    {
        // Does nothing when the currency is short.
        if(RVC.CanBuy(price))
        {
            RVC.AddCurrency(-price);
            Unlock();
        }
    }
}
