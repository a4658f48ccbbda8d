/*
 * Editor context-menu helpers: FindAll gathers every LockItem under tr, inactive ones included,
 * and CalculateAllPrice logs the summed price of the Shop locks that pass the activity check.
 */
using UnityEngine;


public class PriceChanger : MonoBehaviour {

    public Transform tr;

    public LockItem[] allLockItems;

    public float multiplierCosts;
    
    [ContextMenu("FindAll")]
    public void FindAll()
    {

        allLockItems = tr.GetComponentsInChildren<LockItem>(true);

    }

    [ContextMenu("CalculateAllPrice")]
    public void CalculateAllPrice()
    {
        int _money = 0;
        for (int i = 0; i < allLockItems.Length; i++)
        {
            // activeSelf reads only the item's own flag, so an item under an inactive parent still
            // counts.
            if(allLockItems[i].typeLock == TypeOfLock.Shop && allLockItems[i].gameObject.activeSelf == true)
            {
                _money += allLockItems[i].price;
            }
        }

        Debug.Log(_money);
    }
}
