/*
 * Tests in this class play the scene through the Game helpers, one job per test. Each then reads
 * the statics of FieldScript, SnakeHead and LadderAndStatistics, the screen text from
 * Engine.ScreenText and the console output that Game captures. Every test opens with Game.Start or
 * Game.StartQuiet, which clears the shared statics and reloads the scene, so no state carries over
 * from one test to the next. Time passes through Game.Wait, which turns seconds into whole frames
 * by Time.deltaTime. Many waits are therefore fractional multiples of timePerMovementIngame,
 * chosen to land between two moves.
 */
using UnityEngine;
using Xunit;

// One test a job the game sets out to do, through the scene and its frames.
public class JobTests
{
	[Fact]
	public void StartShowsPausedFieldWithHeadAndHelp()
	{
		Game.Start();
		// A 6 by 6 field has 36 cells; the head fills one, so 35 are free.
		Assert.Equal(6, FieldScript.xSize);
		Assert.Equal(35, FieldScript.gridFree);
		// The head is registered in the grid under its own x and z, and the eyes transform sits
		// over the same x.
		Assert.Same(Game.Head, FieldScript.getPosition(Game.Head.transform.position.x, Game.Head.transform.position.z));
		Assert.Equal(Game.Head.transform.position.x, ((Transform)SnakeHead.MyEyes).position.x);
		Assert.True(FieldScript.gamePaused);
		Assert.Contains("label: Level 1/20", Game.Screen);
		Assert.Contains("label: 0/50", Game.Screen);
		Assert.Contains("texture: HelpFrame", Game.Screen);
		Assert.Contains("text: Press space to continue", Game.Screen);
	}

	[Fact]
	public void SpaceAndF1PauseAndShowHelp()
	{
		Game.Start();
		// Press runs two frames after the key, enough for space to unpause and swap the help for
		// the turbo hint.
		Game.Press(KeyCode.Space);
		Assert.False(FieldScript.gamePaused);
		Assert.DoesNotContain("texture: HelpFrame", Game.Screen);
		Assert.Contains("text: Ctrl for Turbo mode!", Game.Screen);
		Game.Press(KeyCode.F1);
		// One more frame runs here before the pause and the help are checked.
		Engine.Frame();
		Assert.True(FieldScript.gamePaused);
		Assert.Contains("texture: HelpFrame", Game.Screen);
		Assert.Contains("text: Press space to continue", Game.Screen);
		// A second F1 hides the help but leaves the game paused.
		Game.Press(KeyCode.F1);
		Assert.True(FieldScript.gamePaused);
		Assert.DoesNotContain("texture: HelpFrame", Game.Screen);
	}

	[Fact]
	public void ArrowsSteerAndTheFieldStepsTheSnake()
	{
		// StartQuiet sets the spawn timer so far ahead that no cube appears, and puts the head at
		// -3, the west edge: with xSize 6 the cells run from -(6/2) = -3 to 2.
		Game.StartQuiet(-3, 0);
		Game.Press(KeyCode.RightArrow);
		Game.Press(KeyCode.Space);
		// Within one and a half move periods the head has made two moves east, from -3 to -1, and
		// its old cell is empty again.
		Game.Wait(LadderAndStatistics.timePerMovementIngame * 1.5f);
		Assert.Equal(new Vector3(-1, 0, 0), Game.Cell(Game.Head));
		Assert.Same(Game.Head, FieldScript.getPosition(-1, 0));
		Assert.Null(FieldScript.getPosition(-3, 0));
		// At x = 2 the head is on the east edge, so after turning north a right turn would leave
		// the field; it is refused with the WrongWay sound and the heading stays north.
		Game.Head.changePositionAbsolute(new Vector3(2, 0, 0));
		Game.Press(KeyCode.UpArrow);
		Game.Press(KeyCode.RightArrow);
		Assert.Equal(new Vector3(0, 0, 1), SnakeHead.movementVector);
		Assert.Contains("sound: WrongWay", Game.Output.ToString());
	}

