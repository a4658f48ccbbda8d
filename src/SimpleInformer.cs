/*
 * Single message box: ShowInfo opens the window and sets the label text, BtnOk closes it, and
 * Start hides it first.
 */
using UnityEngine;

public class SimpleInformer : MonoBehaviour {



    public static SimpleInformer Instance;

    public GameObject informerWindow;

    public UILabel labelInfo;

    void Awake()
    {
        // Set in Awake so other objects can call ShowInfo from their Start.
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        informerWindow.SetActive(false);
	}

    public void ShowInfo(string _textInfo)
    {
        informerWindow.SetActive(true);
        labelInfo.text = _textInfo;
    }
	
    //call from editor
    public void BtnOk()
    {
        informerWindow.SetActive(false);
    }

}
