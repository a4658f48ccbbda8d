/*
 * Makes the cat blink by moving blend shape 12 of the attached skinned mesh back and forth between
 * min and max each frame.
 */
using UnityEngine;

public class CatBlinking : MonoBehaviour {


    private SkinnedMeshRenderer smr;


    public float min;
    public float max = 100f;


    public float speed = 50f;

    private float value = 0;

    private bool isUp;

	// Use this for initialization
	void Start () {

        smr = GetComponent<SkinnedMeshRenderer>();

        if (smr == null)
        {
            enabled = false;
            return;
        }

        // isUp starts false, so the weight first falls from 1 toward min.
        value = 1f;
	}
	
	// Update is called once per frame
	void Update () {

        //up
        if (isUp)
        {
            value += speed * Time.deltaTime;

            if (value >= max)
            {
                // The overshoot is not clamped: at speed 50 and 0.05 s per frame, 99 becomes 101.5
                // and is applied before turning down.
                isUp = !isUp;
            }


        }
        //down
        else
        {
            value -= speed * Time.deltaTime;

            if (value <= min)
            {
                isUp = !isUp;
            }

        }




        smr.SetBlendShapeWeight(12, value);
	}
}
