using System.Collections; //Needed for coroutines
using System.Collections.Generic; //Needed for generic lists / arrays
using UnityEngine; //Needed for Unity-specific commands
using UnityEngine.UI; //Needed for UI elements

/// <summary>
/// One-page tutorial. A forward click hides the page and shows the game UI.
/// </summary>
public class SingleTutorialScript : MonoBehaviour {

	//Tutorial screen variables
	public GameObject tutScreen1;
	public GameObject forwardButton;
	public UIScript uiRef;

	//Dal icon for making visible
	public GameObject dalIcon;

	int gameState;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	//Handle click of forward button
	public void forwardClick(){
		//Increment gamestate
		gameState++;

		//Make first screen invisible
		if(gameState >= 1){
			tutScreen1.SetActive(false);
			// The button is hidden here, so the button only triggers this once. dalIcon may be
			// unset.
			forwardButton.SetActive(false);
			uiRef.makeUiVisible();

			//Move Dal so he's in book again
			if(dalIcon != null)
				dalIcon.transform.Translate(-0.7f, 0.65f, 0, Space.Self);
		}
	}
}
