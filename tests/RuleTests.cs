/*
 * Tests in this class check the rules beneath the jobs by calling FieldScript, SnakeHead, PlayCube
 * and LadderAndStatistics members directly, mostly while paused. Game.Step makes single moves in
 * place of the field's timer. Snake first builds a known chain along row 0, so each rule is
 * checked from a fixed layout of cells and colours.
 */
using System;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
	// A snake from (-3, 0) eastwards, one cube a colour given, taken straight; the last is the head.
	static PlayCube[] Snake(params int[] colors)
	{
		Game.StartQuiet(-3, 0);
		LadderAndStatistics.numColors = 2;
		PlayCube[] cubes = new PlayCube[colors.Length];
		cubes[0] = Game.Head;
		cubes[0].colorNumber = colors[0];
		for (int i = 1; i < colors.Length; i++)
		{
			// Cube i goes at x = i - 3, just east of the current head, and one step east takes it;
			// Snake(0, 1, 2) leaves cubes at -3, -2 and -1 with the head at -1.
			cubes[i] = Game.Loose(i - 3, 0, colors[i]);
			Game.Step(1, 0);
		}
		FieldScript.gamePaused = true;
		Engine.Frame();
		return cubes;
	}

	[Fact]
	public void GridCellsBorderAndGrowth()
	{
		Game.StartQuiet(-3, 0);
		// Far outside the grid getPosition returns null, while border cells such as x = 3 or z =
		// -4 hold -1.
		Assert.Null(FieldScript.getPosition(-50, -50));
		Assert.Equal(-1, FieldScript.getPosition(3, 0));
		Assert.Equal(-1, FieldScript.getPosition(0, -4));
		// Freeing a border cell leaves its -1 in place.
		FieldScript.freePosition(3, 0);
		Assert.Equal(-1, FieldScript.getPosition(3, 0));
		// setPosition takes a free cell and returns false for a taken cell or a border cell.
		Assert.True(FieldScript.setPosition("stone", new Vector3(2, 0, 2)));
		Assert.False(FieldScript.setPosition("other", new Vector3(2, 0, 2)));
		Assert.False(FieldScript.setPosition("other", new Vector3(3, 0, 2)));
		int free = FieldScript.gridFree;
		// setUpField adds 1 to xSize and 2 to zSize: 6 by 6 becomes 7 by 8, and gridFree gains 56
		// - 36 = 20.
		GameObject.Find("TheField").SendMessage("setUpField", new Vector2(1, 2));
		Assert.Equal(7, FieldScript.xSize);
		Assert.Equal(8, FieldScript.zSize);
		Assert.Equal(free + 56 - 36, FieldScript.gridFree);
		// The new cells run x from -3 to 3 and z from -4 to 3, so (3, -4) is now free and x = -4
		// is the border; the stone at (2, 2) is kept.
		Assert.Null(FieldScript.getPosition(3, -4));
		Assert.Equal(-1, FieldScript.getPosition(-4, 0));
		Assert.NotEqual(-1, FieldScript.getPosition(2, 2));
		// With every cell filled, getRandomPositionWithConstraints returns false.
		for (int x = -3; x <= 3; x++)
			for (int z = -4; z <= 3; z++)
				FieldScript.setPosition("full", new Vector3(x, 0, z));
		Assert.Equal(false, FieldScript.getRandomPositionWithConstraints());
	}

	[Fact]
	public void HeadCollidesWithItsBodyAndOffTheGrid()
	{
		// Stepping west drives the head at -1 into its own body at -2: the head stays, the heading
		// is cleared and one collision is counted.
		PlayCube[] snake = Snake(0, 1, 2);
		Game.Step(-1, 0);
		Assert.Same(snake[2], Game.Head);
		Assert.Equal(new Vector3(-1, 0, 0), Game.Cell(snake[2]));
		Assert.Equal(1, LadderAndStatistics.countCollisionsThisLevel);
		Assert.Equal(new Vector3(0, 0, 0), SnakeHead.movementVector);
		// Placing the head off the grid fails and also counts a collision.
		Assert.False(FieldScript.setPosition(Game.Head, new Vector3(-50, 0, -50)));
		Assert.Equal(2, LadderAndStatistics.countCollisionsThisLevel);
	}

	[Fact]
	public void SideEntryKeepsTheRunAndAStraightOneExplodesIt()
	{
		PlayCube[] snake = Snake(0, 0);
		// A cube north of the head bends the run, so three colour-0 cubes join without an
		// explosion.
		Game.Loose(-2, 1);
		Game.Step(0, 1);
		Assert.Equal(0, LadderAndStatistics.countExplosions);
		Assert.Equal(3, Game.Count(cube => cube is PlayCube && ((PlayCube)cube).snaked == 1));
		Engine.Frame();
		// A second cube north makes (-2, 0), (-2, 1), (-2, 2) a straight run of three: it
		// explodes, all three count, and snake[0] is left as the head with no next cube.
		Game.Loose(-2, 2);
		Game.Step(0, 1);
		Assert.Equal(1, LadderAndStatistics.countExplosions);
		Assert.Equal(3, LadderAndStatistics.colorGot[0]);
		Assert.Same(snake[0], Game.Head);
		Assert.Null(snake[0].nextCube);
	}

	[Fact]
	public void SecondRunExplodesInTheSameExplosionAndTheLastCubeStays()
	{
		// Three colour-1 cubes form a bent run that does not explode; three colour-0 cubes then
		// follow along row 2.
		PlayCube[] snake = Snake(1, 1);
		Game.Loose(-2, 1, 1);
		Game.Step(0, 1);
		Engine.Frame();
		Game.Loose(-2, 2, 0);
		Game.Step(0, 1);
		Engine.Frame();
		Game.Loose(-1, 2, 0);
		Game.Step(1, 0);
		Engine.Frame();
		// This step completes a straight colour-0 run from (-2, 2) to (0, 2); the colour-1 cubes
		// go in the same explosion, which counts once, and snake[0] stays as the last cube, so
		// colour 1 gets 2.
		Game.Loose(0, 2, 0);
		Game.Step(1, 0);
		Assert.Equal(1, LadderAndStatistics.countExplosions);
		Assert.Equal(3, LadderAndStatistics.colorGot[0]);
		Assert.Equal(2, LadderAndStatistics.colorGot[1]);
		Assert.Same(snake[0], Game.Head);
		Assert.Contains("Last cube left, removal declined.", Game.Output.ToString());
	}

	[Fact]
	public void ProcessScoreWeighsColoursSizeAndTurbo()
	{
		Game.Start();
		LadderAndStatistics.numColors = 3;
		LadderAndStatistics.levelNumber = 10;
		// At level 10 with three colours, one call with three cubes each of colours 0 and 1
		// credits 60 and 90, 150 in all.
		LadderAndStatistics.processScore(new int[] { 3, 3, 0, 0, 0, 0 });
		Assert.Equal(60, LadderAndStatistics.colorScore[0]);
		Assert.Equal(90, LadderAndStatistics.colorScore[1]);
		Assert.Equal(150, LadderAndStatistics.score);
		// Five cubes weigh 1.2, against 1.1 for four, as in the asserted 2 * 10 * 5 * 1.2; the
		// longest explosion is stored as colour 2, size 5.
		LadderAndStatistics.processScore(new int[] { 0, 0, 5, 0, 0, 0 });
		Assert.Equal(2 * 10 * 5 * 1.2f, LadderAndStatistics.colorScore[2], 3);
		Assert.Equal(new int[] { 2, 5 }, LadderAndStatistics.countLongestExplosion);
		// After SwitchCamera a four-cube run adds 2 * 10 * 4 * 1.1 = 88 to colour 0, the value
		// shown as text.
		Game.Player.SwitchCamera();
		LadderAndStatistics.processScore(new int[] { 4, 0, 0, 0, 0, 0 });
		Assert.Equal(60 + 2 * 10 * 4 * 1.1f, LadderAndStatistics.colorScore[0], 3);
		Assert.Contains("text: 88", Game.Screen);
		// Three calls in a row with colour 0 alone, of 4, 4 and 3 cubes, make the longest chain
		// colour 0 with 4 + 4 + 3 = 11.
		LadderAndStatistics.processScore(new int[] { 4, 0, 0, 0, 0, 0 });
		LadderAndStatistics.processScore(new int[] { 3, 0, 0, 0, 0, 0 });
		Assert.Equal(new int[] { 0, 11 }, LadderAndStatistics.countLongestChain);
	}

	[Fact]
	public void ColourChancesFollowColourScores()
	{
		Game.Start();
		LadderAndStatistics.numColors = 2;
		// With colour 0 far ahead in score and two colours in play, colour 0 gets a chance of 0.75
		// and colour 1 of 0.25.
		LadderAndStatistics.colorScore = new float[] { 1000, 0, 0, 0, 0, 0 };
		int zeros = 0;
		// 400 draws at 0.75 expect 300 zeros; the test accepts 260 to 340.
		for (int i = 0; i < 400; i++)
			if (LadderAndStatistics.getColorRandom() == 0)
				zeros++;
		Assert.Equal(0.75f, LadderAndStatistics.colorChances[0], 3);
		Assert.Equal(0.25f, LadderAndStatistics.colorChances[1], 3);
		Assert.Equal(0.75f, LadderAndStatistics.maxColorChance, 3);
		Assert.InRange(zeros, 260, 340);
	}

	[Fact]
	public void LevelUpGrowsTheFieldAndCountsCollisions()
	{
		Game.Start();
		LadderAndStatistics.levelNumber = 2;
		LadderAndStatistics.numColors = 2;
		LadderAndStatistics.score = 249;
		LadderAndStatistics.countCollisionsThisLevel = 2;
		int free = FieldScript.gridFree;
		// 249 plus 2 passes level 2 into level 3; the field grows to 7 by 7, 13 more cells than 36
		// with one fewer free, and the level's 2 collisions move into countCollisions.
		LadderAndStatistics.addScore(2);
		Assert.Equal(3, LadderAndStatistics.levelNumber);
		Assert.Equal(7, FieldScript.xSize);
		Assert.Equal(free + 13 - 1, FieldScript.gridFree);
		Assert.Equal(2, LadderAndStatistics.countCollisions);
		Engine.Frame();
		Assert.Contains("text: Field size increased!", Game.Screen);
		Assert.Contains("text: Collided with obstacles  2 times", Game.Screen);
		Assert.Contains("text: Level 3", Game.Screen);
		// levelsExperienceSum gives 0 for level 0, for negative levels and for levels beyond
		// maxLevel, and 650 through level 3.
		Assert.Equal(0f, GetGameConstants.levelsExperienceSum(0));
		Assert.Equal(650f, GetGameConstants.levelsExperienceSum(3));
		Assert.Equal(0f, GetGameConstants.levelsExperienceSum(GetGameConstants.maxLevel + 1));
		Assert.Equal(0f, GetGameConstants.levelsExperienceSum(-1));
	}

	[Fact]
	public void RemoveRelinksTheChainAndKeepsTheLastCube()
	{
		PlayCube[] snake = Snake(0, 1, 2, 3);
		// Removing a middle cube links its neighbours to each other.
		snake[1].remove();
		Assert.Same(snake[2], snake[0].nextCube);
		Assert.Same(snake[0], snake[2].previousCube);
		// Removing the tail clears the previous link of the cube after it.
		snake[0].remove();
		Assert.Null(snake[2].previousCube);
		// Removing the head hands the head to the cube before it and keeps the eastward heading.
		snake[3].remove();
		Assert.Same(snake[2], Game.Head);
		Assert.Null(snake[2].nextCube);
		Assert.Equal(new Vector3(1, 0, 0), SnakeHead.movementVector);
		// The last cube refuses removal and stays the head; the cell at -2 that held the removed
		// middle cube is free.
		snake[2].remove();
		Assert.Same(snake[2], Game.Head);
		Assert.Contains("Last cube left, removal declined.", Game.Output.ToString());
		Assert.Null(FieldScript.getPosition(-2, 0));
	}

	[Fact]
	public void CheckVectorToGoRefusesWallsAndBodyButTakesLooseCubes()
	{
		PlayCube[] snake = Snake(0, 1);
		Game.Loose(-2, 1);
		// A zero vector, a move into the body and a move onto the border are refused, while a
		// loose cube or an empty cell may be entered.
		Assert.False(Game.Player.checkVectorToGo(new Vector3(0, 0, 0)));
		Assert.False(Game.Player.checkVectorToGo(new Vector3(-1, 0, 0)));
		Assert.True(Game.Player.checkVectorToGo(new Vector3(0, 0, 1)));
		Assert.True(Game.Player.checkVectorToGo(new Vector3(1, 0, 0)));
		// At z = -3 the head is on the south row, so -1 in z reaches the border at -4.
		Game.Head.changePositionAbsolute(new Vector3(-2, 0, -3));
		Assert.False(Game.Player.checkVectorToGo(new Vector3(0, 0, -1)));
		// Three refusals log only two WrongWay sounds.
		Assert.Equal(2, Game.Output.ToString().Split("sound: WrongWay").Length - 1);
	}

	[Fact]
	public void PortalUserInfoIsParsed()
	{
		Game.Start();
		KongregateJSTest portal = GameObject.Find("TextFPS").GetComponent<KongregateJSTest>();
		// The message is id, name and token split at bars; the id goes through parseInt.
		portal.OnKongregateAPILoaded("7|bob|t0k");
		Assert.Equal(7, KongregateJSTest.userId);
		Assert.Equal("bob", KongregateJSTest.username);
		Assert.Equal("t0k", KongregateJSTest.gameAuthToken);
		Assert.True(KongregateJSTest.isKongregate);
		// Two fields throw IndexOutOfRangeException, and a non-numeric id throws FormatException.
		Assert.Throws<IndexOutOfRangeException>(() => portal.OnKongregateAPILoaded("7|bob"));
		Assert.Throws<FormatException>(() => portal.OnKongregateAPILoaded("x|bob|t0k"));
	}

	[Fact]
	public void GameOverAddsUpTheOverallScore()
	{
		Game.Start();
		LadderAndStatistics.numColors = 3;
		LadderAndStatistics.score = 1200;
		LadderAndStatistics.colorGot = new int[] { 10, 10, 20, 0, 0, 0 };
		LadderAndStatistics.countLongestExplosion = new int[] { 2, 3 };
		LadderAndStatistics.countCollisionsThisLevel = 2;
		GameObject.Find("TheField").SendMessage("theEnd");
		// 1200 points over 10 + 10 + 20 = 40 cubes give the average of 30.0, weighed by 400; the
		// two collisions are weighed by 100.
		Assert.Contains("text: Overall score: 16000", Game.Screen);
		Assert.Contains("text: Average cube score: +30.0 x 400", Game.Screen);
		Assert.Contains("text: Collisions: -2 x 100", Game.Screen);
		// Once turbo has been used and no collision is left, the submitted total is 10000.
		LadderAndStatistics.neverTurnedOnTurbo = false;
		LadderAndStatistics.countCollisionsThisLevel = 0;
		GameObject.Find("TheField").SendMessage("theEnd");
		Assert.Contains("page eval: kongregate.stats.submit('Score',10000);", Game.Output.ToString());
	}
}
