/*
 * Puts single components that the example's scenes do not place onto bare objects inside level 1,
 * sets their fields by hand and checks what they do through transforms, the HUD text and drawn
 * items. Part builds such an object, and Acceleration reads the HUD's "Acl: " value. Fields are
 * always set on the returned component before any frame runs. Level 1 is loaded first in every
 * test so that UserInterface.instance and the frame loop exist.
 */
using UnityEngine;
using Xunit;

/// <summary>Parts that a level may hold and the example's scenes don't place, put on objects as a scene would.</summary>
public class PartsTests
{
	static T Part<T>(string name, Vector3 position) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	static float Acceleration()
	{
		string text = UserInterface.instance.LeftUpText;
		// The 5 skips "Acl: " itself, and the value runs to the next newline, so "Acl: 2.5\n"
		// reads as 2.5.
		int at = text.IndexOf("Acl: ") + 5;
		return float.Parse(text.Substring(at, text.IndexOf('\n', at) - at), System.Globalization.CultureInfo.CurrentCulture);
	}

	[Fact]
	public void PlaneScriptFliesByItsBoundButtonsAndEndsOnContact()
	{
		Play.Level(1, 0);
		GameObject glider = new GameObject("Glider");
		glider.transform.position = new Vector3(50, 20, 0);
		glider.transform.rotation = Quaternion.Euler(0, 90, 0);
		// With gravity off, the glider's height changes only through PlaneScript.
		glider.AddComponent<Rigidbody>().useGravity = false;
		glider.AddComponent<BoxCollider>();
		PlaneScript plane = glider.AddComponent<PlaneScript>();
		plane.AccelerationMod = 10;
		plane.MaxAcceleration = 5;
		plane.SpeedUpCoeff = 20;
		plane.MaxSpeed = 30;
		plane.MinFlySpeed = 15;
		plane.MaxHeight = 200;
		plane.VerticalAngleChangeCoeff = plane.HorizontalAngleChangeCoeff = 1;
		plane.OnGroundStrafeCoeff = 10;
		// Fifty SpeedUp calls, each followed by a frame, give the glider forward speed along +x
		// and fill the HUD.
		for (int i = 0; i < 50; i++)
		{
			plane.SpeedUp();
			Host.Frame();
		}
		Assert.True(UserInterface.instance.LeftUpInfo);
		Assert.StartsWith("Speed: ", UserInterface.instance.LeftUpText);
		Assert.True(glider.GetComponent<Rigidbody>().velocity.x > 1);
		float acceleration = Acceleration();
		// A single SpeedDown must lower the reported acceleration within one frame.
		plane.SpeedDown();
		Host.Frame();
		Assert.True(Acceleration() < acceleration);

		// Heading +x, a roll turns about the plane's own forward axis: euler z, not x.
		plane.ChangeHorizontalAngle(1);
		Host.Frames(5);
		Assert.InRange(glider.transform.eulerAngles.z, 1, 90);
		Assert.Equal(0f, glider.transform.eulerAngles.x, 2);
		plane.ChangeHorizontalAngle(0);
		plane.ChangeVerticalAngle(1);
		Host.Frames(5);
		Assert.NotEqual(0f, glider.transform.eulerAngles.x);

		// At height 0 the glider is on the ground: there the strafe turns its heading past 90.5
		// degrees while the roll stays 0, and the contact ends the game.
		glider.transform.position = new Vector3(50, 0, 0);
		glider.transform.rotation = Quaternion.Euler(0, 90, 0);
		plane.ChangeHorizontalAngle(1);
		plane.StrafeRight();
		Host.Frames(10);
		Assert.Matches("Strafe: [0-9.]+$", UserInterface.instance.LeftUpText);
		Assert.InRange(glider.transform.eulerAngles.y, 90.5f, 180);
		Assert.Equal(0f, glider.transform.eulerAngles.z, 2);
		Assert.True(UserInterface.instance.isEndGameMenuActive && UserInterface.instance.game_over);
		// Moving the glider onto Scenes.Airdrome2 turns the ended game into a win that offers the
		// next level.
		glider.transform.position = Scenes.Airdrome2;
		Host.Frames(2);
		Assert.True(UserInterface.instance.win);
		Assert.True(Play.Shows("nextLevelButton"));
	}

