/*
 * Swaps a tab's sprite between its on and off images, also updating the button's normal sprite
 * when a UIButton is attached; the two parameterless methods let events that pass no argument
 * switch the tab.
 */
using UnityEngine;

public class Tab : MonoBehaviour {

    public Sprite spriteOn;

    public Sprite spriteOff;

    public void TabSetActive(bool isOn)
    {
        GetComponent<UI2DSprite>().sprite2D = isOn ? spriteOn : spriteOff;

        if (GetComponent<UIButton>() != null)
        {
            GetComponent<UIButton>().normalSprite2D = isOn ? spriteOn : spriteOff;
        }
    }

    public void TabSetActive_True()
    {
        TabSetActive(true);
    }

    public void TabSetActive_False()
    {
        TabSetActive(false);
    }
}
