/*
 * Turns player input into shared static axis values each frame. In the editor they come from the
 * keyboard axes, with Left Control and Left Alt driving SpeedUp and SpeedDown. On a device they
 * come from the accelerometer, measured against a fixed rest tilt. Only the locally owned
 * instance, or any instance while offline, writes them, and only once MoveAirplaneScript.Instance
 * exists. IsVertical and IsHorizontal compare those statics with the Instance threshold.
 */
using UnityEngine;

public class ControlScript : MonoBehaviour {

	Vector3 startAxe;
	public static bool SpeedUp;
	public static bool SpeedDown;
	public float Treshold = 0.0000000001f;
	public float VerticalSens = 0.75f;
	public float HorizontalSens = 0.05f;
	public static float Vertical;
	public static float Horizontal;
	public static float HandledHorizontal;
	public static ControlScript Instance;

	// Use this for initialization
	void Start () {
		// Instance and the rest tilt are set only for the owned network object or when no session
		// runs. Accelerometer y is measured from -0.45, so a device held at y = -0.45 gives zero
		// vertical input.
		if (networkView != null && networkView.isMine) {
				Instance = this;
				startAxe = new Vector3 (0, -0.45f, 0);
		} else if (Network.peerType == NetworkPeerType.Disconnected) {
				Instance = this;
				startAxe = new Vector3 (0, -0.45f, 0);
		}
	}


	// Update is called once per frame
	void Update () {
		if (Instance == null) Instance = this;
		if ((networkView != null && networkView.isMine) || Network.peerType == NetworkPeerType.Disconnected) {
				if (MoveAirplaneScript.Instance != null) {
						if (Application.isEditor) {
								if (Input.GetKey (KeyCode.LeftControl)) {
										SpeedUp = true;
								} else {
										SpeedUp = false;
								}
								if (Input.GetKey (KeyCode.LeftAlt)) {
										SpeedDown = true;
								} else {
										SpeedDown = false;
								}
								var iVertical = Input.GetAxis ("Vertical");

								// While OnGround is true, positive vertical input is clamped to 0
								// and negative input passes through.
								Vertical = MoveAirplaneScript.Instance.OnGround && iVertical > 0 ? 0 : iVertical;
								Horizontal = Input.GetAxis ("Horizontal");
								HandledHorizontal = 0;
						} else {
								var iVertical = VerticalSens * (Input.acceleration.y - startAxe.y);

								Vertical = MoveAirplaneScript.Instance.OnGround && iVertical > 0 ? 0 : iVertical;
								// HandledHorizontal counts twice: once scaled and once added raw.
								// It is then reset, so a value written into it lasts one frame.
								// Example: x 0.2 with sens 0.05 gives 0.01; adding
								// HandledHorizontal 0.5 gives 0.05*0.7+0.5 = 0.535.
								Horizontal = HorizontalSens * (Input.acceleration.x + HandledHorizontal - startAxe.x) + HandledHorizontal;
								HandledHorizontal = 0;
						}
				}
		}
	}

	/// <summary>
	/// Reads Instance.Treshold, so Instance must be set first. With the default threshold of 1e-10,
	/// almost any nonzero value counts.
	/// </summary>
	public static bool IsVertical() {
		if (Mathf.Abs(Vertical) > Instance.Treshold ) return true;
		return false;
	}

	public static bool IsHorizontal() {
		if (Mathf.Abs(Horizontal) > Instance.Treshold) return true;
		return false;
	}
}
