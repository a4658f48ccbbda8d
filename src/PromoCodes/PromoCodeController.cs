/*
 * Lets the player type a promo code and, if it matches an unused, unexpired entry in promoCodes,
 * grants each of its reward items. Awake loads each code's used flag from PlayerPrefs under
 * prefPrefix plus the code word, and Start closes and resets the input window. CheckPromoCode
 * compares the input label text with the list; on success it marks the code used in memory and in
 * PlayerPrefs, plays a sound and closes the window.
 */
namespace PromoCodes {
    using System;
	using System.Collections.Generic;
    using System.Globalization;
    using System.Security.Cryptography;
	using UnityEngine;

    public class PromoCodeController : MonoBehaviour {

        [Header("UI Settings")]
        public GameObject           promoWindow;        // Окно ввода кода.
        public UILabel              userInputLabel;     // Привязка лейбла с вводом пользователя.
        private UIInput             userInputScript;    // Сюда запишется скрипт ввода.
        public GameObject           invalidCode;        // Сообщение об ошибке.
        public AudioClip            getRewardSound;     // Звук при получении награды.

        private DateTime            currentDate;
        private TimeSpan            difference;

        [Header("Codes")]
        public List<PromoCode>      promoCodes = new List<PromoCode>();
        private string              prefPrefix = "PromoCode_";  // Префикс для PlayerPrefs с кодом.

		private void Awake () {
            InitPromoCodes();
        }

        void Start () {
            ClosePromoWindow();
		}
		
		void Update () {

		}

        /// <summary>
        /// Загрузка данных и запись их в List<PromoCode>.
        /// </summary>
        void InitPromoCodes() {
            userInputScript = userInputLabel.GetComponent<UIInput>();
            foreach (PromoCode promo in promoCodes) {
                // The key must be built the same way as in SaveCodeUse, or a redeemed code would
                // count as unused after a restart.
                promo.used = LoadCodeUse(prefPrefix + promo.promoWord);
            }
        }

        void CreateAnalitycsEvent(string code) {
            string category = "PromoCodeUse";
        }

        /// <summary>
        /// Проверка существования кода.
        /// </summary>
        public void CheckPromoCode() {
            CheckPromoCodeInList();
		}

        void CheckPromoCodeInList() {
            string userCodeInput = userInputLabel.text;        // Получаем введённый код.
            // The error message is shown up front and hidden only on success, so no match, an
            // already used code or an expired code all leave it visible.
            invalidCode.SetActive(true);                       // Сообщение о неправильном коде.

            for (int i = 0; i < promoCodes.Count; i++) { 
                // Matching is exact and case sensitive; the first unused entry with this word is
                // taken and break ends the scan.
                if (promoCodes[i].promoWord == userCodeInput && !promoCodes[i].used) {

                    // Check expire date.
                    if (promoCodes[i].useExpireDate) {
                        currentDate = System.DateTime.Now;
                        difference = currentDate.Subtract(GenerateDateTimeFromVector3(promoCodes[i].expireDate));
                        // Days counts whole days past the expiry moment, so the code still works
                        // until a full day after the start of the expire date; the return also
                        // skips any later entries.
                        if (difference.Days > 0) { 
                            return;
                        }
                    }

                    for (int j = 0; j < promoCodes[i].rewardItems.Count; j++) {
                        promoCodes[i].rewardItems[j].GetReward();       // Получение награды.
                    }
                    // Set right after the rewards, so the same entry cannot be redeemed again this
                    // session.
                    promoCodes[i].used = true;
                    SoundPlayer.Instance.PlaySound(getRewardSound);
                    SaveCodeUse(prefPrefix + promoCodes[i].promoWord);  // Запись в PlayerPrefs
                    ClosePromoWindow();                                 // Закрытие окна.
                    invalidCode.SetActive(false);                       // Выключаем сообщение о неправильном коде.
                    CreateAnalitycsEvent(promoCodes[i].promoWord);
                    break;
                }
            }
        }

        DateTime GenerateDateTimeFromVector3(Vector3 expireDate) {
            // Builds a year.month.day string for the invariant-culture parse; whole-number
            // components print without decimals.
            string customDate = expireDate.y + "." + expireDate.x + "." + expireDate.z;
            // y = year, x = month, z = day.
            DateTime convertedDT = System.Convert.ToDateTime(customDate,
                                              CultureInfo.InvariantCulture);
            return convertedDT;
        }

        public void OpenPromoWindow() {
            promoWindow.SetActive(true);
        }

        public void ClosePromoWindow() {
            promoWindow.SetActive(false);
            // Restores the default text and redraws the label so the next opening starts fresh.
            userInputScript.value = userInputScript.defaultText;
            userInputScript.UpdateLabel();
            invalidCode.SetActive(false);
        }

        void SaveCodeUse(string prefKey) {
            PlayerPrefs.SetInt(prefKey, 1);
        }

        bool LoadCodeUse(string prefKey) {
            // Only the key's presence matters, so any stored value marks the code as used.
            if (PlayerPrefs.HasKey(prefKey)) {
                return true;
            }
            else {
                return false;
            }
        }

	}
}
