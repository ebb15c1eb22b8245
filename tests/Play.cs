using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the example's scenes, as a player would.</summary>
static class Play
{
	public static Host.Drawn Find(string text)
	{
		return Host.Drawing.FirstOrDefault(d => d.text == text || d.text == "\"" + text + "\"");
	}

	public static bool Shows(string text) { return Find(text) != null; }

	public static void Start(bool android = false) { Scenes.Start(android); }

	/// <summary>Runs the example on these commands, from empty settings or those it last saved, and returns what
	/// it printed.</summary>
	public static string Example(string input, bool saved = false)
	{
		if (!saved) File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		TextReader oldIn = Console.In;
		TextWriter oldOut = Console.Out;
		StringWriter screen = new StringWriter();
		try
		{
			Console.SetIn(new StringReader(input));
			Console.SetOut(screen);
			Program.Main(new string[0]);
		}
		finally
		{
			Console.SetIn(oldIn);
			Console.SetOut(oldOut);
		}
		return screen.ToString();
	}

	/// <summary>Clicks the middle of what shows that text or texture, then lets a frame draw the result.</summary>
	public static void Click(string text)
	{
		Host.Drawn d = Find(text);
		Assert.True(d != null, text + " is not on the screen");
		Host.Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
		Host.Frames(2);
	}

	/// <summary>From the menu, with levels 1 to 3 open, into a level with a plane.</summary>
	public static void Level(int level, int plane, bool android = false)
	{
		Start(android);
		PlayerPrefs.SetInt("completed", 2);
		Click("Single player");
		Click("Level" + level);
		Host.Pick("Model" + plane);
		Host.Frames(2);
	}

	public static GameObject Plane { get { return MoveAirplaneScript.Instance.gameObject; } }

	public static void Hold(KeyCode key, bool down = true)
	{
		if (down) Host.Keys.Add(key); else Host.Keys.Remove(key);
	}
}

/// <summary>A flight after boarding: off on LeftControl, nose down on UpArrow through the rings, LeftAlt to brake
/// after the cruise, then level and down until the end menu opens.</summary>
static class Flight
{
	public const int Boarding = 1600;

	public static void Fly(int cruise)
	{
		Host.Frames(Boarding);
		Play.Hold(KeyCode.LeftControl);
		Host.Frames(700);
		Play.Hold(KeyCode.UpArrow);
		Host.Frames(cruise);
		Play.Hold(KeyCode.LeftAlt);
		Play.Hold(KeyCode.LeftControl, false);
		Host.Frames(200);
		Play.Hold(KeyCode.UpArrow, false);
		for (int i = 0; i < 600 && !UserInterface.instance.isEndGameMenuActive; i++) Host.Frame();
		Host.Frame();
	}
}
