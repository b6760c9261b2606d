using System.Collections; //Needed for coroutines
using System.Collections.Generic; //Needed for generic lists / arrays
using UnityEngine; //Needed for Unity-specific commands
using UnityEngine.UI; //Needed for UI components
using UnityEngine.SceneManagement; //Needed for loading / unloading scenes

/// <summary>
/// Three-page tutorial. Each forward click hides one more page, and the third also shows the UI.
/// </summary>
public class TutorialScript : MonoBehaviour {

	//Tutorial screen variables
	public GameObject tutScreen1;
	public GameObject tutScreen2;
	public GameObject tutScreen3;
	public GameObject forwardButton;
	public UIScript uiRef;

	int gameState;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	//Handle click of forward button
	public void forwardClick(){
		gameState++;
		// Using >= keeps earlier pages hidden on later clicks.
		if(gameState >= 1){
			tutScreen1.SetActive(false);
		}
		if(gameState >= 2){
			tutScreen2.SetActive(false);
		}
		if(gameState >= 3){
			tutScreen3.SetActive(false);
			forwardButton.SetActive(false);
			uiRef.makeUiVisible();
		}
	}
}
