/*
 * Spins a prize wheel: ApplyRotation picks a prize by weighted chance, spends a coin and plays a
 * rotation tween toward that prize's angle. Update grants the prize and raises OnRouletteStopped
 * once the tween component is no longer enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Roulette : MonoBehaviour {
	
	bool				isToRotate;
	bool				isToGive;
	float				rotationForce;

	public Collider		theButton;
	public UIButton     btnClose;
	public AudioClip	rollSound;
	public AudioClip	getRewardSound;
	
	public delegate 	void RouletteStoppedEvent();
	public static event RouletteStoppedEvent OnRouletteStopped;

	public int			maxCoins = 4;
	public int			coins = 4;
	int					destination;

	[Space(5)]
	public GameObject			prizePopup;
	public UILabel				prizeTxt;
	public UI2DSprite			prizePic;

	[HideInInspector]
	public List<RoulettePrize>	roulettePrizes;

	private TweenRotation tr;
	
	void Start (){

		isToRotate = false;
		tr = GetComponent<TweenRotation> ();
		tr.from.z = 0;
		tr.to.z = 360 * 4;
	}

	public void AddCoin(int val){
		coins += val;
		// Only enables the button; ApplyRotation disables it for every spin.
		if(coins > 0)
			theButton.enabled = true;
	}
	
	/// <summary>
	/// Applies the rotation.
	/// </summary>
	public void ApplyRotation()
	{
		SoundPlayer.Instance.PlaySound (rollSound);
		
		// Cumulative pick: with chances 50, 30, 20 a roll of 65 passes 50 and falls under 80,
		// giving index 1; if the chances sum to no more than the roll, destination stays 0.
		int rand = Random.Range(0, 100);
		
		int t = 0;
		destination = 0;
		for (int i = 0; i < roulettePrizes.Count; i++) {
			t += roulettePrizes[i].chance;
			if (rand < t)
			{
				destination = i; 
				break;
			}
		}

		// Starting four turns before the previous end keeps the wheel at its last angle, then it
		// spins four turns plus the new prize angle.
		tr.from.z = tr.to.z - 360 * 4;
		tr.to.z = 360 * 4 + roulettePrizes [destination].angle;
		tr.ResetToBeginning ();
		tr.PlayForward ();

		//Destination
		isToGive = true;
		coins--;
		theButton.enabled = false;
	}
	
	/// <summary>
	/// Gives the prize.
	/// </summary>
	private void GivePrize()
	{
		SoundPlayer.Instance.PlaySound (getRewardSound);

		RewardManager.Instance.AddCurrency (roulettePrizes [destination].type,
		                                          roulettePrizes [destination].num);
	}

	void Update () {
		// isToGive ensures one payout per spin, since the tween stays disabled after it finishes.
		if (!tr.enabled && isToGive) {
			isToGive  = false;
			GivePrize ();
			if (OnRouletteStopped != null) {
				OnRouletteStopped();
			}
			if (AchieveManager.Instance != null) {
				AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.SpinWheel, 1);
			}
		}
	}
}
