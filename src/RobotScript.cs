using System.Collections; //Needed for coroutines
using System.Collections.Generic; //Needed for generic lists / arrays
using UnityEngine; //Needed for Unity-specific commands
using UnityEngine.SceneManagement; //Needed for changing scene

/// <summary>
/// A state machine keyed on the string in robotState. PadHitboxScript reads and writes the same
/// strings, so a renamed state must change everywhere. Pad actions are queued in actionQueue and
/// run one at a time.
/// </summary>
public class RobotScript : MonoBehaviour {

	//Store starting position for reset
	Vector3 startPosition;
	public string levelNumber;

	//Board / run flags
	public bool blockInFront; //Is a block directly in front of the robot?
	public bool gameRunning; //Is the player in the middle of programming / observing a run?
	public float moveSpeed; //How fast is the robot currently moving?
	
	//Variables to control level completion transition after winning
	public int victoryTimer = 0;
	public bool mainMenu;
	[Range(0.0f, 0.1f)]
	public float groundRayRatio; //Ratio of long to short side of ground ray cast

	
	//Final victory splash screen variables
	public bool finalVictoryScreen = false;
	
	//Variables to control motion
	float moveTimer;
	float moveCount;

	//Robot variables to control appearance, colour, etc.
	public GameObject victorySplash; //Splash for victory screen
	public GameObject normalRobo; //Standing-still robot
	public GameObject grabLedgeRobo; //Robot grabbing ledge for climb
	public GameObject startClimbingRobo; //First animation for climbing
	public GameObject jumpingRobo; //Robot jump aniamtion
	public GameObject curlingRobo; //In-between animation for curling
	public GameObject unCurlingRobo; //In-between animation for uncurling
	public GameObject rollingRobo; //Robot ball
	public GameObject endClimbingRobo; //Second animation for climbing

	public HudScript hudRef; //Reference to HUD controller

	//Variables to store location, direction, etc.
	Vector3 currPosition;
	Vector3 rotationTarget;
	Vector3 currentAngle;
	Quaternion startRotation;

	//Arrays to hold user's code for each colour
	public ArrayList redActions;
	public ArrayList blueActions;
	public ArrayList greenActions;
	public ArrayList yellowActions;
	public ArrayList pinkActions;
	public ArrayList greyActions;
	public ArrayList actionQueue;
	/// <summary>
	/// Starting true means the first pass only enters "waiting one frame" and the next pass runs
	/// the action, so each action costs one extra frame.
	/// </summary>
	bool actionFrameDelay = true; //Bool to add a buffer frame between queued actions

	//Additional info
	public float turnSpeed = 2.0f;
	public bool isOnPlatform = true; //Is the robot touching a platform
	public string robotState = string.Empty; //What state is the robot in (moving, curling, jumping, etc.)

