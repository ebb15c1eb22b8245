using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	[Fact]
	public void MainMenuDrawsItsButtons()
	{
		Host.Reset();
		GameObject camera = new GameObject("Main Camera");
		MainMenu menu = camera.AddComponent<MainMenu>();
		menu.Multiplayer = true;
		menu.PlaneChange = false;
		Assert.NotNull(camera.GetComponent<MusicPlayer>());
		Assert.NotNull(camera.GetComponent<AudioSource>());

		Host.Frame();

		string[] labels = Host.Drawing.Where(d => d.kind == "Label").Select(d => d.text).ToArray();
		Assert.Contains("\"Single player\"", labels);
		Assert.Contains("\"Multiplayer\"", labels);
	}
}
