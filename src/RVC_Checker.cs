/*
 * Switches slimeCamera between two depths according to whether any of rvcWindows is active,
 * polling each LateUpdate and writing the depth only when that state changes; Start applies the
 * serialized initial flag.
 */
using UnityEngine;

public class RVC_Checker : MonoBehaviour {
	
	public bool isEnabledRVC;

	public GameObject[] rvcWindows;

	[Header("Camera Settings")]
	public Camera slimeCamera;
	public float rvcDisabledDepth;
	public float rvcEnabledDepth;
	
	void Start()
	{
		ChangeCameraDepth();
	}

	private void ChangeCameraDepth()
	{
		slimeCamera.depth = isEnabledRVC?rvcEnabledDepth:rvcDisabledDepth;
	}
	
	private bool tempBool = false;
	
	void LateUpdate () 
	{
		tempBool = Check();
		if(tempBool!=isEnabledRVC)
		{
			isEnabledRVC = tempBool;
			ChangeCameraDepth();
		}
	}

	private bool Check()
	{
		for (int i = 0; i < rvcWindows.Length; i++) 
		{
			if(rvcWindows[i].activeSelf)
				return true;
		}

		return false;
	}
}
