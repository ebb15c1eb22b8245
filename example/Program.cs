// The start: runs the game from the menu, reads the player's commands from standard input, one a line,
// and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string Help = "commands: frames N, click X Y, type TEXT, key NAME, release NAME, tilt X Y Z, touch X Y, untouch, pick NAME, show NAME, "
		+ "answer yes|no, join ADDRESS PING, rpc NAME, remote N, sync, quit";

	public static void Main(string[] args)
	{
		// Any argument equal to --android switches to phone input (tilt and touch) instead of the
		// keyboard, and true asks for the settings last saved.
		Scenes.Start(args.Contains("--android"), true);
		Console.WriteLine(Help);
		Console.Write(Host.Print());
		string line;
		// Ends at end of input, or once the game calls Application.Quit, which sets
		// Host.QuitAsked.
		while (!Host.QuitAsked && (line = Console.ReadLine()) != null)
		{
			// Splits at the first space only, so "type hello world" gives the command "type" and
			// the rest "hello world" with its inner space kept.
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : "";
			if (words[0] == "quit") break;
			try
			{
				if (!Run(words[0], rest))
				{
					Console.WriteLine(Help);
					continue;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				// Bad numbers, unknown key names from Enum.Parse and too few arguments land here;
				// the line is echoed after a ? and no frames run.
				Console.WriteLine("? " + line);
				continue;
			}
			Console.Write(Host.Print());
		}
		// As the engine saves the settings when the program ends.
		PlayerPrefs.Save();
	}

	static float[] Numbers(string text)
	{
		// Invariant culture, so 0.5 parses whatever the machine's locale is; runs of spaces are
		// skipped.
		return text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
	}

	static bool Run(string command, string rest)
	{
		float[] n;
		switch (command)
		{
			case "frames":
				Host.Frames(int.Parse(rest));
				return true;
			// show only reads the scene and returns before the two frames below, so nothing
			// advances.
			case "show":
				GameObject go = GameObject.Find(rest);
				Console.WriteLine(go == null ? "no " + rest : rest + " at " + go.transform.position + " turned " + go.transform.eulerAngles);
				return true;
			case "click":
				n = Numbers(rest);
				Host.Click(n[0], n[1]);
				break;
			case "type":
				// The two characters \b become a backspace, which the focused TextField turns into
				// deleting one character, so "type ab\b" leaves "a".
				Host.Type(rest.Replace("\\b", "\b"));
				break;
			case "key":
				// A key stays held across frames until a matching release; GetKey and GetAxis read
				// this set.
				Host.Keys.Add(Enum.Parse<KeyCode>(rest));
				break;
			case "release":
				Host.Keys.Remove(Enum.Parse<KeyCode>(rest));
				break;
			case "tilt":
				n = Numbers(rest);
				Input.acceleration = new Vector3(n[0], n[1], n[2]);
				break;
			case "touch":
				n = Numbers(rest);
				Input.touches = new[] { new Touch { position = new Vector2(n[0], n[1]) } };
				break;
			case "untouch":
				Input.touches = new Touch[0];
				break;
			case "pick":
				Host.Pick(rest);
				break;
			case "answer":
				Host.AnswerConnect(rest == "yes");
				break;
			case "join":
				string[] join = rest.Split(' ');
				Host.JoinClient(join[0], int.Parse(join[1]));
				break;
			case "rpc":
				Host.ServerRPC(rest);
				break;
			case "remote":
				GameObject[] airs = GameObject.Find("NetworkGameController").GetComponent<NetworkGameController>().airs;
				// N indexes the planes the network level gave NetworkGameController, 0 to 2, and
				// the copy appears at the plane's start point.
				Host.RemoteInstantiate(airs[int.Parse(rest)], Scenes.PlaneStart, Quaternion.identity);
				break;
			case "sync":
				// This player's plane sends its pose to every remote copy.
				NetworkView[] views = GameObject.FindGameObjectsWithTag("networkPlane").Select(p => p.GetComponent<NetworkView>()).Where(v => v != null).ToArray();
				foreach (NetworkView remote in views.Where(v => !v.isMine))
					Host.SendState(views.First(v => v.isMine), remote);
				break;
			default:
				return false;
		}
		// The frame that takes the input, then one that draws its result.
		Host.Frames(2);
		return true;
	}
}
