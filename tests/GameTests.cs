using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the level that example/ lays out, frame by frame, on the lines a player types there
public class GameTests
{
	// Screen pixels of what the layout holds: the left, right and vertical cues, the bird and empty space
	private const string leftCue = "250 150", rightCue = "550 150", verticalCue = "400 50", bird = "400 150", empty = "400 300";

	public GameTests()
	{
		GameManager.currentLevelIndex = 0;
		// Quit is static and stays set after a test that quits. Touching Level also runs its
		// static constructor, which sets the layout that Engine.Load on the next line needs.
		Level.quit = false;
		Engine.Load(GameManager.levelArray[0]);
		// One frame starts the new behaviours. With no keys held, it also releases any held over
		// from another test, so the next Mouse0 counts as going down.
		Level.Run("1");
	}

	private static CueBehaviour Cue(string name)
	{
		return GameObject.FindGameObjectsWithTag("Cue").Select(o => o.GetComponent<CueBehaviour>()).Single(c => c.GetType().Name == name);
	}

	[Fact]
	public void A_click_pushes_only_the_cue_under_the_mouse()
	{
		Level.Run("1 Mouse0 " + empty);
		Level.Run("1 Mouse0 " + bird);
		Assert.All(new[] { "LeftCue", "RightCue", "VerticalCue" }, name => Assert.Equal(CueBehaviour.CueStates.rest, Cue(name).currentState));

		Level.Run("1 Mouse0 " + rightCue);
		Assert.Equal(CueBehaviour.CueStates.pushing, Cue("RightCue").currentState);
		Assert.Equal(CueBehaviour.CueStates.rest, Cue("LeftCue").currentState);
	}

	[Theory]
	[InlineData("LeftCue", leftCue, "440 150", -3f, 0f)]
	[InlineData("RightCue", rightCue, "360 150", 3f, 0f)]
	[InlineData("VerticalCue", verticalCue, "400 200", -5f, -2f)]
	[InlineData("VerticalCue", "400 100", "400 250", -4f, -1f)]
	public void A_pushed_cue_is_extruded_refuses_a_push_there_and_returns_to_rest(string name, string mouse, string extrudedMouse, float rest, float extruded)
	{
		// Laid out at its rest position, the cue pushes its distance from there
		Engine.Load(GameManager.levelArray[0]);
		CueBehaviour cue = Cue(name);
		Vector3 laidOut = cue.transform.position;
		// Moved before the next frame, the first since the load, when Start is called on the new
		// cue.
		cue.transform.position = name == "VerticalCue" ? new Vector3(laidOut.x, rest) : new Vector3(rest, laidOut.y);
		Level.Run("1");
		float Along() => name == "VerticalCue" ? cue.transform.position.y : cue.transform.position.x;

		// The click pushes the cue out; held where it comes to be extruded, the click is refused there
		Level.Run("1 Mouse0 " + mouse);
		// At most 50 frames, so a cue that never leaves pushing fails the assert below instead of
		// looping forever.
		for (int frame = 0; frame < 50 && cue.currentState == CueBehaviour.CueStates.pushing; frame++)
			Level.Run("1 Mouse0 " + extrudedMouse);
		Assert.Equal(CueBehaviour.CueStates.extruded, cue.currentState);
		Assert.Equal(extruded, Along(), 3);

		Level.Run("30");
		Assert.Equal(CueBehaviour.CueStates.rest, cue.currentState);
		Assert.Equal(rest, Along(), 3);
	}

	// Pushes a cue with the keys held, and gives the way the bird moved and its fastest speed until the cue is back at rest
	private static (int x, int y, float fastest) Launch(string keys, string mouse)
	{
		Rigidbody2D birdBody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
		Vector2 start = birdBody.transform.position;
		float fastest = 0;
		for (int frame = 0; frame < 40; frame++)
		{
			// Mouse0 is held on the first frame only, so the cue gets a single click. The other
			// keys stay held for all 40 frames.
			Level.Run(frame == 0 ? "1 Mouse0 " + keys + " " + mouse : "1 " + keys);
			fastest = MathF.Max(fastest, birdBody.velocity.magnitude);
		}
		return (MathF.Sign(birdBody.transform.position.x - start.x), MathF.Sign(birdBody.transform.position.y - start.y), fastest);
	}

	[Theory]
	[InlineData(leftCue, 1, 0, 350f)]
	[InlineData(rightCue, -1, 0, 350f)]
	[InlineData(verticalCue, 0, 1, 1000f)]
	public void A_pushing_cue_launches_the_bird_once_along_its_direction(string mouse, int x, int y, float forceMagnitude)
	{
		(int movedX, int movedY, float fastest) = Launch("", mouse);
		Assert.Equal((x, y), (movedX, movedY));
		// One launch gives the bird forceMagnitude x step of speed, less a step's drag
		Assert.InRange(fastest, forceMagnitude * Time.fixedDeltaTime * 0.9f, forceMagnitude * Time.fixedDeltaTime);
	}

	[Theory]
	[InlineData("W", leftCue, 1, 1)]
	[InlineData("A", verticalCue, -1, 1)]
	public void A_held_direction_key_bends_the_launch(string keys, string mouse, int x, int y)
	{
		(int movedX, int movedY, _) = Launch(keys, mouse);
		Assert.Equal((x, y), (movedX, movedY));
	}

	[Fact]
	public void R_loads_the_same_level_again()
	{
		CueBehaviour before = Cue("LeftCue");
		Level.Run("1 R");
		Assert.NotSame(before, Cue("LeftCue"));
		Assert.Equal(1, Level.scene);
	}

	[Fact]
	public void Escape_loads_the_next_level_and_quits_after_the_last()
	{
		Level.Run("1 Escape");
		Assert.Equal(2, Level.scene);

		for (int level = 2; level < GameManager.levelArray.Length; level++)
		{
			Level.Run("1");
			Level.Run("1 Escape");
		}
		Assert.Equal(8, Level.scene);
		Assert.False(Level.quit);

		Level.Run("1");
		Level.Run("1 Escape");
		Assert.True(Level.quit);
	}

	[Fact]
	public void A_bird_at_rest_in_the_Sporthole_loads_the_next_level_and_quits_after_the_last()
	{
		// Moving through the hole, the bird loads nothing
		Rigidbody2D birdBody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
		// The centre of the 2 x 2 trigger that the level lays out at (0, 4).
		birdBody.transform.position = new Vector3(0, 4);
		// At 1 unit a second the bird moves 0.02 in the step and stays inside the trigger, still
		// moving.
		birdBody.velocity = new Vector2(0, 1);
		Level.Run("1");
		Assert.Equal(1, Level.scene);

		birdBody.velocity = Vector2.zero;
		Level.Run("1");
		Assert.Equal(2, Level.scene);

		// The last level, so the next load the hole asks for must quit instead.
		GameManager.currentLevelIndex = GameManager.levelArray.Length - 1;
		GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 4);
		Level.Run("1");
		Assert.True(Level.quit);
	}
}
