/*
 * Checks the music and sound players through the Host's frame loop and printout.
 * PlaysBothTracksUntilDisabled is shared by both music players. It counts which clip plays on each
 * frame, then switches the player's static flag off and on again. The sound test plays clips by
 * name and checks what the Host prints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	/// <summary>Over 40 one-second tracks the source plays both (between two tracks one frame may be silent);
	/// disabled through the player's flag, it stops.</summary>
	static void PlaysBothTracksUntilDisabled(AudioSource source, Action<bool> setEnabled)
	{
		HashSet<string> heard = new HashSet<string>();
		int silent = 0;
		// At 0.02 s per frame, 2000 frames make 40 seconds, about 40 one-second tracks, so up to
		// 41 silent frames allow one gap per track change.
		for (int i = 0; i < 2000; i++)
		{
			Host.Frame();
			if (source.isPlaying) heard.Add(source.clip.name);
			else silent++;
		}
		Assert.InRange(silent, 0, 41);
		Assert.Equal(new[] { "track1", "track2" }, heard.OrderBy(n => n));
		setEnabled(false);
		Host.Frame();
		// Turning the flag back on after a frame does not restart the source at once.
		setEnabled(true);
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void MusicPlaysRandomTracksOneAfterAnotherUntilDisabled()
	{
		// From a paused level to the menu: time stays stopped, and sound goes on.
		Play.Level(1, 0);
		Play.Click("pauseButton");
		Play.Click("menuButton");
		// Time stays stopped at 0, yet the music goes on changing tracks, and no click sound is
		// printed.
		Assert.Equal(0f, Time.timeScale);
		PlaysBothTracksUntilDisabled(Camera.mainCamera.audio, on => MusicPlayer.Enabled = on);
		Assert.DoesNotContain("click", Host.Print());
	}

	[Fact]
	public void MusicPlayerScriptPlaysWhereItIsPlaced()
	{
		Play.Start();
		PlaysBothTracksUntilDisabled(new GameObject("Radio").AddComponent<MusicPlayerScript>().audio, on => MusicPlayerScript.Enabled = on);
	}

	[Fact]
	public void SoundsPlayByNameWhileEnabled()
	{
		Play.Level(1, 0);
		Assert.Contains("planestart", Host.Print());
		Host.Frames(50);
		// An unknown name plays nothing; track2 is replaced by track1 before the check, so either
		// music track passes.
		SoundPlayer.PlaySound("knopka on");
		SoundPlayer.PlaySound("no such sound");
		Host.Frame();
		Assert.EndsWith("Playing: track1, knopka on", Host.Print().Trim().Replace("track2", "track1"));
		Host.Frames(50);
		// While disabled, the click is dropped rather than played later.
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
		// Unlike SoundPlayer, which ignores unknown names, SoundPlayerScript throws
		// KeyNotFoundException for them.
		Assert.Throws<KeyNotFoundException>(() => SoundPlayerScript.PlaySound("no such sound"));
	}
}
