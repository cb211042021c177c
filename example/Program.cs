// The host: builds the scene, runs the frames at the engine's fixed step and takes one command a
// line from standard input (README.md lists them); the screen is printed once more at the end.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.Load(Scene.Build);
		Engine.Frame();
		for (string line; (line = Console.ReadLine()) != null; )
		{
			string[] words = line.Trim().Split(' ', 4);
			KeyCode key;
			if (words[0] == string.Empty || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			if (words[0] == "wait")
				for (int frames = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime); frames > 0; frames--)
					Engine.Frame();
			else if (words[0] == "click")
			{
				Engine.Click(line.Trim().Substring(6));
				Engine.Frame();
			}
			else if (words[0] == "slide")
			{
				Engine.Slide(float.Parse(words[1]));
				Engine.Frame();
			}
			else if (words[0] == "send" && words.Length == 4)
				GameObject.Find(words[1]).SendMessage(words[2], words[3]);
			else if (words[0] == "screen")
				PrintScreen();
			else if (Enum.TryParse(words[0], out key))
			{
				Engine.Press(key);
				Engine.Frame();
				Engine.Frame();
			}
			else
				Console.WriteLine("unknown command: " + line);
		}
		PrintScreen();
	}

	// The screen, then the field as the camera sees it from above (no renderer here): '.' a free
	// cell, a digit a loose cube of that colour, a letter a snake cube (lower case the head),
	// '#' a stone.
	static void PrintScreen()
	{
		Console.Write(Engine.ScreenText());
		for (int z = FieldScript.zSize - FieldScript.zSize / 2 - 1; z >= -(FieldScript.zSize / 2); z--)
		{
			string row = "field: ";
			for (int x = -(FieldScript.xSize / 2); x < FieldScript.xSize - FieldScript.xSize / 2; x++)
			{
				PlayCube cube = FieldScript.getPosition(x, z) as PlayCube;
				if (cube == null)
					row += FieldScript.getPosition(x, z) == null ? '.' : '#';
				else if (cube.snaked == 0)
					row += cube.colorNumber;
				else
					row += (char)((cube == SnakeHead.CurrCube ? 'a' : 'A') + cube.colorNumber);
			}
			Console.WriteLine(row);
		}
	}
}
