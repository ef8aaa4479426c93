/*
 * Pans the object sideways by touch drag. The first touch's movement adds to clamped targets,
 * SmoothDamp eases toward them, and only the eased x, times speed, sets the position.
 */
using UnityEngine;

public class LevelsBackgroundSmoothMovement : MonoBehaviour {
	
	public float speed_editor = 0.25f;
	public float speed = 0.25f;
	public float smoothTime = 0.2f;
	private float x;
	private float y;
	private float xSmooth;
	private float ySmooth;
	private float xVelocity;
	private float yVelocity; 
	void Start()
	{
		Time.timeScale = 1;	
	}
	void Update ()
	{
		if (Input.touchCount > 0) {
			x += Input.GetTouch(0).deltaPosition.x;
			y += Input.GetTouch(0).deltaPosition.y;
			
			// With speed 0.25, the x range of -135 to 5 puts the object between -33.75 and 1.25.
			x = Mathf.Clamp(x, -135, 5);
			y = Mathf.Clamp(y, -70, 50);
		}
		
		xSmooth = Mathf.SmoothDamp(xSmooth, x, ref xVelocity, smoothTime);
		ySmooth = Mathf.SmoothDamp(ySmooth, y, ref yVelocity, smoothTime);
		
		transform.position = new Vector3((xSmooth * speed) , transform.position.y,transform.position.z);
	}
}