	[Fact]
	public void Rotate2TurnsItsNeedleOverTheRange()
	{
		Play.Level(1, 0);
		Rotate2 gauge = Part<Rotate2>("Compass", Vector3.zero);
		gauge.rotatingObjectTexture = new Texture2D(1, 1) { name = "needle" };
		// The needle angle is maxAngle times currentValue: 270 × 0.25 = 67.5.
		gauge.maxAngle = 270;
		gauge.currentValue = 0.25f;
		Host.Frame();
		Assert.Equal(67.5f, Play.Find("needle").angle);
	}

	[Fact]
	public void RotatorsSpinAndOrbit()
	{
		Play.Level(1, 0);
		Rotator2 spinner = Part<Rotator2>("Spinner", new Vector3(5, 0, 0));
		spinner.gameObject.AddComponent<Renderer>();
		spinner.Speed = 90;
		RotateAroundScript orbiter = Part<RotateAroundScript>("Orbiter", new Vector3(10, 0, 0));
		orbiter.RotatePoint = new GameObject("Hub").transform;
		orbiter.Speed = 90;
		// Fifty frames make one second at 0.02 s each, so 90 degrees per second gives a quarter
		// turn: the spinner yaws 90 degrees in place, and the orbiter swings from (10, 0, 0)
		// around the hub at the origin to (0, 0, -10).
		Host.Frames(50);
		Assert.Equal(90f, spinner.transform.eulerAngles.y, 1);
		Assert.Equal(5f, spinner.transform.position.x, 3);
		Assert.Equal(0f, orbiter.transform.position.x, 2);
		Assert.Equal(-10f, orbiter.transform.position.z, 2);
	}

	[Fact]
	public void LocatorFacesItsPoint()
	{
		Play.Level(1, 0);
		Locator marker = Part<Locator>("Marker", new Vector3(0, 5, 0));
		marker.Point = new GameObject("Target").transform;
		// The target is offset by (10, 0, 10) at the same height, so the marker's yaw is atan2(10,
		// 10) = 45 degrees.
		marker.Point.position = new Vector3(10, 5, 10);
		Host.Frame();
		Assert.Equal(45f, marker.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void CameraRotatorRollsOutAndBackOnceWithOneVibration()
	{
		Play.Level(1, 0);
		CameraRotator rotator = Part<CameraRotator>("Shaker", Vector3.zero);
		rotator.transform.rotation = Quaternion.Euler(0, 90, 0);
		// Rotate vibrates once, at the call itself and not over the following frames.
		rotator.Rotate();
		Assert.Equal(1, Host.Vibrations);
		float left = 0, right = 0;
		for (int i = 0; i < 200; i++)
		{
			Host.Frame();
			float roll = rotator.transform.eulerAngles.z;
			// A roll above 180 degrees counts as a left tilt of 360 minus the roll, so 350 gives
			// 10; a roll below 180 counts as a right tilt.
			left = System.Math.Max(left, roll > 180 ? 360 - roll : 0);
			right = System.Math.Max(right, roll < 180 ? roll : 0);
		}
		// Each side peaks within one degree above Angle; after that the rotation holds still and
		// the up axis is back near world up.
		Assert.InRange(left, rotator.Angle, rotator.Angle + 1);
		Assert.InRange(right, rotator.Angle, rotator.Angle + 1);
		Quaternion rest = rotator.transform.rotation;
		Host.Frames(20);
		Assert.Equal(rest, rotator.transform.rotation);
		Assert.InRange(Vector3.Angle(rotator.transform.up, Vector3.up), 0, 1);
	}

	[Fact]
	public void TestScriptShowsTheInput()
	{
		Play.Level(1, 0);
		Part<testScript>("Input", Vector3.zero);
		Play.Hold(KeyCode.UpArrow);
		Host.Frame();
		// Holding UpArrow gives a Vertical axis of 1 and VB true, while the horizontal values stay
		// 0 and False.
		Assert.Equal("Vertical: 1\nHorizontal: 0\nVB: True\nHB: False", UserInterface.instance.LeftUpText);
	}
}
