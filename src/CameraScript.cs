using System.Collections; //Needed for coroutines
using System.Collections.Generic; //Needed for generic lists
using UnityEngine; //Needed for Unity-specific operations

/// <summary>
/// Mouse-driven orbit, pan and zoom camera. Rotation and panning are off while victoryMode or
/// followMode is set, but scroll zoom still runs.
/// </summary>
public class CameraScript : MonoBehaviour {

	//Variables to hold mouse inputs
	bool m1Held = false;
	bool m2Held = false;
	bool m3Held = false;

	//Variables to hold mouse values
	float currentX = 0.0f;
	float currentY = 0.0f;

	//Variables to hold angle values
	float mRotationX;
	float mRotationY;

	//User-specified variables to control camera spin sensitivity
	public float sensX;
	public float sensY;
	public float minY;
	public float maxY;

	//Variable to control camera scroll speed
	public float scrollSpeed;
	/// <summary>
	/// Scroll zoom uses this, not scrollSpeed, and is applied before the mode check, so it works in
	/// every mode.
	/// </summary>
	float zoomSpeed = 2.0f;

	public RobotScript roboRef; //Reference to RobotScript object

	//Variables to activate specific camera modes
	public bool victoryMode;
	public bool followMode;

	//Variables to hold camera movement information
	Vector3 lookVector;
	Vector2 currentPos;
	Vector2 currentMousePos;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

		//If the player scrolls up/down, zoom in/out
		transform.Translate(0.0f, 0.0f, Input.GetAxis("Mouse ScrollWheel") * zoomSpeed, Space.Self);

		//Check for press of mouse 1
		if(Input.GetMouseButton(0)){
			m1Held = true;
		}
		else{
			m1Held = false;
		}
		//Check for press of mouse 2
		if(Input.GetMouseButton(1)){
			m2Held = true;
		}
		else{
			m2Held = false;
		}
		//Check for press of mouse 3
		if(Input.GetMouseButton(2)){
			m3Held = true;
		}
		else{
			m3Held = false;
		}

		//Handle camera movement (as long as conditions are right)
		if(!victoryMode && !followMode){
			//If mouse 2 is held (and not mouse 1), rotate the camera
			if(m2Held && !m1Held){
				mRotationX += Input.GetAxis("Mouse X") * sensX * Time.deltaTime;
				mRotationY += Input.GetAxis("Mouse Y") * sensY * Time.deltaTime;
				// The accumulated pitch is clamped, not the per-frame delta, so the view stays
				// within minY..maxY.
				mRotationY = Mathf.Clamp(mRotationY, minY, maxY);
				// Pitch is negated so moving the mouse up tilts the view up. Roll is always zero.
				transform.localEulerAngles = new Vector3(-mRotationY, mRotationX, 0);
			}

			//Handle camera panning dependent on mouse 3, or mouse 1 and 2 together
			if(m3Held || (m1Held && m2Held)){
				float x = Input.GetAxis("Mouse X");
				float y = Input.GetAxis("Mouse Y");
				// Negated so the scene follows the drag. Holding both buttons pans only, because
				// rotation needs mouse 1 released.
				transform.Translate(-x * scrollSpeed * Time.deltaTime, -y * scrollSpeed * Time.deltaTime, 0.0f, Space.Self);
			}
		}
	}
}
