/*
 * Draws an on-screen steering wheel and turns touch drags inside a screen area into a steering
 * value for the VehicleControl on the object tagged "car". total holds the wheel rotation in
 * degrees, clamped to ±270. Drags change it by the angle the finger sweeps around the wheel
 * centre, and each change is passed on as total / steerDivider. When the steering finger lifts or
 * no touches remain, Update eases total back to zero, and OnGUI draws the wheel rotated by total.
 */
using UnityEngine;

public class RotationCar : MonoBehaviour {
	public Camera hcamera ;
	private bool flag ;
	
	private bool isMouseUp;
	private Rect steeringRect;
	
	private Rect steeringTouchRect;
	public Texture2D touchRectTexture;
	public Texture2D texture_steering;
	private float stx , sty;
	private VehicleControl driveScript ;
	
	public int busNum;
	
	Vector2 p1;
	Vector2 p2;
	float angle2, angle1,total;
	float prevtotal = 0;
	bool isClockwise;
	bool isPaused;
	int Platform;
	private RaycastHit hit;
	private RaycastHit hit2;
	private int steeringFingerId;
	
	void Pause(bool val) {
		isPaused = val;
	}
	
	void Start () {
		sty = Utils.getY(370);
		stx = Utils.getX(30);
		
		flag = false;
		steeringRect = new Rect (stx, sty, Utils.getX(texture_steering.width), Utils.getX(texture_steering.height));
		steeringTouchRect = new Rect (Utils.getX (-50), Utils.getY (200), Utils.getX(400), Utils.getY(400));
		Platform = (int)Application.platform;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		driveScript = GameObject.FindGameObjectWithTag ("car").GetComponent<VehicleControl> ();

		
		Debug.Log ("drive script " + driveScript);
		
		Debug.Log ("Touch Count is " + Input.touchCount);
		if(Input.touchCount == 0) {
			OnUp();
		}
		
		for (int i=0; i< Input.touchCount; i++) {
			Debug.Log ("Inside Multitouch");
			Touch touch = Input.GetTouch(i);
			
			
			if (touch.phase == TouchPhase.Began && isInBounds(touch.position)) {
				OnDown (touch.position);
				// Remembered so that another finger lifting or being cancelled does not recentre
				// the wheel.
				steeringFingerId = touch.fingerId;
			}
			else if (touch.phase == TouchPhase.Moved && isInBounds(touch.position)) {
				OnDrag (touch.position);
				
			}
			
			else if (touch.phase == TouchPhase.Ended) {
				
				// Matched by fingerId, since a finger's index in the touch list shifts when an earlier
				// finger lifts.
				if(touch.fingerId == steeringFingerId) {
					OnUp ();
				}
				
				
				
			}
			
			else if(touch.phase == TouchPhase.Canceled ) {
				if(touch.fingerId == steeringFingerId) {
					OnUp();
				}
			}
			
			
		}
		
		
		
		// Each frame moves total 14 scaled units toward zero; once it crosses zero it snaps to 0
		// and the return stops.
		if (isMouseUp) {
			if (total > 0) {
				total -= Utils.getX(14);
				if (total < 0) {
					total = 0;
					isMouseUp = false;
				}
				driveScript.steer = total / driveScript.steerDivider;
			} else if (total < 0) {
				total += Utils.getX(14);
				if (total > 0) {
					total = 0;
					isMouseUp = false;
				}
				driveScript.steer = total / driveScript.steerDivider;
			}
		}
	} //    completion of USpdate
	
	bool isInBounds(Vector2 position) {
		// Touch positions count y from the bottom, GUI rects from the top, so y is flipped before
		// the test.
		Vector2 newPos = new Vector2 (position.x, Screen.height - position.y);
		return steeringTouchRect.Contains (newPos);
	}
	
	void OnDown(Vector2 touch) {
		isMouseUp = false;
		p1 = touch;
		// The wheel centre is converted from GUI to touch coordinates so the angle matches the
		// touch position.
		angle1 = GetAngleOfLineBetweenTwoPoints (new Vector2 (stx + steeringRect.width / 2, Screen.height - sty - steeringRect.height / 2), p1) ;
	}
	
	void OnDrag(Vector2 touch) {
		Debug.Log ("in on drag");
		Debug.Log ("On drag");
		// Measures the current point; angle1 holds the previous point's angle.
		angle2= GetAngleOfLineBetweenTwoPoints (new Vector2 (stx + steeringRect.width / 2, Screen.height - sty - steeringRect.height / 2), touch);
		
		if (total > 270) {
			total = 270;
		}
		if (total < -270) {
			total= -270;
		}
		
		int a = (int)angle1;
		int b = (int) angle2;
		
		// Atan2 angles run from -180 to 180, and a step counts only when both share a sign
		// (neither zero), so a move across the 0 or 180 line is dropped. Example: a = -30, b = -50
		// gives total += 50 - 30 = 20.
		if(a != b) {
			if (a<0 && b < 0) {
				total = ( total) + Mathf.Abs (b) -Mathf.Abs(a);
				driveScript.steer = total / driveScript.steerDivider;
			}
			
			if (a>0 && b>0) {
				total = ( total) + Mathf.Abs (a) -Mathf.Abs(b);
				driveScript.steer = total / driveScript.steerDivider;
			}
			
			// True when total did not fall on this step.
			if(total >= prevtotal) {
				isClockwise = true;
			} else if (total <= prevtotal) {
				isClockwise = false;
			}
			
			prevtotal = total;
			
		}
		angle1 = angle2;
	}
	
	void OnUp() {
		
		angle1 = angle2;
		isMouseUp = true;
	}
	
	float GetAngleOfLineBetweenTwoPoints(Vector2 p1, Vector2 p2) {
		float xDiff = p2.x - p1.x;
		float yDiff = p2.y - p1.y;
		return Mathf.Atan2(yDiff, xDiff) * (180 / Mathf.PI);
	}
	
	void OnGUI() {
		
		if (this.transform == null) return;
		
		if (total > 270) {
			total = 270;
		}
		if (total < -270) {
			total = -270;
		}
		
		GUI.color = new Color32 (255, 255, 255, 150);
		GUI.depth = 2;
		GUI.color = new Color32 (255, 255, 255, 255);
		// The pivot is the wheel centre in GUI coordinates, unlike the flipped centre used for
		// touch angles.
		GUIUtility.RotateAroundPivot(total, new Vector2(stx + steeringRect.width / 2, sty + steeringRect.height / 2));
		GUI.DrawTexture (steeringRect, texture_steering);
	}
}
