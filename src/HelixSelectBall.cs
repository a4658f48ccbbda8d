/*
 * Drives one ball choice button: on enable it works out whether the ball is locked and tints its
 * sprite, and on click it either hands the ball's model, material and color to HelixGame or shows
 * a hint on how to unlock it. The lock state is cached, so selection and tint follow the progress
 * seen at the last Check call.
 */
using UnityEngine;

public class HelixSelectBall : MonoBehaviour {

	[Header("Settings")]
	public int ballModel;
	public Material material;
	public bool isNeedUseBasicColor;
	public Color color;
	
	[Header("UI")]
	public Color colorUnlocked;
	public Color colorLocked;
	public UI2DSprite spriteBall;
	
	[Header("Custom Unlock Settings")]
	public HelixBallLockType type;
	/// <summary>
	/// Result of CheckIsLock, refreshed only by Check, which runs in OnEnable or when called from
	/// outside.
	/// </summary>
	private bool isLocked = false;
	public float unlockValue;

	[Header("LockItem")]
	public LockItem lockItem;

	void OnClick()
	{
		SelectThisBall();
	}

	public void SelectThisBall()
	{
		if(!isLocked)
			HelixGame.Instance.SelectPreparedBall(ballModel, material, color, isNeedUseBasicColor);
		else
		{
			ShowLockText();
		}
	}

	void OnEnable()
	{
		Check();
	}

	public void Check()
	{
		isLocked = CheckIsLock();
		spriteBall.color = isLocked?colorLocked:colorUnlocked;
	}

	/// <summary>
	/// An enabled LockItem whose PlayerPrefs entry is not 1 locks the ball whatever its type; only
	/// after that does the type decide, and any type missing from the switch counts as unlocked.
	/// </summary>
	private bool CheckIsLock()
	{
		if(lockItem != null && lockItem.enabled)
		{
			var key = "lockitem_" + lockItem.itemIndex;
			var isUnlockedItem = (PlayerPrefs.GetInt(key, 0)==1);
			if(!isUnlockedItem)
				return true;
		}

		switch(type)
		{
			case HelixBallLockType.None: 
				return false;

			case HelixBallLockType.LevelReached: 
				// Example: with unlockValue 10, currentLevel 9 stays locked and level 10 unlocks.
				if(HelixGame.Instance.currentLevel >= unlockValue)
					return false; 
				else 
					return true;

			case HelixBallLockType.Achievement_3_TimeInGame:
				return CheckAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.TimeInGame));

			case HelixBallLockType.Achievement_4_DestroyFloor:
				return CheckAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.DestroyFloor));

			case HelixBallLockType.Achievement_5_OpenChest:
				return CheckAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.OpenChest));

			case HelixBallLockType.Achievement_6_SpinWheel:
				return CheckAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.SpinWheel));

			case HelixBallLockType.Achievement_7_DailyBonus:
				return CheckAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.DailyBonus));
		}

		return false;
	}

	private bool CheckAchieve(Achieve achieve)
	{
		// A missing achievement counts as unlocked, so the ball stays selectable.
		if(achieve==null)
		{
			Debug.Log("achieve == null");
			return false;
		}
		
		if(achieve.IsAchieveReceived()==false)
		{
			return true;
		}
		else
			return false;
	}

	public void ShowLockText()
	{
		// Keyed only on type, so a ball locked by its LockItem with type None shows no text.
		switch(type)
		{
			case HelixBallLockType.None: 
				break;

			case HelixBallLockType.LevelReached: 
				SimpleInformer.Instance.ShowInfo(LanguageTexts.Instance.GetText("ReachLevel_01") + "  " + unlockValue + "  " + LanguageTexts.Instance.GetText("ReachLevel_02"));
				break;

			case HelixBallLockType.Achievement_3_TimeInGame:
				ShowTextAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.TimeInGame));
				break;
			
			case HelixBallLockType.Achievement_4_DestroyFloor:
				ShowTextAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.DestroyFloor));
				break;
			
			case HelixBallLockType.Achievement_5_OpenChest:
				ShowTextAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.OpenChest));
				break;
			
			case HelixBallLockType.Achievement_6_SpinWheel:
				ShowTextAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.SpinWheel));
				break;
			
			case HelixBallLockType.Achievement_7_DailyBonus:
				ShowTextAchieve(AchieveManager.Instance.GetAchieveWithType(AchieveManager.TypeAchive.DailyBonus));
				break;
		}
	}

	private void ShowTextAchieve(Achieve achieve)
	{
		if(achieve!=null)
		{
			SimpleInformer.Instance.ShowInfo(LanguageTexts.Instance.GetText("GetAchievement") + " \"" + achieve.achieveName + "\" ");
		}
	}
}
