/*
 * Drives the multiplayer menus and network game through the Play and Host test helpers, checking
 * what is drawn on screen and the state of Unity's Network class. Lobby opens the multiplayer
 * screen from a fresh start, and every test begins there. NetworkGame builds on it to host a game
 * and pick a plane. FlyAmongRemotePlanes instead replays a scripted example that adds two remote
 * planes. The tests cover hosting, joining a server, spawning this player's plane, and how remote
 * copies take a synced pose.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	/// <summary>
	/// Starts play from scratch and opens the multiplayer screen, asserting that both the host and
	/// join choices are offered before any test goes on.
	/// </summary>
	static void Lobby()
	{
		Play.Start();
		Play.Click("Multiplayer");
		Play.Click("WFButton");
		Assert.True(Play.Shows("Create server") && Play.Shows("Join to server"));
	}

	/// <summary>Hosts a game, starts it and picks a plane by its screen column.</summary>
	static GameObject NetworkGame(int column)
	{
		Lobby();
		Play.Click("Create server");
		Play.Click("Start game");
		Assert.Equal("NetworkGame", Application.loadedLevelName);
		// Plane columns sit 427 pixels apart from x 200, so column 0 clicks (200, 650), column 1
		// clicks (627, 650) and column 2 clicks (1054, 650).
		Host.Click(200 + 427 * column, 650);
		// Two frames pass before Instance is read, so the picked plane is spawned and its
		// MoveAirplaneScript is in place.
		Host.Frames(2);
		return MoveAirplaneScript.Instance.gameObject;
	}

	[Fact]
	public void HostingShowsTheAddressAndPlayersAndStartsTheGame()
	{
		Lobby();
		Play.Click("Create server");
		Assert.True(Network.isServer);
		Assert.True(Play.Shows("Provide IP adress to your friends") && Play.Shows("Server"));
		// The joined client's address and number then appear as a row of the player list beside
		// the server's own row.
		Host.JoinClient("127.0.0.2", 30);
		Host.Frame();
		// Labels are taken in drawing order with their quotes trimmed: index 1 holds the server
		// address, and from index 7 the list reads one row per player, server first.
		string[] labels = Host.Drawing.Where(d => d.kind == "Label").Select(d => d.text.Trim('"')).ToArray();
		string address = Network.player.ipAddress;
		Assert.Equal(address, labels[1]);
		Assert.Equal(new[] { "0", address, "0", "1", "127.0.0.2", "30" }, labels.Skip(7));

		// Back must shut the server down; the second Create server and Start game then still reach
		// the network level.
		Play.Click("Back");
		Assert.False(Network.isServer);
		Assert.True(Play.Shows("Create server"));
		Play.Click("Create server");
		Play.Click("Start game");
		Assert.Equal("NetworkGame", Application.loadedLevelName);
	}

	[Fact]
	public void JoiningConnectsToTheTypedAddressAndWaitsForTheServer()
	{
		Lobby();
		Play.Click("Join to server");
		Assert.True(Play.Shows("Put server IP adress here"));
		// Clicking 5 pixels inside the field focuses it, and 20 backspaces clear whatever address
		// it held before.
		Host.Drawn field = Host.Drawing.Single(d => d.kind == "TextField");
		Host.Click(field.rect.x + 5, field.rect.y + 5);
		Host.Type(new string('\b', 20));
		Host.Frames(2);
		// The field is drawn as its quoted text plus " (focused)", so empty quotes prove the field
		// was cleared.
		Assert.Equal("\"\" (focused)", Host.Drawing.Single(d => d.kind == "TextField").text);
		// With an empty address, Connect leaves the peer type Disconnected instead of starting a
		// connection.
		Play.Click("Connect to server");
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.True(Play.Shows("Disconnected"));

		Host.Type("127.0.0.1");
		Host.Frames(2);
		Assert.Equal("\"127.0.0.1\" (focused)", Host.Drawing.Single(d => d.kind == "TextField").text);
		Play.Click("Connect to server");
		Assert.True(Play.Shows("Connecting"));
		// A refused connection returns the menu to Disconnected with the Connect button offered
		// again.
		Host.AnswerConnect(false);
		Host.Frame();
		Assert.True(Play.Shows("Disconnected") && Play.Shows("Connect to server"));

		Play.Click("Connect to server");
		Host.AnswerConnect(true);
		Host.Frame();
		Assert.True(Network.isClient);
		Assert.Equal("127.0.0.1", Network.connections[0].ipAddress);
		Assert.True(Play.Shows("Wait while server starting the game") && Play.Shows("Client"));
		// Disconnecting goes back to the address entry view, not the lobby; only Back reaches the
		// lobby.
		Play.Click("Disconnect from server");
		Assert.False(Network.isClient);
		Assert.True(Play.Shows("Put server IP adress here") && Play.Shows("Connect to server"));
		Play.Click("Back");
		Assert.True(Play.Shows("Create server"));

		// The server starts the game: its RPC loads the network game here, where a column picks a plane.
		Play.Click("Join to server");
		Play.Click("Connect to server");
		Host.AnswerConnect(true);
		Host.ServerRPC("StartGame");
		Host.Frame();
		Assert.Equal("NetworkGame", Application.loadedLevelName);
		// Column 0, as traced in NetworkGame.
		Host.Click(200, 650);
		Host.Frames(2);
		// isMine shows that the plane was spawned by this client rather than by the server.
		Assert.True(MoveAirplaneScript.Instance.networkView.isMine);
	}

	[Fact]
	public void NetworkGameSpawnsThePickedPlaneForThisPlayer()
	{
		// Column 1 clicks (627, 650).
		GameObject plane = NetworkGame(1);
		Assert.Equal("Plane(Clone)", plane.name);
		Assert.Same(plane.transform, Camera.mainCamera.GetComponent<SmoothFollow>().target);
		// After the pick, no drawn element a third of the screen wide is left.
		Assert.DoesNotContain(Host.Drawing, d => d.rect.width == Screen.width * 0.33f);
		Host.Frame();
		Assert.Null(GameObject.Find("viezdnoi trapfbx1"));
		// Holding LeftControl for 50 frames must raise speed above 1 and move the plane off
		// Scenes.PlaneStart.
		Play.Hold(KeyCode.LeftControl);
		Host.Frames(50);
		Assert.True(MoveAirplaneScript.Instance.speed > 1);
		Assert.NotEqual(Scenes.PlaneStart, plane.transform.position);
	}

	/// <summary>The example hosts a game, picks the first column's plane and takes off; remote players' planes 1 and 2
	/// appear where this one starts, before the pick when atSpawn, else after the take-off; it flies nose down for 100
	/// frames, then the commands given. This player's plane comes first.</summary>
	static GameObject[] FlyAmongRemotePlanes(bool atSpawn, string then, out string screen)
	{
		// The remote lines go in before the plane pick when atSpawn is set, otherwise after the
		// 700 take-off frames.
		string remotes = "remote 1\nremote 2\n";
		// The example's click at (200, 650) picks column 0; the text in then runs after the 100
		// nose-down frames.
		screen = Play.Example("click 590 470\nclick 750 360\nclick 640 216\nclick 640 504\n" + (atSpawn ? remotes : "") + "click 200 650\n"
			+ "key LeftControl\nframes 700\n" + (atSpawn ? "" : remotes) + "key UpArrow\nframes 100\n" + then);
		Assert.DoesNotContain("Game over", screen);
		// Only tagged planes with a NetworkView count, and ordering by !isMine puts this player's
		// plane first because false sorts before true.
		GameObject[] planes = GameObject.FindGameObjectsWithTag("networkPlane").Where(p => p.GetComponent<NetworkView>() != null)
			.OrderBy(p => !p.GetComponent<NetworkView>().isMine).ToArray();
		Assert.Equal(3, planes.Length);
		Assert.Same(planes[0], MoveAirplaneScript.Instance.gameObject);
		// A pitch of 30 to 90 degrees confirms the plane is nose down after the UpArrow frames.
		Assert.InRange(planes[0].transform.eulerAngles.x, 30, 90);
		return planes;
	}

	[Fact]
	public void RemotePlanesStayUntilTheOwnersPoseComesThenTakeIt()
	{
		// Other planes at the spawn neither hold this one's sensors on the ground nor move themselves.
		foreach (GameObject copy in FlyAmongRemotePlanes(true, "", out _).Skip(1))
			Assert.InRange((copy.transform.position - Scenes.PlaneStart).magnitude, 0, 0.01f);

		// The example prints this plane's pose, syncs it, then runs 300 frames so the remote
		// copies can take it.
		GameObject[] planes = FlyAmongRemotePlanes(false, "show Plane(Clone)\nsync\nframes 300\n", out string screen);
		// Single demands exactly one printed pose; the groups give x, y, z and pitch, parsed with
		// the invariant culture so the decimal point reads the same on any machine.
		float[] sent = Regex.Matches(screen, @"Plane\(Clone\) at \((.*), (.*), (.*)\) turned \((.*), .*, .*\)").Single().Groups
			.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();
		foreach (GameObject copy in planes.Skip(1))
		{
			// Each remote copy must lie within 0.3 units of the sent position and within 0.3
			// degrees of the sent pitch.
			Assert.InRange((copy.transform.position - new Vector3(sent[0], sent[1], sent[2])).magnitude, 0, 0.3f);
			Assert.Equal(sent[3], copy.transform.eulerAngles.x, 0.3f);
		}
	}
}
