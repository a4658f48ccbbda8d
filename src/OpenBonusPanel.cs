/*
 * On click, sets the bonus panel's visibility from the active flag and tells the helix game when
 * one exists; only when opening, and only if the daily rewards controller exists, it also opens
 * the rewards window.
 */
using UnityEngine;

public class OpenBonusPanel : MonoBehaviour {

    public GameObject bonusPanel;

    public bool active;


    public UICenterOnClick uiCenterOnClick;

    void OnClick()
    {
        bonusPanel.SetActive(active);

        //only for helix game
        if (HelixGame.Instance != null)
        {
            HelixGame.Instance.BonusPanelChangedActive(active);
        }

        //open new rewards window
        if (Pet.DailyRewardsController.Instance && active)
        {
            Pet.DailyRewardsController.Instance.OpenRewardsWindow();

            // Optional; if unassigned, the rewards window still opens without the centring click.
            if (uiCenterOnClick != null)
            {
                uiCenterOnClick.Click();
            }
        }
    }
   
}