	[Fact]
	public void CtrlSwitchesToTurboAndBack()
	{
		Game.StartQuiet(-3, 0);
		Game.Press(KeyCode.RightArrow);
		// Ctrl turns on turbo: relative steering, the following camera and a score multiplier of
		// 2.
		Game.Press(KeyCode.LeftControl);
		SmoothFollow follow = GameObject.Find("TheCamera").GetComponent<SmoothFollow>();
		Assert.False(Game.Player.standardControl);
		Assert.True(follow.enabled);
		Assert.Equal(2, LadderAndStatistics.scoreMultiplier);
		Game.Press(KeyCode.Space);
		Assert.Contains("text: All score doubled! (Ctrl to Normal mode)", Game.Screen);
		// In turbo a move takes timePerMovementIngame times timePerMovementMultiplier; two and a
		// half such periods carry the head three cells, from -3 to 0.
		Game.Wait(LadderAndStatistics.timePerMovementIngame * LadderAndStatistics.timePerMovementMultiplier * 2.5f);
		Assert.Equal(new Vector3(0, 0, 0), Game.Cell(Game.Head));
		// Relative steering: left of heading east is north.
		Game.Press(KeyCode.LeftArrow);
		Assert.Equal(new Vector3(0, 0, 1), SnakeHead.movementVector);
		// The camera keeps distanceWanted from the eyes, checked to one decimal place.
		Assert.Equal(follow.distanceWanted, Game.Distance(follow.transform.position, ((Transform)SnakeHead.MyEyes).position), 1);
		// A second Ctrl restores standard control, switches the follow camera off and sets the
		// multiplier back to 1.
		Game.Press(KeyCode.LeftControl);
		Assert.True(Game.Player.standardControl);
		Assert.False(follow.enabled);
		Assert.Equal(1, LadderAndStatistics.scoreMultiplier);
	}

	[Fact]
	public void LooseCubesSpawnOnFreeCells()
	{
		// Start rather than StartQuiet, so the field spawns cubes on its own timer.
		Game.Start();
		Game.Press(KeyCode.Space);
		// The first cube comes at once, the next after its distance from the head in moves.
		Game.Wait(6);
		// Loose cubes are those not yet joined to the snake, with snaked still 0.
		int loose = Game.Count(cube => cube is PlayCube && ((PlayCube)cube).snaked == 0);
		Assert.True(loose > 1);
		// Each loose cube takes one of the 35 free cells, so gridFree falls by their count.
		Assert.Equal(35 - loose, FieldScript.gridFree);
		Assert.Contains("label: 0 [100%]", Game.Screen);
	}

	[Fact]
	public void HeadTakesALooseCube()
	{
		Game.StartQuiet(-3, 0);
		PlayCube old = Game.Head;
		// The loose cube lies one cell east of the head, so the first move after space takes it.
		PlayCube cube = Game.Loose(-2, 0);
		Game.Press(KeyCode.RightArrow);
		Game.Press(KeyCode.Space);
		// Taking a cube makes it the new head, linked back to the old one, marked snaked and worth
		// 5 points.
		Assert.Same(cube, Game.Head);
		Assert.Same(old, cube.previousCube);
		Assert.Equal(1, cube.snaked);
		Assert.Equal(5, LadderAndStatistics.score);
		Assert.Contains("sound: AddCube", Game.Output.ToString());
		Assert.Contains("text: 5", Game.Screen);
		// Unlinking and relinking across a frame leaves the old cube with a live joint, tested
		// through Unity's object truth check.
		old.setNextCube(null);
		Engine.Frame();
		old.setNextCube(cube);
		Assert.True((Transform)old.jointCurr);
	}

	[Fact]
	public void StraightRunOfThreeExplodesAndFliesToTheInterface()
	{
		Game.StartQuiet(-3, 0);
		PlayCube tail = Game.Head;
		// Both cubes keep the default colour 0 and sit in a straight line east of the head.
		PlayCube first = Game.Loose(-2, 0), second = Game.Loose(-1, 0);
		Game.Press(KeyCode.RightArrow);
		Game.Press(KeyCode.Space);
		Game.Wait(LadderAndStatistics.timePerMovementIngame);
		// The run of three explodes, but the old tail stays as the head, so only the two taken
		// cubes count in colorGot; the score is two takes at 5 plus 18 for the explosion.
		Assert.Same(tail, Game.Head);
		Assert.Null(FieldScript.getPosition(-1, 0));
		Assert.Equal(5 + 5 + 18, LadderAndStatistics.score);
		Assert.Equal(2, LadderAndStatistics.colorGot[0]);
		Assert.Contains("text: 18", Game.Screen);
		// The first entry of the camera's testObjectFixed is the interface target that the
		// exploded cubes fly to.
		Transform target = (Transform)((UnityScript.Lang.Array)GameObject.Find("TheCamera").GetComponent<CameraEvents>().testObjectFixed)[0];
		// The distance is measured from the second cube's cell raised by half a unit; after 1.2
		// seconds between 40 and 65 percent of it remains.
		float start = Game.Distance(new Vector3(-1, 0.5f, 0), target.position);
		Game.Wait(1.2f);
		float left = Game.Distance(second.transform.position, target.position);
		Assert.InRange(left / start, 0.4f, 0.65f);
		// Two seconds later both flown cubes are destroyed, and no error was logged on the way.
		Game.Wait(2);
		Assert.False(first);
		Assert.False(second);
		Assert.DoesNotContain("error:", Game.Output.ToString());
	}

