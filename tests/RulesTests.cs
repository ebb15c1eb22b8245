/*
 * Checks rules that the gameplay relies on: the string table's English fallback and its errors,
 * saved progress that never drops, sensors that stay triggered while any object is still inside
 * them, and brakes that stop at flying speed until the plane is set to head for the floor. Each
 * test builds its case through the Play and Host helpers and reads back static or saved state.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Rules that the jobs rest on.</summary>
public class RulesTests
{
	[Fact]
	public void StringsFallBackToEnglishAndUnknownOnesThrow()
	{
		// The key has only an English entry, so a Russian lookup falls back to it; adding the same
		// key twice throws ArgumentException.
		Interface.AddString("Rule test", "Rule test in English");
		Assert.Equal("Rule test in English", Interface.GetString("Rule test", SystemLanguage.Russian));
		Assert.Equal("Играть", Interface.GetString("Play", SystemLanguage.Russian));
		Assert.Throws<ArgumentException>(() => Interface.AddString("Rule test", "again"));
		Assert.Equal("String not found", Assert.Throws<Exception>(() => Interface.GetString("No such string")).Message);
	}

	[Fact]
	public void ProgressOnlyRises()
	{
		Play.Level(2, 0);
		// A stored value of 3 stays 3 after winning level 2, while a stored 0 becomes 2, so the
		// save keeps the larger value.
		PlayerPrefs.SetInt("completed", 3);
		UserInterface.instance.isEndGameMenuActive = UserInterface.instance.win = true;
		Host.Frame();
		Assert.Equal(3, PlayerPrefs.GetInt("completed"));
		PlayerPrefs.SetInt("completed", 0);
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("completed"));
	}

	[Fact]
	public void SensorsStayOnWhileAnythingIsStillInside()
	{
		Play.Level(1, 0);
		// Lifting the plane 50 units keeps the ground out of its sensors.
		Play.Plane.transform.position += new Vector3(0, 50, 0);
		Host.Frame();
		var sensors = new System.Collections.Generic.Dictionary<string, Func<bool>> {
			{ "SensorFront", () => SensorFrontScript.Triggered },
			{ "SensorRear", () => SensorRearScript.Triggered },
			{ "SensorFrontUp", () => SensorFrontUpScript.Triggered } };
		foreach (var sensor in sensors)
		{
			Vector3 at = GameObject.Find(sensor.Key).transform.position;
			// Two stones enter each sensor: lifting one leaves the sensor triggered, and lifting
			// both clears it.
			GameObject first = Stone(at), second = Stone(at);
			Host.Frame();
			second.transform.position += new Vector3(0, 10, 0);
			Host.Frame();
			Assert.True(sensor.Value(), sensor.Key);
			first.transform.position += new Vector3(0, 10, 0);
			Host.Frame();
			Assert.False(sensor.Value(), sensor.Key);
		}
	}

	static GameObject Stone(Vector3 at) { return Scenes.Box("Stone", at, new Vector3(0.1f, 0.1f, 0.1f), true); }

	[Fact]
	public void InTheAirBrakesStopAtFlyingSpeedUntilTheLastRing()
	{
		Play.Level(1, 0);
		// Boarding frames come first, then 700 frames of LeftControl for take-off, then 200 frames
		// of LeftAlt braking.
		Host.Frames(Flight.Boarding);
		Play.Hold(KeyCode.LeftControl);
		Host.Frames(700);
		Play.Hold(KeyCode.LeftControl, false);
		Play.Hold(KeyCode.LeftAlt);
		Host.Frames(200);
		MoveAirplaneScript plane = MoveAirplaneScript.Instance;
		float braked = plane.speed;
		// Braking ends at most one frame's step, SpeedCoeff × 0.02, under MinFlySpeed, and holds
		// there for the next 50 frames.
		Assert.InRange(braked, plane.MinFlySpeed - plane.SpeedCoeff * 0.02f, plane.MinFlySpeed);
		Host.Frames(50);
		Assert.Equal(braked, plane.speed);
		// With RotateToFloor set, the brakes may take the speed more than 0.5 below MinFlySpeed.
		plane.RotateToFloor = true;
		Host.Frames(50);
		Assert.True(plane.speed < plane.MinFlySpeed - 0.5f);
	}
}
