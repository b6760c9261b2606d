using System.Collections; //Needed for coroutines
using System.Collections.Generic; //Needed for generic lists / arrays
using UnityEngine; //Needed for Unity-specific commands
using UnityEngine.UI; //Needed for UI elements (text)

/// <summary>
/// Shows the action sequence set for each pad colour. Each list is toggled by the same calls as the
/// matching ArrayList in RobotScript, so the two must change together.
/// </summary>
public class HudScript : MonoBehaviour {

	//Text GameObject variables to hold text elements from editor
	public GameObject redText;
	public GameObject blueText;
	public GameObject greenText;
	public GameObject greyText;
	public GameObject yellowText;
	public GameObject pinkText;

	//Strings to hold text for each colour
	List<string> redList;
	List<string> blueList;
	List<string> greenList;
	List<string> yellowList;
	List<string> pinkList;
	List<string> greyList;

	// Use this for initialization
	void Start () {
		//Instantiate action lists
		redList = new List<string>();
		blueList = new List<string>();
		greenList = new List<string>();
		yellowList = new List<string>();
		pinkList = new List<string>();
		greyList = new List<string>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	//Clears all lists and TextBoxes
	public void Reset(){
		// Start must have run first, or these lists are still null.
		redList.Clear();
		greenList.Clear();
		yellowList.Clear();
		greyList.Clear();
		pinkList.Clear();
		blueList.Clear();

		//Remove text

		redText.GetComponent<Text>().text = string.Empty;
		blueText.GetComponent<Text>().text = string.Empty;
		greenText.GetComponent<Text>().text = string.Empty;
		yellowText.GetComponent<Text>().text = string.Empty;
		greyText.GetComponent<Text>().text = string.Empty;
		pinkText.GetComponent<Text>().text = string.Empty;

	}

	//Called by the robot script when toggling an action on a pad (updates TextBoxes)
	public void UpdateText(string action, string colour){
		//If a red action was toggled
		if(colour == "red"){
			//Remove all text
			redText.GetComponent<Text>().text = string.Empty;

			//If the action is already there, remove it, otherwise add it
			if(redList.Contains(action)){
				// An action appears at most once per colour. Toggling it again removes it, and
				// adding it back puts it at the end.
				redList.Remove(action);
			}
			else{
				redList.Add(action);
			}
		
			//Compose flat text string
			foreach(var item in redList){
				// The text is rebuilt from the whole list each call, in insertion order. Every
				// item, the last included, is followed by a separator.
				redText.GetComponent<Text>().text += item + " >  ";
			}
		}
		//If a blue action was toggled
		else if(colour == "blue"){
			//Remove all text
			blueText.GetComponent<Text>().text = string.Empty;

			//If the action is already there, remove it, otherwise add it
			if(blueList.Contains(action)){
				// The colour must match exactly, case included. Any other colour string changes
				// nothing.
				blueList.Remove(action);
			}
			else{
				blueList.Add(action);
			}
		
			//Compose flat text string
			foreach(var item in blueList){
				blueText.GetComponent<Text>().text += item + " > ";
			}
		}
		//If a yellow action was toggled
		else if(colour == "yellow"){
			//Remove all text
			yellowText.GetComponent<Text>().text = string.Empty;

			//If the action is already there, remove it, otherwise add it
			if(yellowList.Contains(action)){
				yellowList.Remove(action);
			}
			else{
				yellowList.Add(action);
			}
		
			//Compose flat text string
			foreach(var item in yellowList){
				yellowText.GetComponent<Text>().text += item + " > ";
			}
		}
		//If a green action was toggled
		else if(colour == "green"){
			//Remove all text
			greenText.GetComponent<Text>().text = string.Empty;

			//If the action is already there, remove it, otherwise add it
			if(greenList.Contains(action)){
				greenList.Remove(action);
			}
			else{
				greenList.Add(action);
			}
		
			//Compose flat text string
			foreach(var item in greenList){
				greenText.GetComponent<Text>().text += item + " > ";
			}
		}
		//If a grey action was toggled
		else if(colour == "grey"){
			//Remove all text
			greyText.GetComponent<Text>().text = string.Empty;

			//If the action is already there, remove it, otherwise add it
			if(greyList.Contains(action)){
				greyList.Remove(action);
			}
			else{
				greyList.Add(action);
			}
		
			//Compose flat text string
			foreach(var item in greyList){
				greyText.GetComponent<Text>().text += item + " > ";
			}
		}
		//If a pink action was toggled
		else if(colour == "pink"){
			//Remove all text
			pinkText.GetComponent<Text>().text = string.Empty;

			//If the action is already there, remove it, otherwise add it
			if(pinkList.Contains(action)){
				pinkList.Remove(action);
			}
			else{
				pinkList.Add(action);
			}
		
			//Compose flat text string
			foreach(var item in pinkList){
				pinkText.GetComponent<Text>().text += item + " > ";
			}
		}
	}
}