	[Fact]
	public void WallAndStoneStopTheSnake()
	{
		// The head starts one cell short of the east edge at x = 2.
		Game.StartQuiet(1, 0);
		Game.Press(KeyCode.RightArrow);
		Game.Press(KeyCode.Space);
		// Two move periods give one move onto the edge and a blocked second one: the heading is
		// cleared and one collision is counted.
		Game.Wait(LadderAndStatistics.timePerMovementIngame * 2);
		Assert.Equal(new Vector3(2, 0, 0), Game.Cell(Game.Head));
		Assert.Equal(new Vector3(0, 0, 0), SnakeHead.movementVector);
		Assert.Equal(1, LadderAndStatistics.countCollisionsThisLevel);
		// A stone is built from the field's prefab and given a frame before it is placed north of
		// the head.
		StoneCube stone = (StoneCube)((Transform)Object.Instantiate(Game.Field.StoneCubePrefab)).GetComponent("StoneCube");
		Engine.Frame();
		stone.changePositionAbsolute(new Vector3(2, 0, 1));
		// Steering into the stone is refused with WrongWay, and the heading stays zero.
		Game.Press(KeyCode.UpArrow);
		Assert.Equal(new Vector3(0, 0, 0), SnakeHead.movementVector);
		Assert.Contains("sound: WrongWay", Game.Output.ToString());
		// Step forces the move anyway: it counts a second collision, removes the stone and frees
		// its cell, and the next frame destroys it.
		Game.Step(0, 1);
		Assert.Equal(2, LadderAndStatistics.countCollisionsThisLevel);
		Assert.Contains("Stone cube removal!", Game.Output.ToString());
		Assert.Null(FieldScript.getPosition(2, 1));
		Engine.Frame();
		Assert.False(stone);
	}

	[Fact]
	public void ScorePastTheLevelWipesTheFieldAndShowsTheLevelTexts()
	{
		Game.StartQuiet(-3, 0);
		// The stray cube is off the snake's row; the other four sit on row 0 from -2 to 1, so five
		// cubes line up with the head.
		PlayCube stray = Game.Loose(2, 2);
		for (int x = -2; x <= 1; x++)
			Game.Loose(x, 0);
		Game.Press(KeyCode.RightArrow);
		Game.Press(KeyCode.Space);
		// A little over five move periods let the head take all four, and the score passes the
		// first level.
		Game.Wait(LadderAndStatistics.timePerMovementIngame * 5.2f);
		Assert.Equal(2, LadderAndStatistics.levelNumber);
		Assert.Equal(2, LadderAndStatistics.numColors);
		Assert.True(FieldScript.gamePaused);
		// The level-up wipes the field: the stray cube was never taken and its cell is empty,
		// while the game pauses on the level texts.
		Assert.Equal(0, stray.snaked);
		Assert.Null(FieldScript.getPosition(2, 2));
		string screen = Game.Screen;
		Assert.Contains("text: Level 2", screen);
		Assert.Contains("text: New color added!", screen);
		Assert.Contains("text: Time spent: ", screen);
		Assert.Contains("label: 6/200", screen);
		Engine.Frame();
		// One frame later exactly one stone cube is on the field.
		Assert.Equal(1, Game.Count(cube => cube is StoneCube));
	}

