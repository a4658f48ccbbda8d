/*
 * Loads the named scene on Start; a null or empty name leaves the current scene running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadGameOnStart : MonoBehaviour {

	public string levelName;

	// Use this for initialization
	void Start () {
		if (!string.IsNullOrEmpty (levelName))
		{
			SceneManager.LoadScene (levelName);
		}
	}
	

}
