using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scene as a player does. The statics are shared, so each test starts a
// fresh scene from clean statics.
static class Game
{
	public static StringWriter Output;

	/// <summary>The scene after its first frame: paused, help shown.</summary>
	public static void Start()
	{
		Output = new StringWriter();
		Console.SetOut(Output);
		LadderAndStatistics.cleanUpStatics();
		KongregateJSTest.isKongregate = false;
		Engine.Load(Scene.Build);
		Engine.Frame();
	}

	/// <summary>The scene with no cube spawning for a long while, its head on the cell.</summary>
	public static void StartQuiet(int headX, int headZ)
	{
		Start();
		Field.setSpawnTimer(1000f);
		if (Cell(Head) != new Vector3(headX, 0, headZ))
			Head.changePositionAbsolute(new Vector3(headX, 0, headZ));
	}

	public static void Press(KeyCode key)
	{
		Engine.Press(key);
		Engine.Frame();
		Engine.Frame();
	}

	public static void Wait(float seconds)
	{
		for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
			Engine.Frame();
	}

	public static string Screen { get { return Engine.ScreenText(); } }
	public static PlayCube Head { get { return (PlayCube)SnakeHead.CurrCube; } }
	public static SnakeHead Player { get { return GameObject.Find("ThePlayer").GetComponent<SnakeHead>(); } }
	public static FieldScript Field { get { return GameObject.Find("TheField").GetComponent<FieldScript>(); } }

	/// <summary>A loose cube of the colour on the cell, spawned as the field spawns one.</summary>
	public static PlayCube Loose(int x, int z, int color = 0)
	{
		PlayCube cube = (PlayCube)UnityEngine.Object.Instantiate(Field.Cube);
		FieldScript.gridFree--;
		Engine.Frame();
		cube.colorNumber = color;
		cube.changePositionAbsolute(new Vector3(x, 0, z));
		return cube;
	}

	/// <summary>One step of the snake, as the field makes it while playing.</summary>
	public static void Step(float x, float z)
	{
		FieldScript.gamePaused = false;
		SnakeHead.movementVector = new Vector3(x, 0, z);
		SnakeHead.makeMove();
		FieldScript.gamePaused = true;
	}

	public static float Distance(Vector3 a, Vector3 b)
	{
		Vector3 d = a - b;
		return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}

	/// <summary>Cells of the field whose content passes the test.</summary>
	public static int Count(Predicate<object> test)
	{
		int count = 0;
		for (int x = -(FieldScript.xSize / 2); x < FieldScript.xSize - FieldScript.xSize / 2; x++)
			for (int z = -(FieldScript.zSize / 2); z < FieldScript.zSize - FieldScript.zSize / 2; z++)
				if (test(FieldScript.getPosition(x, z)))
					count++;
		return count;
	}

	public static Vector3 Cell(Component cube)
	{
		return new Vector3(cube.transform.position.x, 0, cube.transform.position.z);
	}
}
