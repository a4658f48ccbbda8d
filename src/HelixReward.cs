/*
 * Drives a floating reward label that tweens to a random end point on Start and can remove itself.
 */
using UnityEngine;

public class HelixReward : MonoBehaviour {

	public UILabel rewardLabel;
	public TweenPosition tweenPos;
	
	public Vector2 minEndPosition;
	public Vector2 maxEndPosition;

	public void ChangeText (string labelText)
	{
		rewardLabel.text = labelText;
	}

	public void ChangeColor(Color _clr)
	{
		rewardLabel.color = _clr;
	}

	void Start () 
	{
		// x and y are each drawn independently between the min and max vectors, while z stays at
		// 0.
		tweenPos.to = new Vector3 (Random.Range (minEndPosition.x, maxEndPosition.x), Random.Range (minEndPosition.y, maxEndPosition.y), 0);
		tweenPos.ResetToBeginning ();
		tweenPos.PlayForward ();
	}

	/// <summary>
	/// Destroys the whole reward object, label included.
	/// </summary>
	public void EndTween()
	{
		Destroy (gameObject);
	} 
}
