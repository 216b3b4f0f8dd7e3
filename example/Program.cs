// The start: does Unity's part for a player. It lays out the level, then reads lines of typed input, each
// "frames [KeyCode names held through them] [mouse x y in screen pixels]", runs them and prints the level.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Level
{
	// The scene laid out last, and whether the game has quit
	public static int scene;
	public static bool quit;

	static Level()
	{
		// Main is a member of Level, so this runs before Main's first Load. Engine.Load calls
		// SceneManager.layout, which would still be null without it.
		SceneManager.layout = Lay;
		// A quit stops both the input loop and the frames left on the current line.
		Application.quitting += () => quit = true;
	}

	public static void Main()
	{
		Engine.Load(GameManager.levelArray[GameManager.currentLevelIndex]);
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			if (Run(line))
				Print();
			else
				Console.WriteLine("Can't read \"" + line + "\": give frames, KeyCode names and the mouse's x y");
		}
		if (quit)
			Console.WriteLine("The game quits");
	}

	// Scenes are not written: this one plain layout stands for every level
	private static void Lay(int index)
	{
		scene = index;
		Console.WriteLine("Scene " + index + " loads");

		// An 800 x 600 screen shows 16 x 12 world units around (0, 0): 50 pixels a unit
		GameObject camera = new GameObject();
		camera.tag = "MainCamera";
		// Size 6 gives a view 12 units high over 600 pixels. So the mouse at (250, 150) is at
		// ((250 - 400) / 50, (150 - 300) / 50) = (-3, -3), the left cue.
		camera.AddComponent<Camera>().orthographicSize = 6;
		camera.AddComponent<Cartaskipper>();

		// As a trigger it is told of the bird every step the bird sits inside its box at (0, 4),
		// instead of the bird bumping it.
		Add<GameManager>("Untagged", 0, 4, 2, 2).GetComponent<Collider2D>().isTrigger = true;
		// Drag brings the launched bird to rest: a push of the vertical cue sends it into the Sporthole
		Add<Rigidbody2D>("Player", 0, -3, 1, 1).GetComponent<Rigidbody2D>().drag = 3;
		// Cues carry a Rigidbody2D too, so the physics step moves them by their own velocity or
		// MovePosition.
		Add<Rigidbody2D>("Cue", -3, -3, 2, 1).AddComponent<LeftCue>();
		Add<Rigidbody2D>("Cue", 3, -3, 2, 1).AddComponent<RightCue>();
		Add<Rigidbody2D>("Cue", 0, -5, 2, 1).AddComponent<VerticalCue>();
	}

	// An object with a box collider and one more component
	private static GameObject Add<T>(string tag, float x, float y, float width, float height) where T : Component, new()
	{
		GameObject gameObject = new GameObject();
		gameObject.tag = tag;
		gameObject.transform.position = new Vector3(x, y);
		gameObject.AddComponent<Collider2D>().size = new Vector2(width, height);
		gameObject.AddComponent<T>();
		return gameObject;
	}

	// Holds the line's keys and mouse through its frames; false when the line can't be read
	public static bool Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		List<KeyCode> keys = new List<KeyCode>();
		List<float> mouse = new List<float>();
		if (words.Length == 0 || !int.TryParse(words[0], out int frames))
			return false;
		foreach (string word in words.Skip(1))
		{
			// A number is always taken as a mouse coordinate, so a KeyCode can only be given by
			// name, in any case.
			if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
				mouse.Add(number);
			else if (Enum.TryParse(word, true, out KeyCode key))
				keys.Add(key);
			else
				return false;
		}
		// The mouse needs exactly two numbers, x then y. With none, it stays where an earlier line
		// put it.
		if (mouse.Count != 0 && mouse.Count != 2)
			return false;

		// Keys are replaced even when the line names none, so a line without keys releases them
		// all.
		Input.Hold(keys);
		if (mouse.Count == 2)
			Input.mousePosition = new Vector3(mouse[0], mouse[1]);
		// Zero or negative frames run nothing, yet still hold the keys and place the mouse.
		for (int frame = 0; frame < frames && !quit; frame++)
			Engine.Frame();
		return true;
	}

	// The level, each cue's state and position, and the bird's position and speed
	private static void Print()
	{
		string text = "Scene " + scene + ":";
		foreach (GameObject cue in GameObject.FindGameObjectsWithTag("Cue"))
		{
			CueBehaviour behaviour = cue.GetComponent<CueBehaviour>();
			text += " " + behaviour.GetType().Name + " " + behaviour.currentState + " " + Show(cue.transform.position) + ",";
		}
		Rigidbody2D bird = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
		Console.WriteLine(text + " bird " + Show(bird.transform.position) + " speed " + bird.velocity.magnitude.ToString("0.00", CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Positions are Vector3s that convert on the way in; z is dropped.
	/// </summary>
	private static string Show(Vector2 position)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", position.x, position.y);
	}
}
