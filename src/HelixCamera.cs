/*
 * Makes the camera follow the ball downward only, and Reset returns it to its starting local
 * position.
 */
using UnityEngine;

public class HelixCamera : MonoBehaviour
{
    public static HelixCamera Instance;

    public Transform ball;
    public float heightOffset;

    private Vector3 tempPos;
	private Vector3 startPos;

	void Awake()
    {
        Instance = this;
    }

	void Start ()
	{
		startPos = transform.localPosition;
	}

	public void Reset()
	{
		transform.localPosition = startPos;
	}

    void Update ()
    {
        // If the ball is at y=5 with offset 3, a camera at y=10 snaps to 8, but one at y=7 stays
        // put, so it never rises.
        if (transform.position.y >= ball.transform.position.y + heightOffset)
        {
            tempPos = transform.position;
            tempPos.y = ball.transform.position.y + heightOffset;
            transform.position = tempPos;
        }
    }
}
