using System.Collections; //Needed for coroutines
using System.Collections.Generic; //Needed for generic lists / arrays
using UnityEngine; //Needed for Unity-specific commands

/// <summary>
/// Pad trigger for the robot. It settles RobotScript's "waiting for pad script" state on the next
/// Update.
/// </summary>
public class PadHitboxScript : MonoBehaviour {

	public RobotScript roboRef; //Reference to robot

	bool padHit; //Bool to keep track of hit-state

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		//If the robot is waiting on the pad check, resolve it
		if(roboRef.robotState == "waiting for pad script"){
			HasPadBeenHit();
		}
	}

	//Called when an object enters pad trigger
	public void OnTriggerEnter(Collider col){

		//If something other than a wall is detected
		if(!col.CompareTag("block")){
			// A pad met mid-jump is not counted as a hit.
			if(roboRef.robotState != "jumping"){
				padHit = true;
			}

			//Bail out the robot
			if(roboRef.robotState == "stuck"){
				// Entering any non-block collider frees a stuck robot.
				roboRef.robotState = "awaiting action";
				print("BAILING YOUR SORRY ASS OUT");
			}
		}

		//Bail out of hole state
		if(roboRef.robotState == "fallen through hole" && col.CompareTag("block")){
			// Meeting a block while in the hole state returns the robot to ball mode.
			roboRef.robotState = "ball mode awaiting action";
		}

		//Detect robot entering a pad but not jumping
		if(roboRef.robotState != "jumping"){
			print("Hit a " + col.tag + " pad!");

			//Determine colour of pad to execute proper action list
			if(col.CompareTag("red")){
				// Tags map one-to-one onto PerformActions names. Other tags do nothing.
				roboRef.PerformActions("red");
			}
			else if(col.CompareTag("blue")){
				roboRef.PerformActions("blue");
			}
			else if(col.CompareTag("yellow")){
				roboRef.PerformActions("yellow");
			}
			else if(col.CompareTag("grey")){
				roboRef.PerformActions("grey");
			}
			else if(col.CompareTag("pink")){
				roboRef.PerformActions("pink");
			}
			else if(col.CompareTag("green")){
				roboRef.PerformActions("green");
			}
			else if(col.CompareTag("hole")){
				roboRef.PerformActions("hole");
			}
			else if(col.CompareTag("victory")){
				roboRef.PerformActions("victory");
			}
		}
	}
	
	//Methods to check if robot has moved away from pad yet (or detected a pad in the first place)
	public void HasPadBeenHit(){
		if(padHit){
			// Cleared so one hit releases the robot only once. Without a hit, "normal" lets
			// RobotScript move forward again.
			padHit = false;
			
			//Set robot flags to show that it can continue execution
			roboRef.robotState = "awaiting action";
		}
		else{
			//Set robot to normal state of checking for pad triggers
			roboRef.robotState = "normal";
		}
	}
}
