using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests
{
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
		Host.Click(200 + 427 * column, 650);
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
		Host.JoinClient("127.0.0.2", 30);
		Host.Frame();
		string[] labels = Host.Drawing.Where(d => d.kind == "Label").Select(d => d.text.Trim('"')).ToArray();
		string address = Network.player.ipAddress;
		Assert.Equal(address, labels[1]);
		Assert.Equal(new[] { "0", address, "0", "1", "127.0.0.2", "30" }, labels.Skip(7));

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
		Host.Drawn field = Host.Drawing.Single(d => d.kind == "TextField");
		Host.Click(field.rect.x + 5, field.rect.y + 5);
		Host.Type(new string('\b', 20) + "127.0.0.1");
		Host.Frames(2);
		Assert.Equal("\"127.0.0.1\" (focused)", Host.Drawing.Single(d => d.kind == "TextField").text);

		Play.Click("Connect to server");
		Assert.True(Play.Shows("Connecting"));
		Host.AnswerConnect(false);
		Host.Frame();
		Assert.True(Play.Shows("Disconnected") && Play.Shows("Connect to server"));

		Play.Click("Connect to server");
		Host.AnswerConnect(true);
		Host.Frame();
		Assert.True(Network.isClient);
		Assert.Equal("127.0.0.1", Network.connections[0].ipAddress);
		Assert.True(Play.Shows("Wait while server starting the game") && Play.Shows("Client"));
		Play.Click("Disconnect from server");
		Assert.False(Network.isClient);
		Assert.True(Play.Shows("Put server IP adress here") && Play.Shows("Connect to server"));
		Play.Click("Back");
		Assert.True(Play.Shows("Create server"));
	}

	[Fact]
	public void NetworkGameSpawnsThePickedPlaneForThisPlayer()
	{
		GameObject plane = NetworkGame(1);
		Assert.Equal("Plane(Clone)", plane.name);
		Assert.Same(plane.transform, Camera.mainCamera.GetComponent<SmoothFollow>().target);
		Assert.DoesNotContain(Host.Drawing, d => d.rect.width == Screen.width * 0.33f);
		Host.Frame();
		Assert.Null(GameObject.Find("viezdnoi trapfbx1"));
		Play.Hold(KeyCode.LeftControl);
		Host.Frames(50);
		Assert.True(MoveAirplaneScript.Instance.speed > 1);
		Assert.NotEqual(Scenes.PlaneStart, plane.transform.position);
	}

	[Fact]
	public void RemoteCopiesFollowTheOwnersPose()
	{
		GameObject plane = NetworkGame(0);
		Play.Hold(KeyCode.LeftControl);
		Host.Frames(400);
		GameObject airs = GameObject.Find("NetworkGameController");
		GameObject copy = Host.RemoteInstantiate(airs.GetComponent<NetworkGameController>().airs[2], new Vector3(30, 5, 0), Quaternion.Euler(0, 90, 0));
		Host.Frame();
		Vector3 sent = plane.transform.position, sentForward = plane.transform.forward;
		float before = (copy.transform.position - sent).magnitude, turned = Vector3.Angle(copy.transform.forward, sentForward);
		Host.SendState(plane.GetComponent<NetworkView>(), copy.GetComponent<NetworkView>());
		Host.Frames(50);
		Assert.InRange((copy.transform.position - sent).magnitude, 0, before / 2);
		Assert.InRange(Vector3.Angle(copy.transform.forward, sentForward), 0, turned / 2);
	}
}
