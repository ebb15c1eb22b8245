/*
 * Drives the main menu: one test builds MainMenu by hand on a bare camera, the rest start it with
 * Play.Start, click drawn items by name or run Play.Example with text scripts of commands such as
 * "click x y", "show name" and "quit". They check the buttons drawn and their language, music and
 * sound options kept in PlayerPrefs, which levels open for the saved progress, choosing a plane
 * and the multiplayer lobbies. Host.Drawing holds the drawn entries, each with a kind, text and
 * rect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuDrawsItsButtons()
	{
		Host.Reset();
		GameObject camera = new GameObject("Main Camera");
		// Built by hand instead of through Play.Start so Multiplayer and PlaneChange can be set
		// before the first frame draws.
		MainMenu menu = camera.AddComponent<MainMenu>();
		menu.Multiplayer = true;
		menu.PlaneChange = false;
		// No frame has run yet; these parts come with AddComponent, which adds the types named by
		// RequireComponent before the component.
		Assert.NotNull(camera.GetComponent<MusicPlayer>());
		Assert.NotNull(camera.GetComponent<AudioSource>());

		Host.Frame();

		// Label texts are recorded with their quotes, hence the escaped quotes below.
		string[] labels = Host.Drawing.Where(d => d.kind == "Label").Select(d => d.text).ToArray();
		Assert.Contains("\"Single player\"", labels);
		Assert.Contains("\"Multiplayer\"", labels);
	}
}

public class MenuJobTests
{
	static string Centre(string text)
	{
		Host.Drawn d = Play.Find(text);
		// Invariant culture keeps a point as decimal separator; the Level1 rect [437.5,292.5
		// 90x90] would give "click 482.5 337.5".
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}\n", d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
	}

	[Fact]
	public void ExampleStartsAtTheMenuAndTakesCommands()
	{
		string text = Play.Example("click 640 320\nshow Model1\nquit\n");
		Assert.Contains("== menu", text);
		Assert.Contains("Button [437.5,292.5 90x90] Level1", text);
		Assert.Contains("Model1 at (0.0, 0.0, 10.0)", text);
	}

	[Fact]
	public void StartMenuShowsItsButtonsInTheSystemLanguage()
	{
		Play.Start();
		Assert.True(Play.Shows("Single player") && Play.Shows("Multiplayer") && Play.Shows("OptionsButton") && Play.Shows("Banner"));
		try
		{
			// The language is put back in finally so later tests run in English even when an
			// assertion fails.
			Application.systemLanguage = SystemLanguage.Russian;
			Play.Start();
			Assert.True(Play.Shows("Один игрок") && Play.Shows("Сетевая игра"));
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
	}

	[Fact]
	public void OptionsSwitchMusicAndSoundAndKeepTheChoice()
	{
		Play.Start();
		Play.Click("OptionsButton");
		// Each button is named for the current state, so clicking the On buttons turns music and
		// sound off.
		Play.Click("MusicButtonOn");
		Play.Click("SoundButtonOn");
		Assert.False(MusicPlayer.Enabled);
		Assert.False(SoundPlayer.Enabled);
		Assert.False(Camera.mainCamera.audio.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicPlayer"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundPlayer"));
		Assert.True(Play.Shows("MusicButtonOff") && Play.Shows("SoundButtonOff"));

		MusicPlayer.Enabled = SoundPlayer.Enabled = true;
		Application.LoadLevel("menu");
		// The statics are forced back on and the menu reloaded; two frames later they read 0 from
		// PlayerPrefs again.
		Host.Frames(2);
		Assert.False(MusicPlayer.Enabled);
		Assert.False(SoundPlayer.Enabled);

		Play.Click("OptionsButton");
		Play.Click("MusicButtonOff");
		Assert.True(MusicPlayer.Enabled);
		Assert.True(Camera.mainCamera.audio.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("MusicPlayer"));
		// Taken while MusicButtonOn is drawn, so this click line switches music off in the example
		// below.
		string musicOff = Centre("MusicButtonOn");
		Play.Click("BackButton");
		Assert.True(Play.Shows("Single player"));

		// Saved when the example ends, read back when it starts again.
		string options = Centre("OptionsButton");
		Play.Example(options + musicOff + "quit\n");
		Assert.Contains("MusicButtonOff", Play.Example(options, true));
	}

	[Fact]
	public void LevelChoiceOpensLevelsUpToTheProgress()
	{
		Play.Start();
		Play.Click("Single player");
		Assert.True(Play.Shows("Level1"));
		// With no progress saved, two levels show LockedButton, and clicking one changes nothing.
		Assert.Equal(2, Host.Drawing.Count(d => d.text == "LockedButton"));
		Play.Click("LockedButton");
		Assert.Equal(2, Host.Drawing.Count(d => d.text == "LockedButton"));
		Play.Click("BackButton");
		Assert.True(Play.Shows("Single player"));

		// completed = 2 opens Level2 and Level3 as well.
		PlayerPrefs.SetInt("completed", 2);
		Play.Click("Single player");
		Assert.True(Play.Shows("Level1") && Play.Shows("Level2") && Play.Shows("Level3"));
		Assert.False(Play.Shows("LockedButton"));
	}

	[Fact]
	public void PickingAPlaneLoadsTheLevelWithIt()
	{
		Play.Start();
		PlayerPrefs.SetInt("completed", 2);
		Play.Click("Single player");
		Play.Click("Level2");
		// Choosing a level leaves only the banner drawn until a plane is picked.
		Assert.Equal(new[] { "Banner" }, Host.Drawing.Select(d => d.text));
		Host.Pick("Model2");
		Host.Frames(2);

		Assert.Equal("level2", Application.loadedLevelName);
		GameObject[] planes = GameObject.FindGameObjectsWithTag("plane");
		Assert.Single(planes);
		// The single plane tagged plane is the Selector's objs[2], matching Model2, and CameraLink
		// sits 3 units above it.
		Assert.Same(Camera.mainCamera.GetComponent<Selector>().objs[2], planes[0]);
		Assert.Equal(3f, GameObject.Find("CameraLink").transform.position.y - planes[0].transform.position.y, 3);
	}

	[Fact]
	public void MultiplayerLoadsTheChosenLobby()
	{
		Play.Start();
		Play.Click("Multiplayer");
		Assert.True(Play.Shows("BTButton") && Play.Shows("WFButton"));
		Play.Click("BackButton");
		Play.Click("Multiplayer");
		Play.Click("BTButton");
		Assert.Equal("BTNetworkLoader", Application.loadedLevelName);

		Play.Start();
		Play.Click("Multiplayer");
		Play.Click("WFButton");
		Assert.Equal("WFNetworkLoader", Application.loadedLevelName);

		Play.Start();
		// With WFMultiplayer off, Multiplayer skips the lobby choice and loads the BT lobby at
		// once.
		Camera.mainCamera.GetComponent<MainMenu>().WFMultiplayer = false;
		Play.Click("Multiplayer");
		Assert.Equal("BTNetworkLoader", Application.loadedLevelName);
	}

	[Fact]
	public void CloseButtonQuitsOnThePhone()
	{
		Play.Start(true);
		Play.Click("CloseButton");
		Assert.True(Host.QuitAsked);
	}
}
