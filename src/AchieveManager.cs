using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs each Achieve with the achieveInfos entry at the same index and routes progress to it by
/// type.
/// </summary>
public class AchieveManager : MonoBehaviour
{
	//for the data structure when assigning achieves
	[Serializable]
	public class AchieveInfo
	{
		public TypeAchive typeAchive;
		public Sprite icon;
		//the levels [idx]=>Level of unlock
		public float[] levels;
		//Rewards [idx]=> Reward for unlocking certain level
		public int[] rewards;
	};

	public static AchieveManager Instance;

	//list of types of achieve;
	public enum TypeAchive { PlayAllCats, HelixLevelReached, TimeInGame,DestroyFloor, OpenChest, SpinWheel, DailyBonus, SecondChance, CollectMoney, AllAchieves }

	//=======================

	//store list of achieve to set up we are can set it from unity 
	public List<AchieveInfo> achieveInfos;

	//reference to all achivements
	public Achieve[] achieves;



	//UI -=========

	//reference to Achievement window
	[Header("UI")]
	public GameObject achievementsWindow;

	//used for temp store achivement when search from code
	private Achieve tempAchieve;




	public void OpenAchievementsWindow()
	{
		achievementsWindow.SetActive(true);

		//only for helix game
		if (HelixGame.Instance != null)
		{
			HelixGame.Instance.AchievementsPanelChangedActive(true);
		}

	}

	public void CloseAchievementsWindow()
	{
		achievementsWindow.SetActive(false);

		//only for helix game
		if (HelixGame.Instance != null)
		{
			HelixGame.Instance.AchievementsPanelChangedActive(false);
		}
	}

	//=================================
	void Awake()
	{
		Instance = this;


	}

	public void UpdateLastAchievement()
	{
		//get last achievement
		Achieve _p = GetAchieveWithType(TypeAchive.AllAchieves);
		if (_p != null)
		{
			_p.SetLevel(GetCountUnlockedAchievements());
		}

	}

	private int GetCountUnlockedAchievements()
	{
		int _unlocked = 0;
		// Stops one short because the last entry is taken to be the AllAchieves achievement, which
		// should not count itself.
		for (int i = 0; i < achieves.Length - 1; i++)
		{
			if (achieves[i].IsAchieveReceived())
			{
				_unlocked++;
			}
		}

		//all - the last, eg not itself
		if (_unlocked == achieves.Length - 1)
		{
			// Once every other achievement is received it counts itself too; with 10 achieves, 9
			// received gives 10.
			_unlocked++;
		}

		return _unlocked;
	}

	//=================================

	void Start()
	{
		//settings and achieves must match one to one
		if (achieves.Length != achieveInfos.Count)
		{
			// On a mismatch nothing is set up, and the window is left as the scene has it.
			Debug.LogError("Err");
			return;
		}

		for (int i = 0; i < achieves.Length; i++)
		{
			AchieveInfo _info = achieveInfos[i];
			Achieve _achieve = achieves[i];

			_achieve.type = _info.typeAchive;
			// The text key comes from the index, so reordering achieves changes which name each
			// one shows.
			_achieve.achieveName = LanguageTexts.Instance.GetText("Achievement_" + i);
			_achieve.icon.sprite2D = _info.icon;

			//copy levels
			_achieve.levels = new float[_info.levels.Length];
			Array.Copy(_info.levels, _achieve.levels, _info.levels.Length);

			//copy rewards
			_achieve.rewards = new int[_info.rewards.Length];
			Array.Copy(_info.rewards, _achieve.rewards, _info.rewards.Length);

			_achieve.Load();
		}

		//only for helix game
		if (HelixBall.Instance != null)
		{
			HelixBall.Instance.UpdateHowManyModelsWasPlaying();
		}

		// The window starts closed, and closing also tells HelixGame when it exists.
		CloseAchievementsWindow();
	}

	//===================================


	public void AddLevel(TypeAchive type, float val)
	{
		// Uses the first achieve of that type. A missing type is only logged and the value is
		// dropped.
		tempAchieve = GetAchieveWithType(type);
		if (tempAchieve != null)
		{
			tempAchieve.AddLevel(val);
		}
		else
		{
			Debug.LogError("Achieve With This Type Not Found");
		}
	}

	public void AddLevel(TypeAchive type, int val)
	{
		tempAchieve = GetAchieveWithType(type);
		if (tempAchieve != null)
		{
			tempAchieve.AddLevel(val);
		}
		else
		{
			Debug.LogError("Achieve With This Type Not Found");
		}
	}

	public void SetLevel(TypeAchive type, int val)
	{
		tempAchieve = GetAchieveWithType(type);
		if (tempAchieve != null)
		{
			tempAchieve.SetLevel(val);
		}
		else
		{
			Debug.LogError("Achieve With This Type Not Found");
		}
	}




	public Achieve GetAchieveWithType(TypeAchive _type)
	{
		for (int i = 0; i < achieves.Length; i++)
		{
			if (achieves[i].type == _type)
			{
				return achieves[i];
			}
		}
		return null;
	}





	[ContextMenu("Debug_UnlockAllAchievements")]

	public void Debug_UnlockAllAchievements()
	{

		for (int i = 0; i < achieves.Length - 1; i++)
		{

			// Sets each one to the top level from its settings. The last entry is skipped, as in
			// the count above.
			achieves[i].SetLevel((int)achieves[i].levels[achieveInfos[i].levels.Length - 1]);
			achieves[i].Load();

		}

		CloseAchievementsWindow();

	}


}
