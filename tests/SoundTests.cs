using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	/// <summary>The tracks that the source plays over 40 one-second tracks; between two tracks one frame may be silent.</summary>
	static string[] Listen(AudioSource source)
	{
		HashSet<string> heard = new HashSet<string>();
		int silent = 0;
		for (int i = 0; i < 2000; i++)
		{
			Host.Frame();
			if (source.isPlaying) heard.Add(source.clip.name);
			else silent++;
		}
		Assert.InRange(silent, 0, 41);
		return heard.OrderBy(n => n).ToArray();
	}

	[Fact]
	public void MusicPlaysRandomTracksOneAfterAnotherUntilDisabled()
	{
		Play.Start();
		AudioSource music = Camera.mainCamera.audio;
		Assert.Equal(new[] { "track1", "track2" }, Listen(music));
		MusicPlayer.Enabled = false;
		Host.Frame();
		MusicPlayer.Enabled = true;
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void MusicPlayerScriptPlaysWhereItIsPlaced()
	{
		Play.Start();
		AudioSource radio = new GameObject("Radio").AddComponent<MusicPlayerScript>().audio;
		Assert.Equal(new[] { "track1", "track2" }, Listen(radio));
		MusicPlayerScript.Enabled = false;
		Host.Frame();
		MusicPlayerScript.Enabled = true;
		Assert.False(radio.isPlaying);
	}

	[Fact]
	public void SoundsPlayByNameWhileEnabled()
	{
		Play.Level(1, 0);
		Assert.Contains("planestart", Host.Print());
		Host.Frames(50);
		SoundPlayer.PlaySound("knopka on");
		SoundPlayer.PlaySound("no such sound");
		Host.Frame();
		Assert.EndsWith("Playing: track1, knopka on", Host.Print().Trim().Replace("track2", "track1"));
		Host.Frames(50);
		SoundPlayer.Enabled = false;
		SoundPlayer.PlaySound("click");
		Host.Frame();
		SoundPlayer.Enabled = true;
		Assert.DoesNotContain("click", Host.Print());

		new GameObject("Speaker").AddComponent<SoundPlayerScript>();
		Host.Frame();
		SoundPlayerScript.PlaySound("win8");
		Host.Frame();
		Assert.Contains("win8", Host.Print());
		Assert.Throws<KeyNotFoundException>(() => SoundPlayerScript.PlaySound("no such sound"));
	}
}