	// Use this for initialization
	void Start () {

		//Don't display victory screen if in basic level
		if(finalVictoryScreen){
			victorySplash.SetActive(true);
		}
		else{
			victorySplash.SetActive(false);
		}
		
		currPosition = transform.position; //Initialize position
		transform.position = currPosition; //Update position

		//Initialize all action lists
		redActions = new ArrayList();
		blueActions = new ArrayList();
		greenActions = new ArrayList();
		greyActions = new ArrayList();
		yellowActions = new ArrayList();
		pinkActions = new ArrayList();
		actionQueue = new ArrayList();

		//Store for reset
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	// Update is called once per frame
	void Update () {

		//If we're on the main menu, automatically execute a simple action queue
		if(mainMenu && !gameRunning){
			// BeginRun sets gameRunning first, so this demo queue is filled only once. The strings
			// must match the queue tests, trailing space included.
			BeginRun();
			redActions.Add("Left ");
			blueActions.Add("Left ");
			greenActions.Add("Left ");
			pinkActions.Add("Left ");
		}

		
		//If the robot isn't doing anything and has no more actions in the queue, make it wait one frame
		if(actionQueue.Count == 0 && robotState == "awaiting action"){
			// With the queue empty, a blocked robot becomes stuck. Otherwise PadHitboxScript
			// decides between continuing and "normal".
			if(blockInFront){
				robotState = "stuck";
				print("Oh shit I'm stuck");
			}
			else{
				robotState = "waiting for pad script"; //Set state to wait a frame, then when robot is no longer hitting pad, allow another frame (to get into position) then go back to normal
			}
		}

		//If the robot is in ball mode and has no actions, keep rolling unless it's stuck
		if(actionQueue.Count == 0 && robotState == "ball mode awaiting action"){
			if(blockInFront){
				robotState = "stuck";
			}
			else{
				robotState = "ball mode"; 
			}
		}

		//Cast ray beneath robot to determine if it's still on a surface
		Vector3 down = transform.TransformDirection(Vector3.down);
		// For example, localScale.y 1 and groundRayRatio 0.1 give 1.5 * 1 * 1.1 = 1.65 units.
		float rayLength = 1.5f * transform.localScale.y * (1 + groundRayRatio);
		// Once in "oh shit", a ground hit no longer counts, so a falling robot keeps falling. The
		// two hole states keep the last value so the hole sinking below drives motion.
		if (Physics.Raycast(transform.position, down, rayLength) && robotState != "oh shit"){
			isOnPlatform = true;
		}
		else if(robotState != "fallen through hole" && robotState != "falling"){
			isOnPlatform = false;
		}

		//If the robot is off a platform, make it fall
		if(!isOnPlatform){
			// Spinning is skipped while the ball model is shown.
			robotState = "oh shit";
			transform.Translate(Vector3.down * 3 * Time.deltaTime, Space.World);

			//Start spinning
			if(!rollingRobo.activeInHierarchy)
				transform.Rotate(Vector3.right * 5, Space.Self);
		}

		//Stops motion once robot has reached its destination
		if(moveCount == moveTimer && robotState == "moving"){
			// A step ends after moveTimer frames. Both counters hold whole counts, so the equality
			// holds. Moving returns to standing wait, rolling to ball wait.
			StopCoroutine(MovingLoop(40));
			robotState = "awaiting action";
		}
		if(moveCount == moveTimer && robotState == "rolling"){
			StopCoroutine(MovingLoop(40));
			robotState = "ball mode awaiting action";
		}

		//If jumping, end animation once played
		if(robotState == "jumping"){

			//If animation is over
			if(jumpingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !jumpingRobo.GetComponent<Animator>().IsInTransition(0)){
				// Each animation stage waits for normalizedTime 1 with no transition running
				// before swapping models.
				jumpingRobo.SetActive(false);
				normalRobo.SetActive(true);
				// A jump lands 2 units ahead. A climb ends 1 unit forward and 1 up.
				transform.Translate(Vector3.forward * 2);
				robotState = "awaiting action";
			}
		}

		//If grabbing ledge, check for completion
		if(robotState == "grab ledge"){

			//If animation is over
			if(grabLedgeRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !grabLedgeRobo.GetComponent<Animator>().IsInTransition(0)){
				grabLedgeRobo.GetComponent<Animator>().SetBool("active", false);
				grabLedgeRobo.SetActive(false);
				startClimbingRobo.SetActive(true);
				startClimbingRobo.GetComponent<Animator>().SetBool("active", true);
				startClimbingRobo.GetComponent<Animator>().Play("Climb Mid", 0, 0);
				robotState = "begin climb";
			} 
		}
		
		//If starting to climb, check for completion
		if(robotState == "begin climb"){

			//If animation is over
			if(startClimbingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !startClimbingRobo.GetComponent<Animator>().IsInTransition(0)){
				startClimbingRobo.SetActive(false);
				endClimbingRobo.SetActive(true);
				endClimbingRobo.GetComponent<Animator>().SetBool("active", true);
				endClimbingRobo.GetComponent<Animator>().Play("Climb End", 0, 0);
				robotState = "finish climb";
			}
		}

		//If finishing climb, check for completion
		if(robotState == "finish climb"){

			//If animation is over, translate robot up and forward
			if(endClimbingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !endClimbingRobo.GetComponent<Animator>().IsInTransition(0)){
				transform.Translate(Vector3.forward);
				transform.Translate(Vector3.up);
				endClimbingRobo.GetComponent<Animator>().SetBool("active", false);
				endClimbingRobo.SetActive(false);
				normalRobo.SetActive(true);
				robotState = "awaiting action";
			} 
		}

		//If curling into a ball, check for completion
		if(robotState == "curling"){

			//If the animation is over, switch to ball mode and active ball robot model
			if(curlingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !curlingRobo.GetComponent<Animator>().IsInTransition(0)){
				curlingRobo.SetActive(false);
				rollingRobo.SetActive(true);
				robotState = "ball mode awaiting action";
			}
		}

		//If uncurling, kick of animation
		if(robotState == "uncurl"){
			// A one-frame state that swaps models, then waits in "uncurled".
			rollingRobo.SetActive(false);
			unCurlingRobo.SetActive(true);
			unCurlingRobo.GetComponent<Animator>().SetBool("uncurl", true);
			robotState = "uncurled";
		}

		//If uncurled, check for completion
		if(robotState == "uncurled"){

			//If the animation is over, switch back to standing position
			if(unCurlingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !unCurlingRobo.GetComponent<Animator>().IsInTransition(0)){
				unCurlingRobo.SetActive(false);
				normalRobo.SetActive(true);
				unCurlingRobo.GetComponent<Animator>().SetBool("uncurl", false);
				robotState = "awaiting action";
			} 
		}

		//If there's an action queued, execute it (actions only performed in normal / waiting modes
		if((actionQueue.Count > 0 && robotState == "awaiting action") || robotState == "waiting one frame"){

			//First JUST wait a frame
			if(!actionFrameDelay){
					// Reached on the pass after the delay frame. Each action method sets a new
					// state, which ends the wait.
					print("Performing a " + actionQueue[0].ToString() + "command!");

					//Check to see what the action was, and execute it
					if(actionQueue[0].ToString() == "Climb "){
						Climb();
					}
					else if(actionQueue[0].ToString() == "Jump "){
						Jump();
					}
					else if(actionQueue[0].ToString() == "Curl "){
						Curl();
					}
					else if(actionQueue[0].ToString() == "Uncurl "){
						Uncurl();
					}
					else if(actionQueue[0].ToString() == "Left "){
						TurnLeft();
					}
					else if(actionQueue[0].ToString() == "Right "){
						TurnRight();
					}

					//Remove the performed action from the queue
					actionQueue.Remove(actionQueue[0]);
					actionFrameDelay = true;
				}
				else{
					actionFrameDelay = false;
					robotState = "waiting one frame";
				print("Waiting a frame");
				}
		}

		//Only varying action is uncurl in ball mode; same otherwise
		//Also, can't climb or jump in ball mode so those are excluded
		if((actionQueue.Count > 0 && robotState == "ball mode") || (actionQueue.Count > 0 && robotState == "ball mode awaiting action")){
			// In ball mode actions run without the delay frame. Climb, Jump and Curl are dropped
			// without running.
			if(actionQueue[0].ToString() == "Uncurl "){
				Uncurl();
			}
			else if(actionQueue[0].ToString() == "Left "){
				TurnLeft();
			}
			else if(actionQueue[0].ToString() == "Right "){
				TurnRight();
			}
			actionQueue.Remove(actionQueue[0]);
		}

		//Sink the robot while it's falling through a hole
		if(robotState == "falling" || robotState == "fallen through hole"){
			transform.Translate(Vector3.down * Time.deltaTime * 2.5f);
		}
		
		//Automatically move the robot forward if it isn't doing anything
		if(gameRunning && robotState == "normal" && actionQueue.Count == 0){
			print("Action queue = " + actionQueue.Count);
			// 40 frames at 0.025 units per frame gives one unit per step.
			MoveForward(40);
		}

		//Keep robot in ball mode if and only if it's in ball mode
		if(gameRunning && robotState == "ball mode"){
			// Ball mode rolls another step whenever the state returns to "ball mode".
			MoveForward(40);
		}

		//Moving left / right if executing those actions
		if(robotState == "turning left"){
			if(currentAngle.y > rotationTarget.y)
			{
				// currentAngle is kept here rather than re-read from the transform, so a target
				// outside 0..360 (0 - 90 = -90) is still reached by plain comparison.
				currentAngle.y = Mathf.MoveTowardsAngle (currentAngle.y, rotationTarget.y, turnSpeed * Time.deltaTime);
				transform.eulerAngles = currentAngle;
			}
			else{
				//Make sure we're still in ball mode
				if(rollingRobo.activeInHierarchy){
					// Returns to ball or standing wait according to which model is active.
					robotState = "ball mode awaiting action";
				}
				else{
					robotState = "awaiting action";
				}
			}
		}
		if(robotState == "turning right"){
			if(currentAngle.y < rotationTarget.y)
			{
				currentAngle.y = Mathf.MoveTowardsAngle (currentAngle.y, rotationTarget.y, turnSpeed * Time.deltaTime);
				transform.eulerAngles = currentAngle;
			}
			else{
				if(rollingRobo.activeInHierarchy){
					robotState = "ball mode awaiting action";
				}
				else{
					robotState = "awaiting action";
				}
			}
		}
		
		//Handle victory mode
		if(robotState == "victory" || (victorySplash.activeInHierarchy && !finalVictoryScreen)){
			// The splash check keeps counting after the state changes. At 100 frames it loads
			// "Level" + levelNumber, e.g. "3" gives "Level3". With finalVictoryScreen the splash
			// alone never starts this.
			victorySplash.SetActive(true);
			if(victoryTimer < 100){
				victoryTimer++;
			}
			else{
				SceneManager.LoadScene("Level" + levelNumber);
			}
		}
	}

	//Handle trigger of robot (used to check for blocks in front)
	public void OnTriggerEnter(Collider col){
		if(col.CompareTag("block")){
			// The robot's own trigger flags a block ahead. OnTriggerExit clears it.
			blockInFront = true;
		}
	}

	//Roboscript.Reset - Reset robot transform and state
	public void Reset(){
		StopCoroutine(MovingLoop(1));
		moveCount = 0;
		moveTimer = 0;
		transform.position = startPosition;
		transform.rotation = startRotation;
		// Matches no Update branch, so the robot idles until BeginRun sets "normal".
		robotState = "awaiting instruction";
		rollingRobo.SetActive(false);
		jumpingRobo.SetActive(false);
		normalRobo.SetActive(true);
		startClimbingRobo.SetActive(false);
		endClimbingRobo.SetActive(false);
		curlingRobo.SetActive(false);
		unCurlingRobo.SetActive(false);
		grabLedgeRobo.SetActive(false);
		actionQueue.Clear();
	}

	//Roboscript.BeginRun - Put robot in normal state and wait for proper behaviour cues
	public void BeginRun(){
		gameRunning = true;
		robotState = "normal";
	}

	//Roboscript.Uncurl - Uncurl the robot gracefully
	public void Uncurl(){
		//Only uncurl if curling into ball or rolling
		if(robotState == "rolling" || robotState == "ball mode" || robotState == "ball mode awaiting action"){
			robotState = "uncurl";
		}
		else{
			robotState = "awaiting action";
		}
	}
	
	//Robo.OnTriggerExit - Checks to see if the front ray is no longer triggered
	public void OnTriggerExit(Collider col){

		if(col.CompareTag("block")){
			blockInFront = false;
			//Also need to check for falling if this was caused by a hole
			if(robotState == "falling"){
				// Leaving a block while falling switches to the sinking hole state.
				robotState = "fallen through hole";
			}
		}
	}

	//Roboscript.AssignAction - Add action to queue for particular pad
	public void AssignAction(string action, string colour){
		//Checks /toggles individual actions depending on colour (only present once per action in list)
		if(colour == "red"){
			// The HUD is toggled alongside the list so both keep the same membership.
			hudRef.UpdateText(action, colour);
			if(!redActions.Contains(action)){
				redActions.Add(action);
			}
			else{
				redActions.Remove(action);
			}
		}
		else if(colour == "blue"){
			hudRef.UpdateText(action, colour);

			//Only allow each action to be on list once
			if(!blueActions.Contains(action)){
				blueActions.Add(action);
			}
			else{
				blueActions.Remove(action);
			}
		}
		else if(colour == "yellow"){
			hudRef.UpdateText(action, colour);

			//Only allow each action to be on list once
			if(!yellowActions.Contains(action)){
				yellowActions.Add(action);
			}
			else{
				yellowActions.Remove(action);
			}
		}
		else if(colour == "green"){
			hudRef.UpdateText(action, colour);

			//Only allow each action to be on list once
			if(!greenActions.Contains(action)){
				greenActions.Add(action);
			}
			else{
				greenActions.Remove(action);
			}
		}
		else if(colour == "grey"){
			hudRef.UpdateText(action, colour);

			//Only allow each action to be on list once
			if(!greyActions.Contains(action)){
				greyActions.Add(action);
			}
			else{
				greyActions.Remove(action);
			}
		}
		else if(colour == "pink"){
			hudRef.UpdateText(action, colour);

			//Only allow each action to be on list once
			if(!pinkActions.Contains(action)){
				pinkActions.Add(action);
			}
			else{
				pinkActions.Remove(action);
			}
		}
	}

	//Roboscript.PerformActions - Execute particular action-list on specific colour pad
	public void PerformActions(string colour){

		//Sequentially add actions in colour queue to main queue for robot
		if(colour == "red"){
			foreach(string action in redActions){
				// Appended, so a second pad before the queue empties runs after the first. The
				// colour lists stay intact for later visits.
				actionQueue.Add(action);
			}
		}
		else if(colour == "blue"){
			foreach(string action in blueActions){
				actionQueue.Add(action);
			}
		}
		else if(colour == "yellow"){
			foreach(string action in yellowActions){
				actionQueue.Add(action);
			}
		}
		else if(colour == "green"){
			foreach(string action in greenActions){
				actionQueue.Add(action);
			}
		}
		else if(colour == "grey"){
			foreach(string action in greyActions){
				actionQueue.Add(action);
			}
		}
		else if(colour == "pink"){
			foreach(string action in pinkActions){
				actionQueue.Add(action);
			}
		}
		else if(colour == "hole"){
			// Holes only catch a rolled-up robot. A standing robot passes over.
			if(robotState == "ball mode" || robotState == "rolling" || robotState == "ball mode awaiting action"){
				FallThroughHole();
			}
		}
		else if(colour == "victory"){
			robotState = "victory";
		}
	}


	//Action Methods
	//-------------------------------

	//Roboscript.FallThroughHole - Sets state to holeFall
	public void FallThroughHole(){
		robotState = "falling";
	}

	//Roboscript.TurnLeft - Rotates the robot 90 degrees counter-clockwise
	public void TurnLeft(){

		//Start rotation
		robotState = "turning left";
		currentAngle = transform.eulerAngles;
		rotationTarget = new Vector3(currentAngle.x, currentAngle.y - 90, currentAngle.z);
	}

	//Roboscript.TurnRight - Rotates the robot 90 degrees clockwise
	public void TurnRight(){

		//Start rotation
		robotState = "turning right";
		currentAngle = transform.eulerAngles;
		rotationTarget = new Vector3(currentAngle.x, currentAngle.y + 90, currentAngle.z);
	}
	
	//Robot.Jump - If there's no block in front, jump forward; otherwise do nothing
	public void Jump(){

		//Skip the jump if a block is in front
		if(blockInFront){
			robotState = "awaiting action";
		}
		else
		{
			robotState = "jumping";
			normalRobo.SetActive(false);
			jumpingRobo.SetActive(true);
			jumpingRobo.GetComponent<Animator>().SetBool("active", true);
		}
	}
	
	//Roboscript.Climb - If there's a block in front, climb onto it; otherwise do nothing
	public void Climb(){

		if(blockInFront){
			robotState = "grab ledge";
			normalRobo.SetActive(false);
			grabLedgeRobo.SetActive(true);
			grabLedgeRobo.GetComponent<Animator>().SetBool("active", true);
			grabLedgeRobo.GetComponent<Animator>().Play("Climb Start", 0, 0);
		}
		else{
			//Skip if no block in front
			robotState = "awaiting action";
			print ("TRIED TO CLIMB BUT WHOOOPS");
		}
	}
	
	//Roboscript.Curl - Curl the robot into its rolling ball state
	public void Curl(){
		
		robotState = "curling";
		normalRobo.SetActive(false);
		curlingRobo.SetActive(true);
		curlingRobo.GetComponent<Animator>().SetBool("active", true);
	}
	
	//Robot.MoveForward - Propels the robot a given number of steps forward
	public void MoveForward(float distance){

		//Reset movement count
		moveCount = 0;
		// Set before starting, because the loop reads moveTimer, not its parameter.
		moveTimer = distance;

		//Begin movement
		StartCoroutine(MovingLoop(distance));

		if(robotState != "ball mode"){
			robotState = "moving";
		}
		else{
			robotState = "rolling";
		}
	}

	//Roboscript.MovingLoop - Coroutine loop to move the robot until it reaches a destination = distance away from origin
	IEnumerator MovingLoop(float distance){
		while(moveCount < moveTimer){
			// A fixed amount per frame, not time-scaled, so speed follows frame rate.
			transform.Translate(Vector3.forward * 0.025f);

			//Update position
			currPosition = transform.position;
			
			//Update move count
			moveCount++;
			yield return null;
		}
	}

	//RoboScript.menuStart - Load proper scene depending on game state
	public void menuStart(){
		if(!finalVictoryScreen){
			// Scenes by build index: 1 from a normal level, 0 from the final screen.
			SceneManager.LoadScene(1);
		}
		else{
			SceneManager.LoadScene(0);
		}
	}
}
