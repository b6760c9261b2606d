/*
 * Tests that drive the scene GameScene builds, as a player would. Each one makes a level from a
 * text map, applies inspector settings and runs one frame so Start has run. It then clicks
 * handlers by name and steps frames until a state shows up. Engine keeps objects, coroutines and
 * contacts in static lists that the GameScene constructor clears, so a new Scene call discards the
 * previous scene. Vectors are compared through ToString, which rounds each part to two decimals.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

//The engine stand-in holds one scene at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Each job through the scene that the start builds: clicks, settings and frames, as a player drives it
public class GameTests {

	/// <summary>
	/// Settings go in before the first frame so Start already sees them; a setting naming no script
	/// or field throws ArgumentException.
	/// </summary>
	internal static GameScene Scene(string map, params string[] settings){
		GameScene scene = new GameScene(map);
		foreach(string setting in settings){
			scene.Set(setting);
		}
		scene.Frames(1);
		return scene;
	}

	internal static void Click(GameScene scene, params string[] handlers){
		foreach(string handler in handlers){
			scene.Click(handler);
		}
	}

	/// <summary>
	/// Gives up after 3000 frames, which is 50 seconds at the 1/60 deltaTime. The final check is
	/// returned, so an unmet condition fails the assertion. Once a scene is requested, Frames runs
	/// nothing, so the loop only spins out its count.
	/// </summary>
	internal static bool RunUntil(GameScene scene, Func<bool> condition){
		for(int frame = 0; frame < 3000 && !condition(); frame++){
			scene.Frames(1);
		}
		return condition();
	}

	/// <summary>
	/// GetBool reads a flag that was never set as false, so an untouched button counts as closed.
	/// </summary>
	static bool Open(GameObject button){
		return button.GetComponent<Animator>().GetBool("open");
	}

	[Fact]
	public void ProgrammingAPadShowsItsActionsInTheHud(){
		GameScene scene = Scene(GameScene.DefaultMap);
		Click(scene, "UIScript.BrainOpen");
		Assert.True(Open(scene.ui.redButton) && Open(scene.ui.pinkButton) && !Open(scene.ui.climbButton));
		// Climb is clicked twice in this sequence, yet the expected lists hold only Left and Jump.
		Click(scene, "UIScript.RedButton", "UIScript.LeftButton", "UIScript.ClimbButton", "UIScript.JumpButton", "UIScript.ClimbButton");
		Assert.True(Open(scene.ui.climbButton) && Open(scene.ui.uncurlButton));
		Assert.Equal("Left  >  Jump  >  ", scene.hud.redText.GetComponent<Text>().text);
		Assert.Equal(new object[] { "Left ", "Jump " }, scene.robot.redActions.ToArray());
		Click(scene, "UIScript.BlueButton", "UIScript.CurlButton");
		Assert.Equal("Curl  > ", scene.hud.blueText.GetComponent<Text>().text);
		Assert.Equal(new object[] { "Curl " }, scene.robot.blueActions.ToArray());
		// GameScene puts colour button i at x = -250 + 100 * i, y = -200, so the radial menu
		// should move to blue's (-150, -200, 0).
		Assert.Equal(scene.ui.blueButton.transform.localPosition.ToString(), scene.ui.radialMenu.transform.localPosition.ToString());
		// Clicking the open colour again closes its action buttons.
		Click(scene, "UIScript.BlueButton");
		Assert.False(Open(scene.ui.climbButton));
	}

	[Fact]
	public void ARunWalksOntoAPadThatTurnsTheRobot(){
		GameScene scene = Scene(GameScene.DefaultMap);
		Click(scene, "UIScript.BrainOpen", "UIScript.RedButton", "UIScript.LeftButton", "UIScript.RightButton", "UIScript.StartButton");
		// In the default map S is at x 1 in the nearest row, so the start is (1, 1.25, 0). The red
		// tile is two rows up, at z = 7 - 1 - 5 = 1, which is where the left turn must begin.
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "turning left"));
		Assert.Equal(new Vector3(1, 1.25f, 1).ToString(), scene.robot.transform.position.ToString());
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "turning right"));
		// Wrap keeps angles in [0, 360), so a quarter turn left from 0 reads near 270.
		Assert.InRange(scene.robot.transform.eulerAngles.y, 269, 274);
		Assert.True(RunUntil(scene, () => scene.robot.transform.position.z > 1.5f));
		Assert.Equal(0, scene.robot.transform.eulerAngles.y);
	}

	[Fact]
	public void AWallClimbedFromAPadLeadsToTheVictoryPadAndTheNextLevel(){
		// Rows give S at z 0, green at z 1, a two-high wall at z 2 and a raised victory pad at z
		// 3. The setting is parsed by Convert.ChangeType into the field's type.
		GameScene scene = Scene("_V/_#/_g/_S", "RobotScript.levelNumber=5");
		Click(scene, "UIScript.BrainOpen", "UIScript.GreenButton", "UIScript.ClimbButton", "UIScript.StartButton");
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "victory"));
		// One tile above the start height: 1.25 + 1.
		Assert.Equal(2.25f, scene.robot.transform.position.y);
		Assert.True(RunUntil(scene, () => SceneManager.requestedScene != null));
		Assert.True(scene.robot.victorySplash.activeInHierarchy);
		Assert.Equal("Level5", SceneManager.requestedScene);
	}

	[Fact]
	public void AJumpCrossesAGap(){
		// S at z 0, blue at z 1, the gap at z 2 and a block at z 3 to land on.
		GameScene scene = Scene("./_/b/S");
		Click(scene, "UIScript.BrainOpen", "UIScript.BlueButton", "UIScript.JumpButton", "UIScript.StartButton");
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "jumping"));
		Assert.True(RunUntil(scene, () => scene.robot.robotState != "jumping"));
		Assert.Equal(new Vector3(0, 1.25f, 3).ToString(), scene.robot.transform.position.ToString());
		Assert.True(scene.robot.normalRobo.activeInHierarchy);
	}

	[Fact]
	public void ACurledRobotRollsIntoAHoleAndOnFromTheBlockBelow(){
		// The hole tile has a trigger at y 0 over a block at y -3. Standing 1.25 above that block
		// puts the robot at -1.75.
		GameScene scene = Scene("./o/y/S");
		Click(scene, "UIScript.BrainOpen", "UIScript.YellowButton", "UIScript.CurlButton", "UIScript.StartButton");
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "fallen through hole"));
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "rolling"));
		Assert.InRange(scene.robot.transform.position.y, -1.75f, -1.6f);
		Assert.True(scene.robot.rollingRobo.activeInHierarchy);
		float z = scene.robot.transform.position.z;
		scene.Frames(10);
		Assert.True(scene.robot.transform.position.z > z);
	}

	[Fact]
	public void WalkingOffAnEdgeFalls(){
		// A single tile, so the first step forward leaves the floor.
		GameScene scene = Scene("S");
		Click(scene, "UIScript.StartButton");
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "oh shit"));
		scene.Frames(30);
		Assert.True(scene.robot.transform.position.y < 0);
	}

	[Fact]
	public void ResetPutsTheRobotBackAtItsStart(){
		GameScene scene = Scene(GameScene.DefaultMap);
		Click(scene, "UIScript.BrainOpen", "UIScript.RedButton", "UIScript.LeftButton", "UIScript.StartButton");
		Assert.True(scene.ui.resetButton.activeInHierarchy && !scene.ui.startButton.activeInHierarchy);
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "oh shit"));
		Click(scene, "UIScript.Reset");
		scene.Frames(60);
		// This is the S tile of the default map, with the facing turned back to zero.
		Assert.Equal(new Vector3(1, 1.25f, 0).ToString(), scene.robot.transform.position.ToString());
		Assert.Equal(Vector3.zero.ToString(), scene.robot.transform.eulerAngles.ToString());
		Assert.True(scene.ui.startButton.activeInHierarchy && scene.ui.brainButton.activeInHierarchy && !scene.ui.resetButton.activeInHierarchy);
	}

	[Fact]
	public void TheBrainOpensDuringARunOnlyInARealTimeLevel(){
		// Bool settings are written as true or false and converted with the invariant culture.
		GameScene scene = Scene(GameScene.DefaultMap, "UIScript.realTimeLevel=true");
		Click(scene, "UIScript.StartButton", "UIScript.BrainOpen");
		Assert.True(scene.ui.brainButton.activeInHierarchy && Open(scene.ui.redButton));

		scene = Scene(GameScene.DefaultMap);
		Click(scene, "UIScript.StartButton", "UIScript.BrainOpen");
		Assert.False(scene.ui.brainButton.activeInHierarchy || Open(scene.ui.redButton));
	}

	[Fact]
	public void TutorialsStepThroughTheirScreensThenShowTheUi(){
		// With tutorialLevel set, the brain and start buttons stay hidden until the tutorial
		// screens are stepped through.
		GameScene scene = Scene(GameScene.DefaultMap, "UIScript.tutorialLevel=true");
		Assert.False(scene.ui.brainButton.activeInHierarchy || scene.ui.startButton.activeInHierarchy);
		Click(scene, "TutorialScript.forwardClick", "TutorialScript.forwardClick");
		Assert.False(scene.tutorial.tutScreen2.activeInHierarchy || scene.ui.startButton.activeInHierarchy);
		Assert.True(scene.tutorial.tutScreen3.activeInHierarchy);
		Click(scene, "TutorialScript.forwardClick");
		Assert.False(scene.tutorial.tutScreen3.activeInHierarchy || scene.tutorial.forwardButton.activeInHierarchy);
		Assert.True(scene.ui.brainButton.activeInHierarchy && scene.ui.startButton.activeInHierarchy);

		scene = Scene(GameScene.DefaultMap, "UIScript.tutorialLevel=true");
		Click(scene, "SingleTutorialScript.forwardClick");
		Assert.False(scene.singleTutorial.tutScreen1.activeInHierarchy || scene.singleTutorial.forwardButton.activeInHierarchy);
		Assert.Equal(new Vector3(-0.7f, 0.65f, 0).ToString(), scene.singleTutorial.dalIcon.transform.position.ToString());
		Assert.True(scene.ui.startButton.activeInHierarchy);
	}

	[Fact]
	public void TheMainMenuRobotRunsByItselfAndMenuStartLoadsALevel(){
		// No click starts this run; the robot has to reach the red pad's left turn by itself.
		GameScene scene = Scene(GameScene.DefaultMap, "RobotScript.mainMenu=true");
		Assert.True(RunUntil(scene, () => scene.robot.robotState == "turning left"));
		Click(scene, "RobotScript.menuStart");
		Assert.Equal("1", SceneManager.requestedScene);

		scene = Scene(GameScene.DefaultMap, "RobotScript.finalVictoryScreen=true");
		Assert.True(scene.robot.victorySplash.activeInHierarchy);
		Click(scene, "RobotScript.menuStart");
		Assert.Equal("0", SceneManager.requestedScene);
	}

	[Fact]
	public void TheMouseZoomsTurnsAndPansTheCameraButNotInFollowMode(){
		GameScene scene = Scene(GameScene.DefaultMap);
		Transform camera = scene.cameraScript.transform;
		// A dash holds no digit, so every mouse button is released; only the scroll axis moves.
		// The camera starts at (2, 6, -5), as GameScene places it.
		GameScene.Mouse("-", 0, 0, 1);
		scene.Frames(1);
		Assert.Equal(new Vector3(2, 6, -3).ToString(), camera.position.ToString());
		GameScene.Mouse("1", 6, 3, 0);
		scene.Frames(1);
		Assert.Equal(new Vector3(355, 10, 0).ToString(), camera.eulerAngles.ToString());
		GameScene.Mouse("2", 0, 12, 0);
		scene.Frames(1);
		Assert.InRange(camera.position.y, 4.9f, 5.1f);
		GameScene.Mouse("1", 0, 30, 0);
		scene.Frames(10);
		// 280 is the minY of -80 after wrapping, so ten frames of the same drag stop at the limit.
		Assert.Equal(new Vector3(280, 10, 0).ToString(), camera.eulerAngles.ToString());
		GameScene.Mouse("1", 0, -30, 0);
		scene.Frames(1);
		Assert.Equal(new Vector3(330, 10, 0).ToString(), camera.eulerAngles.ToString());

		scene = Scene(GameScene.DefaultMap, "CameraScript.followMode=true");
		GameScene.Mouse("12", 6, 3, 0);
		scene.Frames(5);
		Assert.Equal(new Vector3(2, 6, -5).ToString(), scene.cameraScript.transform.position.ToString());
		Assert.Equal(Vector3.zero.ToString(), scene.cameraScript.transform.eulerAngles.ToString());
		// Input is static and Engine.Clear leaves it alone, so held buttons would carry into the
		// next test.
		GameScene.Mouse("-", 0, 0, 0);
	}

	[Fact]
	public void HudResetClearsEveryText(){
		GameScene scene = Scene(GameScene.DefaultMap);
		Click(scene, "UIScript.BrainOpen", "UIScript.GreyButton", "UIScript.RightButton", "UIScript.PinkButton", "UIScript.UncurlButton", "HudScript.Reset");
		// All six HUD texts, matching the set Describe prints.
		foreach(GameObject text in new[] { scene.hud.redText, scene.hud.blueText, scene.hud.greenText, scene.hud.yellowText, scene.hud.greyText, scene.hud.pinkText }){
			Assert.Equal(string.Empty, text.GetComponent<Text>().text);
		}
	}
}

//The rules that the jobs rest on
public class RuleTests {

	[Fact]
	public void ActionsThatCannotBeDoneAreSkippedAndAWallWithNoActionsLeftIsStuck(){
		// The green pad has no wall ahead, so Climb cannot apply and neither action may appear
		// among the states seen on the way.
		GameScene scene = GameTests.Scene("./g/S");
		GameTests.Click(scene, "UIScript.BrainOpen", "UIScript.GreenButton", "UIScript.ClimbButton", "UIScript.UncurlButton", "UIScript.StartButton");
		System.Collections.Generic.HashSet<string> states = new System.Collections.Generic.HashSet<string>();
		Assert.True(GameTests.RunUntil(scene, () => { states.Add(scene.robot.robotState); return scene.robot.transform.position.z >= 2; }));
		Assert.DoesNotContain("grab ledge", states);
		Assert.DoesNotContain("uncurl", states);
		Assert.True(scene.robot.normalRobo.activeInHierarchy);

		// A wall sits right after the green pad, and Jump is its only action. The robot must stay
		// on the pad at (0, 1.25, 1) without a jumping model shown.
		scene = GameTests.Scene("#/g/S");
		GameTests.Click(scene, "UIScript.BrainOpen", "UIScript.GreenButton", "UIScript.JumpButton", "UIScript.StartButton");
		Assert.True(GameTests.RunUntil(scene, () => scene.robot.robotState == "stuck"));
		scene.Frames(120);
		Assert.Equal("stuck", scene.robot.robotState);
		Assert.Equal(new Vector3(0, 1.25f, 1).ToString(), scene.robot.transform.position.ToString());
		Assert.False(scene.robot.jumpingRobo.activeInHierarchy);
	}

	[Fact]
	public void AHoleOnlyTakesARollingBall(){
		// No programmed actions: walking over the hole's trigger must end in a fall, not a roll.
		GameScene scene = GameTests.Scene("./o/S");
		GameTests.Click(scene, "UIScript.StartButton");
		Assert.True(GameTests.RunUntil(scene, () => scene.robot.transform.position.y < 0));
		Assert.Equal("oh shit", scene.robot.robotState);
	}

	[Fact]
	public void ActionButtonsDoNothingWhileTheRadialMenuIsClosed(){
		GameScene scene = GameTests.Scene(GameScene.DefaultMap);
		// Left comes before any colour is chosen. The second Red closes the menu, so Right is
		// dropped as well.
		GameTests.Click(scene, "UIScript.BrainOpen", "UIScript.LeftButton", "UIScript.RedButton", "UIScript.RedButton", "UIScript.RightButton");
		Assert.Empty(scene.robot.redActions);
		Assert.Equal(string.Empty, scene.hud.redText.GetComponent<Text>().text);
	}
}