	[Fact]
	public void FullFieldEndsTheGameAndSpaceStartsAgain()
	{
		Game.Start();
		// A spawn rate this high fills the field within three seconds, which ends the game.
		LadderAndStatistics.spawnRateIngame = 1000;
		Game.Press(KeyCode.Space);
		Game.Wait(3);
		Assert.Equal(1, FieldScript.gameOverFlag);
		// All 35 free cells end up holding loose cubes.
		Assert.Equal(35, Game.Count(cube => cube is PlayCube && ((PlayCube)cube).snaked == 0));
		string screen = Game.Screen;
		Assert.Contains("text: Game Over", screen);
		Assert.Contains("text: Overall score: 0", screen);
		Assert.Contains("text: Press space to play again", screen);
		Assert.Contains("page eval: kongregate.stats.submit('Score',0);", Game.Output.ToString());
		// One click opens the link exactly once.
		Engine.Click("puzzlegame.example");
		Engine.Frame();
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Game.Output.ToString(), "page call: window.open\\(http://puzzlegame.example\\)"));
		// Space after game over resets the field to 35 free cells and shows the start help again.
		Game.Press(KeyCode.Space);
		Assert.Equal(0, FieldScript.gameOverFlag);
		Assert.Equal(35, FieldScript.gridFree);
		Assert.DoesNotContain("Game Over", Game.Screen);
		Assert.Contains("text: Press space to continue", Game.Screen);
	}

	[Fact]
	public void PassingTheLastLevelIsVictory()
	{
		Game.StartQuiet(-3, 0);
		LadderAndStatistics.levelNumber = GetGameConstants.maxLevel;
		// The score sits one point below the total for the last level, so the first cube taken,
		// worth 5, passes it.
		LadderAndStatistics.score = GetGameConstants.levelsExperienceSum(GetGameConstants.maxLevel) - 1;
		Game.Loose(-2, 0);
		Game.Press(KeyCode.RightArrow);
		Game.Press(KeyCode.Space);
		Assert.Equal(1, FieldScript.gameOverFlag);
		Assert.Contains("text: Victory!", Game.Screen);
		Assert.Contains("label: Level 20/20", Game.Screen);
	}

	[Fact]
	public void FTogglesTheCounterAndThePortalPanel()
	{
		Game.Start();
		// After one second the counter shows 50.00.
		Game.Wait(1);
		Assert.Contains("text: 50.00", Game.Screen);
		// F swaps the counter for the portal panel, which reports no connection yet.
		Game.Press(KeyCode.F);
		Assert.DoesNotContain("text: 50.00", Game.Screen);
		Assert.Contains("label: Version: 0.7.4", Game.Screen);
		Assert.Contains("label: Connected?: False", Game.Screen);
		// The portal's loaded message carries id, name and token joined by bars; after it, the
		// submit button sends the score 0.
		GameObject.Find("TextFPS").SendMessage("OnKongregateAPILoaded", "12|alice|token");
		Engine.Click("SubmitScore");
		Engine.Frame();
		Assert.Contains("label: Connected?: True", Game.Screen);
		Assert.Contains("label: Username: alice", Game.Screen);
		Assert.Contains("label: UserId: 12", Game.Screen);
		Assert.Contains("page call: kongregate.stats.submit(Score, 0)", Game.Output.ToString());
	}

	[Fact]
	public void HudVolumeAndInterfaceFollowTheGame()
	{
		Game.StartQuiet(-3, 0);
		// A score of 25 is half the level goal of 50.
		LadderAndStatistics.score = 25;
		// The slider value goes straight to AudioListener.volume.
		Engine.Slide(0.3f);
		Engine.Frame();
		Assert.Equal(0.3f, AudioListener.volume);
		Assert.Contains("slider: 0.3", Game.Screen);
		Assert.Contains("label: 25/50", Game.Screen);
		CameraEvents events = GameObject.Find("TheCamera").GetComponent<CameraEvents>();
		Transform cube = (Transform)((UnityScript.Lang.Array)events.testObjectFixed)[0];
		Assert.Equal(0.4f, cube.GetComponent<MeshRenderer>().material.color.r, 3);
		// The progress bar's x scale follows the share of the score: 25/50 = 0.5 gives 0.05 *
		// Screen.width / 32 / 2.
		Assert.Equal(0.05f * Screen.width / 32 / 2, ((Transform)events.progressBar).localScale.x, 3);
		// The camera, moved up to 20, settles back between 10 and 10.5 within two seconds.
		GameObject.Find("TheCamera").transform.position = new Vector3(0, 20, 0);
		Game.Wait(2);
		Assert.InRange(GameObject.Find("TheCamera").transform.position.y, 10, 10.5f);
		Transform camera = GameObject.Find("TheCamera").transform;
		// A ground point one unit east of the camera projects right of the screen centre on its
		// middle row, so the camera looks straight down with +x to the right.
		Vector3 below = GameObject.Find("TheCamera").camera.WorldToScreenPoint(new Vector3(camera.position.x + 1, 0, camera.position.z));
		Assert.True(below.x > Screen.width / 2 && System.Math.Abs(below.y - Screen.height / 2) < 1);
	}
}
