using UnityEngine;

public class OpenUrl : MonoBehaviour {

	//url track link

	public string andoidURL;

    public string iosURL;

    public string wp8URL;


	public bool android=true;

	public bool IOS = true;

	public bool WP8 = true;



	// Use this for initialization
	void Start () {

#if UNITY_ANDROID
		if (!android) {
			gameObject.SetActive(false);
		}

#elif UNITY_IPHONE
		if (!IOS) {
			gameObject.SetActive(false);
		}
		
#elif UNITY_WP8
		if (!WP8) {
			gameObject.SetActive(false);
		}
		
#endif

	}
	
	void OnClick () {
#if UNITY_IPHONE
        Application.OpenURL(iosURL);
#elif UNITY_WP8
        Application.OpenURL(wp8URL);
#else
        Application.OpenURL(andoidURL);
#endif
    }
}
