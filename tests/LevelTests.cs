/*
 * Plays levels through the Play, Host, Flight and Scenes helpers and checks boarding, flying by
 * keys or by touch and tilt, rings, landing, crashing, pausing, the cockpit camera and the
 * pointer. Each test starts with Play.Level, then holds keys, clicks drawn buttons or sets Input,
 * advances a counted number of Host frames and asserts on scene objects and on static state such
 * as UserInterface.instance, MoveAirplaneScript.Instance, ControlScript and PlayerPrefs. Frame
 * counts add up within a test, so changing one shifts every later check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void PassengersBoardBeforeThePlaneMayMove()
	{
		Play.Level(1, 0);
		Vector3 start = Play.Plane.transform.position;
		// The trap is looked up before any frame runs, while it still exists; its Walkers and
		// WalkersDone counts are compared once boarding ends.
		Trap trap = GameObject.Find("viezdnoi trapfbx0").GetComponent<Trap>();
		Play.Hold(KeyCode.LeftControl);
		// Throttle is held and the camera button clicked during boarding: the click must not enter
		// the cockpit, and for the next 300 frames the plane must not move although the throttle
		// is down.
		Play.Click("CameraButton");
		Assert.False(UserInterface.instance.InCab);
		Host.Frames(300);
		Assert.NotNull(GameObject.Find("Walker(Clone)"));
		Assert.Equal(start, Play.Plane.transform.position);

		Host.Frames(1000);
		// After 1300 frames in all, every walker has reached the trap and no walker clone is left.
		Assert.Equal(trap.Walkers, trap.WalkersDone);
		Assert.Null(GameObject.Find("Walker(Clone)"));
		Host.Frames(300);
		// Assert.True with == is used, not Assert.Null: the variable still holds the trap, and
		// only the engine's overloaded == counts a destroyed object as null.
		Assert.True(trap == null);
		Host.Frames(10);
		// The throttle has been held since the start, so once the trap is gone ten frames are
		// enough for the plane to leave its starting point.
		Assert.NotEqual(start, Play.Plane.transform.position);
	}

	[Fact]
	public void KeysFlyThePlaneAndTurnTheGauges()
	{
		Play.Level(1, 0);
		// Runs past boarding, which held the plane in place in the test above.
		Host.Frames(Flight.Boarding);
		Transform propeller = GameObject.Find("Propeller").transform;
		Quaternion still = propeller.rotation;
		Play.Hold(KeyCode.LeftControl);
		Host.Frames(100);
		MoveAirplaneScript plane = MoveAirplaneScript.Instance;
		// After 100 frames of throttle the plane is rolling, faster than 5 but still below
		// MinFlySpeed.
		Assert.True(plane.speed > 5 && plane.speed < plane.MinFlySpeed);
		Assert.Equal(plane.speed / plane.MaxSpeed, Rotate1.Instance.currentValue, 0.01);
		Assert.NotEqual(still, propeller.rotation);
		// The gauge value, about speed / MaxSpeed, turns the needle over 180 degrees from -90: a
		// value of 0.25 gives 180 * 0.25 - 90 = -45 degrees.
		Assert.Equal(180 * Rotate1.Instance.currentValue - 90, Play.Find("rotatingObjectTexture").angle, 0.1);

		Host.Frames(600);
		Assert.False(GroundTriggerScript.Triggered);
		// 600 more frames of throttle lift the plane above 5 without setting off the ground
		// trigger.
		Assert.True(plane.transform.position.y > 5);
		Play.Hold(KeyCode.UpArrow);
		Host.Frames(50);
		Assert.InRange(plane.transform.eulerAngles.x, 30, 90);
		Play.Hold(KeyCode.UpArrow, false);
		Play.Hold(KeyCode.LeftArrow);
		Host.Frames(50);
		Assert.InRange(plane.transform.eulerAngles.z, 1, 90);
		// Yaw wraps below 360: a left turn of 1 to 90 degrees reads back as 359 down to 270.
		Assert.InRange(plane.transform.eulerAngles.y, 270, 359);
		float speed = plane.speed;
		Play.Hold(KeyCode.LeftControl, false);
		Play.Hold(KeyCode.LeftAlt);
		Host.Frames(10);
		Assert.True(plane.speed < speed);

		// With no throttle, speed settles at flying speed, where pitch still answers.
		Play.Hold(KeyCode.LeftArrow, false);
		Play.Hold(KeyCode.LeftAlt, false);
		Host.Frames(50);
		// Exact equality: 50 frames bring speed down to MinFlySpeed and hold it there rather than
		// letting it fall below.
		Assert.Equal(plane.MinFlySpeed, plane.speed);
		Play.Hold(KeyCode.DownArrow);
		Host.Frames(10);
		// A pitch of -2 to -10 degrees reads back as 358 down to 350.
		Assert.InRange(plane.transform.eulerAngles.x, 350, 358);
	}
}

public class FlightEndTests
{
	[Fact]
	public void TiltAndTouchesFlyThePlaneOnThePhone()
	{
		// The third argument is true for this phone test, whose controls come from Input.touches
		// and Input.acceleration instead of keys.
		Play.Level(1, 0, true);
		Host.Frames(Flight.Boarding);
		// A single touch on the right, at x 1200, keeps SpeedUp on while it stays.
		Input.touches = new[] { new Touch { position = new Vector2(1200, 200) } };
		Host.Frames(100);
		Assert.True(ControlScript.SpeedUp);
		Assert.True(MoveAirplaneScript.Instance.speed > 5);

		Input.acceleration = new Vector3(0, -0.25f, 0);
		Input.touches = new[] { new Touch { position = new Vector2(100, 400) } };
		// Two frames pass the new touch and tilt to ControlScript: a touch at x 100 clears SpeedUp
		// and steers negative, and an acceleration y of -0.25 reads as a Vertical of 0.15.
		Host.Frames(2);
		Assert.False(ControlScript.SpeedUp);
		Assert.Equal(0.15f, ControlScript.Vertical, 3);
		Assert.True(ControlScript.Horizontal < 0);
		Input.touches = new[] { new Touch { position = new Vector2(1200, 400) } };
		Host.Frames(2);
		Assert.True(ControlScript.Horizontal > 0);
	}

	[Fact]
	public void RingsGoAsThePlanePassesAndTheLastStartsTheApproach()
	{
		Play.Level(1, 0);
		Host.Frames(Flight.Boarding);
		// The box sits 0.4 above and 0.5 behind the plane's position and is small, so it meets
		// only the body; after two frames of that contact it must still exist.
		GameObject touchedByTheBodyOnly = Scenes.Box("Circle", Play.Plane.transform.position + new Vector3(0, 0.4f, -0.5f), new Vector3(0.5f, 0.1f, 0.5f), true);
		touchedByTheBodyOnly.AddComponent<Circle>();
		Host.Frames(2);
		Assert.True(touchedByTheBodyOnly != null);
		// Removed so that GameObject.Find("Circle") below finds only the level's own rings.
		Object.Destroy(touchedByTheBodyOnly);

		Play.Hold(KeyCode.LeftControl);
		Host.Frames(700);
		Play.Hold(KeyCode.UpArrow);
		Host.Frames(650);
		// After 1350 frames of throttle, the last 650 climbing, the first Circle found sits at
		// Scenes.Rings[2], and the approach has not started while it remains.
		Assert.Equal(Scenes.Rings[2], GameObject.Find("Circle").transform.position);
		Assert.False(MoveAirplaneScript.Instance.RotateToFloor);
		Host.Frames(250);
		Assert.Null(GameObject.Find("Circle"));
		Assert.True(MoveAirplaneScript.Instance.RotateToFloor);
	}

	[Fact]
	public void LandingOnTheSecondAirdromeWins()
	{
		Play.Level(1, 0);
		// Progress is reset so the win can be seen to raise completed from 0 to 1 here and to 2 on
		// level 2.
		PlayerPrefs.SetInt("completed", 0);
		Flight.Fly(1000);
		Assert.True(UserInterface.instance.win);
		string screen = Host.Print();
		Assert.Contains("GUIText \"You win!\"", screen);
		Assert.Contains("win8", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("completed"));
		Assert.True(Play.Shows("menuButton") && Play.Shows("restartButton"));
		Play.Click("nextLevelButton");
		Assert.Equal("level2", Application.loadedLevelName);

		// The sensors that the last ring was destroyed in start clear on the next level.
		Play.Hold(KeyCode.LeftAlt, false);
		Flight.Fly(1000);
		Assert.True(UserInterface.instance.win);
		Assert.Equal(2, PlayerPrefs.GetInt("completed"));
	}

	[Fact]
	public void TouchingAnythingElseCrashes()
	{
		Play.Level(3, 1);
		Flight.Fly(800);
		Assert.True(UserInterface.instance.game_over);
		string screen = Host.Print();
		Assert.Contains("GUIText \"Game over\"", screen);
		Assert.Contains("loose8", screen);
		Assert.True(Play.Shows("menuButton") && Play.Shows("restartButton") && !Play.Shows("nextLevelButton"));
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		// A crash slows time to 0.75, detaches the camera link and spawns an explosion; restart
		// must put timeScale back to 1.
		Assert.Equal(0.75f, Time.timeScale);
		Assert.Null(GameObject.Find("CameraLink").transform.parent);
		Play.Click("restartButton");
		Assert.Equal("level3", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}
}

public class InGameUiTests
{
	[Fact]
	public void PauseStopsTimeUntilPlay()
	{
		Play.Level(1, 0);
		Play.Click("pauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Shows("menuButton") && Play.Shows("restartButton") && Play.Shows("playButton"));
		Assert.False(Play.Shows("pauseButton"));
		Play.Click("playButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Play.Shows("pauseButton"));
	}

	[Fact]
	public void CameraButtonSwitchesToTheCockpitAndBack()
	{
		Play.Level(1, 0);
		Host.Frames(Flight.Boarding);
		Transform camera = Camera.mainCamera.transform;
		UserInterface ui = UserInterface.instance;
		Play.Click("CameraButton");
		Assert.True(ui.InCab);
		Assert.True(GameObject.Find("kabina").renderer.enabled);
		Assert.False(Play.Plane.renderer.enabled);
		// In the cockpit the main camera rides on CameraLink with SmoothFollow off, and A1 and A2
		// trade places.
		Assert.Same(GameObject.Find("CameraLink").transform, camera.parent);
		Assert.False(camera.GetComponent<SmoothFollow>().enabled);
		Assert.False(ui.A1.activeSelf);
		Assert.True(ui.A2.activeSelf);
		Assert.Contains("knopka off", Host.Print());

		// A second click restores every one of those settings, and the drawn texture changes from
		// "knopka off" to "knopka on".
		Play.Click("CameraButton");
		Assert.False(ui.InCab);
		Assert.False(GameObject.Find("kabina").renderer.enabled);
		Assert.True(Play.Plane.renderer.enabled);
		Assert.Null(camera.parent);
		Assert.True(camera.GetComponent<SmoothFollow>().enabled);
		Assert.True(ui.A1.activeSelf && !ui.A2.activeSelf);
		Assert.Contains("knopka on", Host.Print());
	}

	[Fact]
	public void PointerFacesTheSecondAirdrome()
	{
		Play.Level(1, 0);
		Transform plane = Play.Plane.transform;
		// The plane is put at (40, 10, 0) and turned 30 degrees in yaw so the airdrome is off its
		// nose; one frame lets the pointer update.
		plane.position = new Vector3(40, 10, 0);
		plane.Rotate(0, 30, 0);
		Host.Frame();
		Vector3 airdrome2 = GameObject.Find("airdrome2").transform.position;
		Transform pointer = GameObject.Find("Pointer").transform;
		Assert.InRange(Vector3.Angle(pointer.forward, airdrome2 - pointer.position), 0, 0.1f);
		// GetDirectionToAirdrome must match, to three decimals, the angle between the plane's
		// forward and the line to airdrome2.
		Assert.Equal(Vector3.Angle(plane.forward, airdrome2 - plane.position), MoveAirplaneScript.Instance.GetDirectionToAirdrome(), 3);
	}
}
