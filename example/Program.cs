// The start: this program plays the host's part (Unity's) for the game's scripts. It builds a level from a text map
// as a scene would hold it, sets the inspector's fields, runs frames and delivers the player's clicks and mouse,
// and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScene {
	//Rows farthest first: climb the wall from green, jump the gap from blue, reach the victory pad;
	//or turn on red, to the edge on the left or to the yellow pad and the hole on the right
	public const string DefaultMap = "_V/_#/__/_B/_#/_g/.r.yo./_S";
	/// <summary>
	/// A letter's index here picks its tag in PadTags, so the two must stay in step: "r" gives
	/// "red", "v" gives "victory".
	/// </summary>
	const string PadLetters = "rbgykpv";
	static readonly string[] PadTags = { "red", "blue", "green", "yellow", "grey", "pink", "victory" };

	public readonly RobotScript robot;
	public readonly HudScript hud;
	public readonly UIScript ui;
	public readonly CameraScript cameraScript;
	public readonly TutorialScript tutorial;
	public readonly SingleTutorialScript singleTutorial;
	public readonly Dictionary<string, GameObject> uiObjects = new Dictionary<string, GameObject>();
	readonly Dictionary<string, MonoBehaviour> scripts = new Dictionary<string, MonoBehaviour>();
	readonly List<GameObject> models = new List<GameObject>();

	public GameScene(string map){
		// Cleared before anything is made, since one test run builds many scenes one after
		// another.
		Engine.Clear();
		// A fixed step: at 1/60 s a frame, a turnSpeed of 180 turns 3 degrees a frame.
		Time.deltaTime = 1f / 60;
		Vector3 start = Vector3.zero;
		string[] rows = map.Split('/');
		for(int row = 0; row < rows.Length; row++){
			// Rows run farthest first, so row 0 gets the largest z.
			int z = rows.Length - 1 - row;
			for(int x = 0; x < rows[row].Length; x++){
				char tile = rows[row][x];
				int pad = PadLetters.IndexOf(char.ToLowerInvariant(tile));
				if(tile == 'o'){
					// A hole is a trigger, not ground, with a block 3 below for a robot that falls
					// through.
					Box("hole", x, 0, z).isTrigger = true;
					Box("block", x, -3, z);
				}
				else if(pad >= 0){
					// A lower-case letter is a pad at floor level; a capital is a floor block with
					// the pad raised on it, at y 1.
					Box(char.IsLower(tile) ? PadTags[pad] : "block", x, 0, z);
					if(char.IsUpper(tile)){
						Box(PadTags[pad], x, 1, z);
					}
				}
				else if(tile == '.' || tile == 'S' || tile == '#'){
					Box("block", x, 0, z);
					if(tile == '#'){
						Box("block", x, 1, z);
					}
					if(tile == 'S'){
						// 1.25 above the tile, so the feet trigger, 0.75 lower, sits at y 0.5.
						start = new Vector3(x, 1.25f, z);
					}
				}
				else if(tile != '_'){
					// Any character but '_' and the ones above stops the build; Main reports it
					// and exits with code 2.
					throw new ArgumentException("Unknown tile '" + tile + "' in map " + map);
				}
			}
		}

		//The robot, with a trigger ahead at its own height to meet walls, and one at its feet on the tile beneath
		GameObject robotObject = new GameObject("robot");
		robotObject.transform.position = start;
		BoxCollider front = robotObject.AddComponent<BoxCollider>();
		front.isTrigger = true;
		front.center = new Vector3(0, 0, 0.6f);
		front.size = new Vector3(0.4f, 0.4f, 0.4f);
		robot = Add<RobotScript>(robotObject);
		robot.turnSpeed = 180;
		robot.levelNumber = "2";
		// Every GameObject field of the robot becomes a model under it, and only normalRobo starts
		// shown.
		models.AddRange(Wire(robot, robotObject.transform, ""));
		foreach(GameObject model in models){
			model.SetActive(model == robot.normalRobo);
		}
		// The loop above has already hidden the splash; out of models it is never reported as the
		// robot's model, and off the robot it no longer moves with it.
		models.Remove(robot.victorySplash);
		robot.victorySplash.transform.parent = null;
		uiObjects["victorySplash"] = robot.victorySplash;

		GameObject hitboxObject = new GameObject("padHitbox");
		hitboxObject.transform.parent = robotObject.transform;
		hitboxObject.transform.localPosition = new Vector3(0, -0.75f, 0);
		BoxCollider feet = hitboxObject.AddComponent<BoxCollider>();
		feet.isTrigger = true;
		feet.size = new Vector3(0.2f, 0.2f, 0.2f);
		Add<PadHitboxScript>(hitboxObject).roboRef = robot;

		hud = Add<HudScript>(new GameObject("hud"));
		// Describe reads a Text on each of these, so every HUD field needs one.
		foreach(GameObject text in Wire(hud, null, "")){
			text.AddComponent<Text>();
		}
		robot.hudRef = hud;

		ui = Add<UIScript>(new GameObject("ui"));
		ui.roboRef = robot;
		Remember(Wire(ui, null, ""));
		// Wire gave the brain button this Animator; Describe reads its "BrainClicked".
		ui.buttonAnim = ui.brainButton.GetComponent<Animator>();
		ui.resetButton.AddComponent<Button>();
		GameObject[] colourButtons = { ui.redButton, ui.blueButton, ui.greenButton, ui.yellowButton, ui.greyButton, ui.pinkButton };
		for(int i = 0; i < colourButtons.Length; i++){
			// Six distinct places, x from -250 to 250 in steps of 100, so the button the radial
			// menu moves to can be told apart.
			colourButtons[i].transform.localPosition = new Vector3(-250 + 100 * i, -200, 0);
		}

		cameraScript = Add<CameraScript>(new GameObject("camera"));
		cameraScript.transform.position = new Vector3(2, 6, -5);
		cameraScript.sensX = cameraScript.sensY = 100;
		cameraScript.minY = -80;
		cameraScript.maxY = 80;
		cameraScript.scrollSpeed = 5;
		cameraScript.roboRef = robot;

		tutorial = Add<TutorialScript>(new GameObject("tutorial"));
		tutorial.uiRef = ui;
		Remember(Wire(tutorial, null, ""));
		singleTutorial = Add<SingleTutorialScript>(new GameObject("singleTutorial"));
		singleTutorial.uiRef = ui;
		// The prefix keeps these names apart from TutorialScript's same-named fields; uiObjects is
		// keyed by name, and a repeat would replace the earlier object.
		Remember(Wire(singleTutorial, null, "single:"));
	}

	Collider Box(string tag, int x, int y, int z){
		GameObject tile = new GameObject(tag + " " + x + "," + y + "," + z);
		tile.tag = tag;
		tile.transform.position = new Vector3(x, y, z);
		return tile.AddComponent<BoxCollider>();
	}

	T Add<T>(GameObject gameObject) where T : MonoBehaviour, new(){
		T script = gameObject.AddComponent<T>();
		// Set and Click look scripts up by this type name; a second script of one type would
		// replace the first.
		scripts[typeof(T).Name] = script;
		return script;
	}

	//Makes an object, with an Animator, for each of the script's GameObject fields, as the scene's inspector wires them
	static List<GameObject> Wire(MonoBehaviour script, Transform parent, string prefix){
		List<GameObject> wired = new List<GameObject>();
		// Only public fields are seen. Each object gets an Animator, since Describe reads "open"
		// on every remembered object.
		foreach(FieldInfo field in script.GetType().GetFields()){
			if(field.FieldType == typeof(GameObject)){
				GameObject gameObject = new GameObject(prefix + field.Name);
				gameObject.transform.parent = parent;
				gameObject.AddComponent<Animator>();
				field.SetValue(script, gameObject);
				wired.Add(gameObject);
			}
		}
		return wired;
	}

	void Remember(List<GameObject> wired){
		foreach(GameObject gameObject in wired){
			uiObjects[gameObject.name] = gameObject;
		}
	}

	//Script.field=value: a public field's value, as the scene saved it
	public void Set(string setting){
		// Split at the first '=' only, so a value may itself hold '='.
		string[] parts = setting.Split('=', 2);
		MonoBehaviour script = Script(parts[0], out string name);
		FieldInfo field = script.GetType().GetField(name);
		// A missing '=' or field is an ArgumentException; a value that can't be read as the
		// field's type fails in Convert.ChangeType.
		if(field == null || parts.Length < 2){
			throw new ArgumentException("No setting " + setting);
		}
		// Invariant culture, so "0.5" reads the same on any machine.
		field.SetValue(script, Convert.ChangeType(parts[1], field.FieldType, CultureInfo.InvariantCulture));
	}

	//Script.Method: a click on the UI button wired to that public handler
	public void Click(string handler){
		MonoBehaviour script = Script(handler, out string name);
		// Only a public method taking no arguments can be clicked.
		MethodInfo method = script.GetType().GetMethod(name, Type.EmptyTypes);
		if(method == null){
			throw new ArgumentException("No handler " + handler);
		}
		method.Invoke(script, null);
	}

	MonoBehaviour Script(string qualifiedName, out string member){
		// The script's type name comes before the first '.', the member name is all after it.
		string[] parts = qualifiedName.Split('.', 2);
		if(parts.Length < 2 || !scripts.TryGetValue(parts[0], out MonoBehaviour script)){
			throw new ArgumentException("No script for " + qualifiedName);
		}
		member = parts[1];
		return script;
	}

	//Runs frames until the game asks for another scene
	public void Frames(int count){
		// Ends early once a scene is requested, so no frame runs past a load.
		for(int i = 0; i < count && SceneManager.requestedScene == null; i++){
			Engine.Frame();
		}
	}

	//Mouse buttons held (their numbers, or - for none) and the mouse axes, for the frames that follow
	public static void Mouse(string buttons, float x, float y, float scroll){
		// A button is held when its digit is in the string: "12" holds 1 and 2, "-" none. Input is
		// static, so this stays set for later frames and scenes until changed.
		for(int button = 0; button < Input.mouseButtons.Length; button++){
			Input.mouseButtons[button] = buttons.Contains(button.ToString());
		}
		Input.axes["Mouse X"] = x;
		Input.axes["Mouse Y"] = y;
		Input.axes["Mouse ScrollWheel"] = scroll;
	}

	//One line of the player's input: a number of frames, a mouse line or a click
	public void Play(string line){
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A whole number runs that many frames; a mouse line needs exactly five words; anything
		// else is taken as a click, so a bad mouse line is reported as having no script.
		if(int.TryParse(line, out int frames)){
			Frames(frames);
		}
		else if(words.Length == 5 && words[0] == "mouse"){
			Mouse(words[1], Number(words[2]), Number(words[3]), Number(words[4]));
		}
		else{
			Click(line);
		}
	}

	static float Number(string word){
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	//What a player would see
	public string Describe(){
		string model = models.Find(m => m.activeInHierarchy)?.name ?? "none";
		string text = string.Format(CultureInfo.InvariantCulture, "robot {0} facing {1:0.#} state \"{2}\" model {3}\n",
			robot.transform.position, robot.transform.eulerAngles.y, robot.robotState, model);
		foreach(GameObject hudText in new[] { hud.redText, hud.blueText, hud.greenText, hud.yellowText, hud.greyText, hud.pinkText }){
			if(hudText.GetComponent<Text>().text != string.Empty){
				text += "hud " + hudText.name.Replace("Text", "") + ": " + hudText.GetComponent<Text>().text + "\n";
			}
		}
		string shown = "", open = ui.buttonAnim.GetBool("BrainClicked") ? " brain" : "";
		foreach(GameObject uiObject in uiObjects.Values){
			shown += uiObject.activeInHierarchy ? " " + uiObject.name : "";
			open += uiObject.GetComponent<Animator>().GetBool("open") ? " " + uiObject.name : "";
		}
		return text + "shown:" + shown + "\nopen:" + open + "\ncamera " + cameraScript.transform.position + " angles " + cameraScript.transform.eulerAngles;
	}
}

public static class Program {
	public static void Main(string[] args){
		string map = GameScene.DefaultMap;
		foreach(string arg in args){
			// The map must be known before the scene is built; every other argument is a setting,
			// applied after building and before the first frame.
			if(arg.StartsWith("map=")){
				map = arg.Substring(4);
			}
		}
		try{
			GameScene scene = new GameScene(map);
			foreach(string arg in args){
				if(!arg.StartsWith("map=")){
					scene.Set(arg);
				}
			}
			scene.Frames(1); //Start runs before a player can click
			Console.WriteLine(scene.Describe());
			string line;
			while(SceneManager.requestedScene == null && (line = Console.ReadLine()) != null){
				try{
					scene.Play(line.Trim());
					Console.WriteLine(scene.Describe());
				}
				catch(Exception e) when(e is ArgumentException || e is FormatException){
					Console.WriteLine(e.Message);
				}
			}
			if(SceneManager.requestedScene != null){
				Console.WriteLine("Loading scene " + SceneManager.requestedScene);
			}
		}
		catch(Exception e) when(e is ArgumentException || e is FormatException){
			// A bad map or setting stops everything before play, with exit code 2.
			Console.Error.WriteLine(e.Message);
			Environment.Exit(2);
		}
	}
}
