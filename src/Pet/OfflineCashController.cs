/*
 * Accrues in-game money while the app is closed or paused and lets the player collect it or raise
 * its cap. On start or resume, Initialization reads the saved balance and the time saved at the
 * last pause or quit. It adds money in proportion to the elapsed seconds, clamps the total to a
 * cap of upgrade level times moneyPerHour, and refreshes the label, fill sprite and pig sprite.
 * Pausing or quitting stores the current time and balance in PlayerPrefs for the next
 * Initialization to read. Collecting and upgrading go through RewardedVideoController's currency.
 */
namespace Pet {
	using System;
	using UnityEngine;

    public class OfflineCashController : MonoBehaviour {
		
		[Header("Money Settings")]
		public int				maxMoney			 = 1000;
		public int				moneyPerHour		 = 1000;
		public int				currentMoney;				
		public UILabel			moneyLabel;				
		public UIButton			takeButton;			
		public UI2DSprite		moneySlider;			

		[Header("Upgrade Settings")]
		public int				maxUpgradeLvl		 = 10;
		public int				currentUpgradeLvl	 = 1;
		public int				upgradePrice			= 1000;	
		public GameObject		upgradeButton;		
		public UILabel			upgradePriceLabel;	
		public UILabel			hoursLabel;			

		[Header("Other Settings")]
		public AudioClip		getRewardSound;	
		public UI2DSprite	    pig2DSprite;		
		public Sprite			pigActiveSprite;	
		public Sprite			pigInactiveSprite;	

		private DateTime		currentDate;
		private DateTime		oldDate;
		private TimeSpan		difference;
		private RewardedVideoController rvc;

		private string			offlineCashUpgradePrefKey = "OfflineCashUpgradeValue";
		private string			offlineCashPrefKey		  = "OfflineCashValue";
		private string			offlineTimerPrefKey		  = "OfflineTimeValue";
			
		private void Start () {
			rvc = RewardedVideoController.Instance;
			Initialization ();
		}

		private void Initialization ()
		{
			// Runs first so maxMoney reflects the saved upgrade level before the clamp below.
			UpdateUpgrade ();
			currentMoney = PlayerPrefs.GetInt (offlineCashPrefKey, 0);
			difference = GetDifference ();
			if (difference.TotalSeconds > 0) {
				// Pro-rates moneyPerHour per second: 1800 s away at 1000 per hour adds 500, and
				// the int cast drops any fraction.
				float add = ((float)difference.TotalSeconds * moneyPerHour) / (1 * 60 * 60);
				currentMoney += (int)add;
				currentMoney = Mathf.Clamp (currentMoney, 0, maxMoney);
				PlayerPrefs.SetInt (offlineCashPrefKey, currentMoney);
				// The button is only enabled here; when no time has passed it keeps whatever state
				// it already had.
				takeButton.isEnabled = true;
			}
			UpdateMoneyLabel ();
			UpdatePigSprite ();
		}

		private TimeSpan GetDifference(){
			currentDate = System.DateTime.Now;
			// With no saved time the default is now itself, so the first run yields a zero
			// difference and adds nothing.
			oldDate = DateTime.FromBinary (Convert.ToInt64(PlayerPrefs.GetString (offlineTimerPrefKey, currentDate.ToBinary ().ToString ())));
			return currentDate.Subtract (oldDate);
		}

		private void SetOfflineTime(){
			PlayerPrefs.SetString(offlineTimerPrefKey, System.DateTime.Now.ToBinary().ToString());
			PlayerPrefs.SetInt (offlineCashPrefKey, currentMoney);
		}

		private void UpdateUpgrade(){
			currentUpgradeLvl = PlayerPrefs.GetInt (offlineCashUpgradePrefKey, 1);
			upgradePriceLabel.text = upgradePrice.ToString();
			hoursLabel.text = currentUpgradeLvl.ToString ()+"h";
			if (currentUpgradeLvl >= maxUpgradeLvl) {
				upgradePriceLabel.gameObject.SetActive (false);	
				upgradeButton.SetActive (false);
			}
			// The level doubles as hours of storage: level 3 at 1000 per hour caps the balance at
			// 3000.
			maxMoney = currentUpgradeLvl * moneyPerHour;
			UpdateMoneyLabel ();
		}

		private void UpdatePigSprite(){
			if (currentMoney <= 0) {
				pig2DSprite.sprite2D = pigInactiveSprite;
			}
			else {
				pig2DSprite.sprite2D = pigActiveSprite;
			}
		}
		private void UpdateMoneyLabel(){
			if (moneyLabel) {
				moneyLabel.text = currentMoney.ToString () + " / " + maxMoney.ToString ();
			}
			UpdateMoneySlider ();
		}
		private void UpdateMoneySlider(){
			if (moneySlider) {
				// Fill is the ratio of balance to cap, e.g. 500 of 1000 gives 0.5.
				moneySlider.fillAmount = ((float)currentMoney / maxMoney);
			}
		}

		public void CollectMoney(){
			RewardedVideoController.Instance.AddCurrency(currentMoney, -1);
			currentMoney = 0;
			PlayerPrefs.SetInt (offlineCashPrefKey, currentMoney);
			takeButton.isEnabled = false;
			UpdatePigSprite ();
			UpdateMoneyLabel();
			SoundPlayer.Instance.PlaySound (getRewardSound);
		}

		public void UpgradeOfflineContainer(){
			if (currentUpgradeLvl < maxUpgradeLvl) {
				if (rvc.CanBuy(upgradePrice)) {
					// The price is paid by adding its negative, and it stays the same at every
					// level.
					rvc.AddCurrency (-upgradePrice, -1);
					currentUpgradeLvl += 1;
					PlayerPrefs.SetInt (offlineCashUpgradePrefKey, currentUpgradeLvl);
					UpdateUpgrade ();
				}
			}
		}

		void OnApplicationPause(bool pauseStatus){
			// Resuming reruns the accrual from the time saved at pause; pausing saves time and
			// balance.
			if (!pauseStatus) {
				Initialization(); 
			}
			else {
				SetOfflineTime ();
			}
		}
		void OnApplicationQuit(){
			SetOfflineTime ();
		}
	}
}
